/// <summary>
/// The match modes GameManager branches on; LastMan scenes use Deathmatch.
/// </summary>
public enum GameMode
{
	None = -1,
	Singleplayer = 0,
	Arena = 1,
	Deathmatch = 2
}
