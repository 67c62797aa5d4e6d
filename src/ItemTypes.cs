/// <summary>
/// Item kinds; None is 0, so an unset field holds it.
/// </summary>
public enum ItemTypes
{
	None = 0,
	Stun = 1,
	Slow = 2,
	Helmet = 3,
	Controls = 4,
	Shoots = 5
}
