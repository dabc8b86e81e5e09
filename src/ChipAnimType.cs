/// <summary>
/// Chip animation modes; None is the zero default value.
/// </summary>
public enum ChipAnimType
{
	None,
	Keep,
	AppearCurve,
	StackUp,
	PopSpring,
}
