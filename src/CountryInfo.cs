/// <summary>
/// Pairs a country name with a star count; the constructor stores both unchanged.
/// </summary>
public class CountryInfo
{
	public string name;
	public int stars;

	public CountryInfo(string name, int stars)
	{
		this.name = name;
		this.stars = stars;
	}
}
