// Names of the wheel material's Substance enum inputs.
public enum EnumType
{
	Tires,
	Wheels
}
