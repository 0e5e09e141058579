/// <summary>
/// The flag a soldier fights under. Each name (except NONE) is also the name of its flag sprite.
/// NONE, the neutral soldier with no flag, comes first so it is the default value.
/// </summary>
public enum Nationality
{
	NONE,
	AMERICAN,
	AUSTRALIAN,
	BRITISH,
	CANADIAN,
	CHINESE,
	FRENCH,
	GERMANY,
	INDIAN,
	JAPANESE,
	RUSSIAN
}
