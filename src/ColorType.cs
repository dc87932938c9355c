// Names of the Substance colour inputs.
public enum ColorType
{
	Color_1,
	Color_2,
	Color_Glass,
	Color_Mud_Dry,
	Metals,
	Tubes,
	Links_and_axles,
	Ring_Color,
	Spoke_Color,
	Bolt_Color,
	Tread_Color,
	Tire_Color,
	Tire_Ovrlay
}
