// None comes first: a lost game has no medal.
public enum MedalType
{
	None,
	Bronze,
	Silver,
	Gold
}
