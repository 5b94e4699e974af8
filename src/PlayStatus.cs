/// <summary>
/// Six named states, Loading through Die, numbered 0 to 5 by default.
/// </summary>
public enum PlayStatus
{
	Loading,
	Waiting,
	Play,
	Pause,
	Clear,
	Die
}
