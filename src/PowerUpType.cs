/// <summary>
/// Power-up kinds; None is 0, so an unset field holds it.
/// </summary>
public enum PowerUpType
{
	None = 0,
	Longshot = 1,
	MultiShot = 2,
	ExplodeShot = 3,
	Shield = 4,
	Whirlwind = 5
}
