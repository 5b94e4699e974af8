/// <summary>
/// The special a bun carries; when killed, Bombo_Five clears a 5x5 square and Bombo_T_Shape a 3x3
/// one.
/// </summary>
public enum BunEffect
{
	Normal,
	Bombo_3X3,
	Bombo_Brother,
	Bombo_Cross,
	Bombo_Crystal,
	Bombo_Five,
	Bombo_T_Shape
}
