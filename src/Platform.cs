/// <summary>
/// Device family, chosen from the screen's aspect ratio.
/// </summary>
public enum Platform
{
	OTHER,
	IPHONE_4,
	IPHONE_5_6,
	IPAD
}
