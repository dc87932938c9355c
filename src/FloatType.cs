// Names of the Substance float inputs.
public enum FloatType
{
	/// <summary>
	/// Members number from zero in declaration order, so inserting or reordering them shifts the
	/// numbers of every later member.
	/// </summary>
	Color_Dust_Saturation,
	Color_Dust_Hue,
	Color_Dust_Contrast,
	Wear_Edge,
	Wear_Body,
	Wear_Body_Secondary,
	Wear_BM,
	Mud_Start,
	Mud_Start_Specular,
	Mud_Amount,
	Mud_Amount_Specular,
	Mud_BM,
	Mud_Dry_Start,
	Mud_Dry_Amount,
	Dirt_Amount,
	Dust_Amount,
	Dust_BM,
	WW1,
	WW2,
	Tire_and_wheel_dirtiness,
	Tire_Mud,
	Lug_Mud
}
