/// <summary>
/// LevelMode aliases Level, which is 0, and CustomMode is 1.
/// </summary>
public enum GameMode
{
	Level,
	LevelMode = Level,
	CustomMode
}
