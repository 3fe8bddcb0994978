public enum GameMode
{
	SpaceFlight
}
