// In rising order: LevelController keeps the highest active multiplier.
public enum ScoreMultiplier
{
	None,
	Two,
	Three,
	Five
}
