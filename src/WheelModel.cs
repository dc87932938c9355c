/*
 * Ties a wheel mesh to the Wheel component on its parent. At Awake it caches the first Renderer on
 * this object or its children, casts that renderer's shared material to ProceduralMaterial, and
 * records the Wheel's starting local position.
 */
using UnityEngine;

public class WheelModel : MonoBehaviour {	
	public Wheel wheel;
	
	public GameObject wheelBone;
	public GameObject tireBone;	
	
	public Corner corner;
	
	[HideInInspector]
	public ProceduralMaterial mat;
	
	public Renderer wheelRenderer;
	
	[HideInInspector]
	public Vector3 originalPos;
	
	void Awake(){
		wheel = transform.parent.GetComponent<Wheel>();
		wheelRenderer = gameObject.GetComponentInChildren<Renderer>();
		mat = (ProceduralMaterial)wheelRenderer.sharedMaterial;
		originalPos = wheel.transform.localPosition;
	}
		
}
