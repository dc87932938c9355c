/*
 * Declares settings for two on-screen meters, inclinoFB and inclinoLR: their textures, screen
 * positions, needle sizes and angles, docking side and dimension. It also holds references to
 * on-board needle objects and a CarController. Start is empty, so this class computes and draws
 * nothing itself; its fields hold values set in the Inspector or by other scripts.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Unity call this component's messages in the editor as well as in play
/// mode.
/// </summary>
[ExecuteInEditMode]
public class AlwaysOnDashboard : MonoBehaviour
{
	public Texture2D inclinoFBMeter;
	[HideInInspector]
	public bool inclinoFBMeterDisabled = false;
	public Vector2 inclinoFBMeterPosition;
	public Texture2D inclinoFBMeterNeedle;
	public Vector2 inclinoFBMeterNeedleSize;
	public float inclinoFBMeterNeedleAngle;
	private float actualinclinoFBMeterNeedleAngle;
	public Texture2D inclinoLRMeter;
	[HideInInspector]
	public bool inclinoLRMeterDisabled = false;
	public Vector2 inclinoLRMeterPosition;
	public Texture2D inclinoLRMeterNeedle;
	public Vector2 inclinoLRMeterNeedleSize;
	public float inclinoLRMeterNeedleAngle;
	private float actualinclinoLRMeterNeedleAngle;
	public GameObject tachoMeterNeedleOnBoard;
	public GameObject speedoMeterNeedleOnBoard;
	public enum Docking
	{
		Left,
		Right
	}
	public Docking inclinoFBMeterDocking = Docking.Right;
	public float inclinoFBMeterDimension = 1.0f;
	public Docking inclinoLRMeterDocking = Docking.Right;
	public float inclinoLRMeterDimension = 1.0f;
	public enum Unit
	{
		Kmh,
		Mph
	}
	[HideInInspector]
	public bool showGUIDashboard = true;
	public int depth = 2;
	[HideInInspector]
	public CarController carController ;
	private Rect inclinoFBMeterRect;
	private Rect inclinoFBMeterNeedleRect;
	private Rect inclinoLRMeterRect;
	private Rect inclinoLRMeterNeedleRect;
	private Vector2 pivot;
	private float speedoMeterVelo = 0.0f;
	private float digitalSpeedoVelo = 0.0f;
	private float absVelo = 0.0f;

	void Start ()
	{

	}
}
