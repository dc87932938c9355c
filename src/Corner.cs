/// <summary>
/// These are the four wheel corners, front pair first and left before right.
/// </summary>
public enum Corner
{
	FrontLeft,
	FrontRight,
	RearLeft,
	RearRight
}
