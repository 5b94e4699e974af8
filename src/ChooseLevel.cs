/// <summary>
/// Two named values, Null and SubLevel, numbered 0 and 1 by default.
/// </summary>
public enum ChooseLevel
{
	Null,
	SubLevel
}
