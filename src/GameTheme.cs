/// <summary>
/// Level themes; the first three values index Scenes.themes.
/// </summary>
public enum GameTheme
{
	Forest = 0,
	Ice = 1,
	Cavern = 2,
	RandomTheme = 3,
	None = 4
}
