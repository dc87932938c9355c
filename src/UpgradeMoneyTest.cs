/*
 * When calc is ticked, Update computes one value per step and logs the values. Each value is
 * startingMoney times the curve sampled at step/steps, times multiplier, plus addition, and the
 * sum goes into total.
 */
using UnityEngine;

public class UpgradeMoneyTest : MonoBehaviour {
	
	public bool calc;
	public int steps;
	public float startingMoney;
	public float multiplier;
	public float addition;
	public AnimationCurve curve;
	
	[Space(10)]
	public float total;
	
	// Use this for initialization
	void Start () {
		Debug.Log(curve.keys.ToString());
		// keys[0] requires the curve to have at least one key.
		var frame = curve.keys[0];
		Debug.Log(frame.ToString());
	}
	
	// Update is called once per frame
	void Update () {
		if (calc) {
			total = 0;
			calc = !calc;
			// With steps at 4 the curve is sampled at 0.25, 0.5, 0.75 and 1. With steps at 0 the
			// fraction is infinite, but the loop runs no iterations and total stays 0.
			var fraction = 1f / steps;
			string str = string.Empty;
			
			
			for (int i = 1; i < steps + 1; i++) {
				var t = (startingMoney * curve.Evaluate(fraction * i) * multiplier) + addition;
				str += t + "\n";
				total = total + t;
			}
			
			Debug.Log(str);
		}
	}
}
