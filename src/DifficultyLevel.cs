/// <summary>
/// The difficulty choices. The main scene builds one chooser page for each value, in this order.
/// </summary>
public enum DifficultyLevel
{
	Noob,
	Easy,
	Medium,
	Hard
}
