/*
 * Stores a named brush preset's texture, detail, scale, distance, spacing and exceedMaxStopsPaint
 * flag as Inspector-editable fields.
 */
using UnityEngine;
using ParticlePlayground;

public class PlaygroundBrushPresetC : MonoBehaviour {

	public string presetName = "Brush";
	public Texture2D texture;
	public BRUSHDETAILC detail;

	public float scale = 1;
	public float distance = 10000;
	public float spacing = 0.1f;

	public bool exceedMaxStopsPaint;

}
