/// <summary>
/// The state of a map tile. None is the fog; Forbidden and UndiscoveredFood are other names for it.
/// </summary>
public enum TileState {
	None,
	Forbidden = None,
	UndiscoveredFood = None,
	Undiscovered,
	Discovering,
	HasFood,
	HasEnemy,
	HasLost,
	Harvesting,
	Depleted,
	Returning,
	Scouting,
	ScaringAway,
	Fighting,
	Capturing,
	AINest,
	AINestrevealed,
	AINestexplored,
	AINestFight,
	AINestDestroyed,
	AINestReturning
};
