/// <summary>
/// Game modes with fixed integer values; NONE is zero, the default value of the enum.
/// </summary>
public enum GameMode
{
	NONE		= 0,
	RELAXED		= 1,
	NORMAL		= 2,
	EXPERT		= 3
}
