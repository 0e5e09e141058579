/// <summary>
/// Where a result can be shared.
/// </summary>
public enum SocialNetwork
{
	FACEBOOK,
	TWITTER
}
