/// <summary>
/// The four card suits; Heart is the zero default value.
/// </summary>
public enum CardType
{
	Heart,
	Diamond,
	Club,
	Spade,
}
