/// <summary>
/// The game's only mode, space flight.
/// </summary>
public enum GameMode
{
	SpaceFlight
}
