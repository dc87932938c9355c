/*
 * Converts values given in seconds, meters or kilograms into the unit picked by an enum, through
 * static switch methods. Each method starts from the input, so an enum value without a case
 * returns it unchanged.
 */
using UnityEngine;

public static class UnitsOfMeasure {
	
	/// <summary>
	/// Settings saves this as its integer (Metric 0, Imperial 1), so reordering members changes
	/// what saved settings mean.
	/// </summary>
	public enum SystemOfUnits{ Metric, Imperial }
	
	public enum TimeIncrement { Seconds, Minutes, Hours, Days }
	/// <summary>
	/// Input is in seconds; for example, 7200 with Hours gives 7200 / 3600 = 2.
	/// </summary>
	public static float GetTime( float inValue, UnitsOfMeasure.TimeIncrement unit ){
		float outValue = inValue;
		switch( unit )
		{
		case UnitsOfMeasure.TimeIncrement.Seconds:
			outValue = inValue;
			break;
		case UnitsOfMeasure.TimeIncrement.Minutes:
			outValue = inValue / 60;
			break;
		case UnitsOfMeasure.TimeIncrement.Hours:
			outValue = inValue / 3600;
			break;
		case UnitsOfMeasure.TimeIncrement.Days:
			outValue = inValue / 86400;
			break;
		}
		return outValue;
	}
	
	public enum Distance { Meters, Kilometers, Feet, Miles }
	/// <summary>
	/// Input is in meters; for example, 1000 with Miles gives about 0.621.
	/// </summary>
	public static float GetDistance( float inValue, UnitsOfMeasure.Distance unit ){
		float outValue = inValue;
		switch( unit )
		{
		case UnitsOfMeasure.Distance.Meters:
			outValue = inValue;
			break;
		case UnitsOfMeasure.Distance.Kilometers:
			outValue = inValue * .001f;
			break;
		case UnitsOfMeasure.Distance.Feet:
			outValue = inValue * 3.28084f;
			break;
		case UnitsOfMeasure.Distance.Miles:
			outValue = inValue * .000621371f;
			break;
		}
		return outValue;
	}
	
	public enum Weight { Kilograms, Pounds }
	/// <summary>
	/// Input is in kilograms; 10 with Pounds gives about 22.05.
	/// </summary>
	public static float GetWeight( float inValue, UnitsOfMeasure.Weight unit ){
		float outValue = inValue;
		switch( unit )
		{
		case UnitsOfMeasure.Weight.Kilograms:
			outValue = inValue;
			break;
		case UnitsOfMeasure.Weight.Pounds:
			outValue = inValue * 2.20462f;
			break;
		}
		return outValue;
	}

}
