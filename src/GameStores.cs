/// <summary>
/// The two store choices, numbered from 0.
/// </summary>
public enum GameStores
{
	Desura = 0,
	Itchio = 1
}
