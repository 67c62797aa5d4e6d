/// <summary>
/// The kind of death stored with each entry in AnalyticsPlayers.deathTypes.
/// </summary>
public enum DeathType
{
	SpikeSelf = 0,
	SpikeOther = 1,
	SpikeBot = 2,
	SpikeWolverine = 3,
	Stunned = 4,
	WolverineMinion = 5,
	WolverineMinionFast = 6,
	WolverineShield = 7,
	WolverineHelmet = 8,
	WolverineCharge = 9,
	WolverineGroundhog = 10,
	WolverineGroundhogHelmet = 11
}
