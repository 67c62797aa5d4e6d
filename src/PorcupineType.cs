/// <summary>
/// Player colours; each bot's value is its colour's plus 10, as GameManager.hasColour assumes.
/// </summary>
public enum PorcupineType
{
	Yellow = 0,
	Red = 1,
	Green = 2,
	Blue = 3,
	Orange = 4,
	Pink = 5,
	None = 6,
	RandomBot = 7,
	YellowBot = 10,
	RedBot = 11,
	GreenBot = 12,
	BlueBot = 13,
	OrangeBot = 14,
	PinkBot = 15
}
