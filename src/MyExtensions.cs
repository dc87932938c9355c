/*
 * These extension methods write a Vector2 or Vector3 as its components joined by commas and read
 * them back. Floats use the round-trip R format in invariant culture, so no decimal comma enters
 * the list. Extra components are ignored, and too few make parsing throw.
 */
using System.Globalization;
using UnityEngine;

// Vector <-> string as comma lists, round-trip exact and free of '|'.
public static class MyExtensions
{
	public static string MyToString(this Vector2 v)
	{
		return FormatFloat(v.x) + "," + FormatFloat(v.y);
	}

	public static string MyToString(this Vector3 v)
	{
		return FormatFloat(v.x) + "," + FormatFloat(v.y) + "," + FormatFloat(v.z);
	}

	public static Vector2 MyToVector2(this string s)
	{
		string[] p = s.Split(',');
		return new Vector2(ParseFloat(p[0]), ParseFloat(p[1]));
	}

	public static Vector3 MyToVector3(this string s)
	{
		string[] p = s.Split(',');
		return new Vector3(ParseFloat(p[0]), ParseFloat(p[1]), ParseFloat(p[2]));
	}

	static string FormatFloat(float f)
	{
		return f.ToString("R", CultureInfo.InvariantCulture);
	}

	static float ParseFloat(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
