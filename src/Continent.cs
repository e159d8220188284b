/// <summary>
/// Continents as bit flags, so a mask can hold several; All sets the five continent bits.
/// </summary>
public enum Continent
{
	None = 0,
	Africa = 1,
	Asia = 2,
	Americas = 4,
	Australia = 8,
	Europe = 16,
	All = 31
}
