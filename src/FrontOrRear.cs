/// <summary>
/// This enum selects the front end, the rear end, or both.
/// </summary>
public enum FrontOrRear
{
	Front,
	Rear,
	Both
}
