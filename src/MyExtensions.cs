using System.Globalization;
using UnityEngine;

// Vector <-> string as comma lists, round-trip exact and free of '|'.
public static class MyExtensions
{
	public static string MyToString(this Vector2 v)
	{
		return F(v.x) + "," + F(v.y);
	}

	public static string MyToString(this Vector3 v)
	{
		return F(v.x) + "," + F(v.y) + "," + F(v.z);
	}

	public static Vector2 MyToVector2(this string s)
	{
		string[] p = s.Split(',');
		return new Vector2(P(p[0]), P(p[1]));
	}

	public static Vector3 MyToVector3(this string s)
	{
		string[] p = s.Split(',');
		return new Vector3(P(p[0]), P(p[1]), P(p[2]));
	}

	static string F(float f)
	{
		return f.ToString("R", CultureInfo.InvariantCulture);
	}

	static float P(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
