/// <summary>
/// This control button also mirrors its press state into a static engaged flag.
/// </summary>
public class EBrakebutton : ControlButtons
{
	public static bool isEbrakeEngaged;

	public override void Pressed(bool isDown)
	{
		base.Pressed(isDown);
		isEbrakeEngaged = isDown;
	}
}
