/// <summary>
/// A badge on a fruit: ScoreX2 and ScoreX4 multiply its points, and TimeAdd gives five seconds.
/// </summary>
public enum BunSubFace
{
	ScoreX2 = 0,
	ScoreX4 = 1,
	TimeAdd = 2,
	NoFace = 3
}
