/*
 * Each frame, samples the terrain splatmap under this object and logs the blend weights of the
 * first four texture layers.
 */
using UnityEngine;

public class DetectTerrainTexture : MonoBehaviour {

	public Terrain terrain;
	private TerrainData terrainData;
	private Vector3		terrainPos;
	private float[,,] splatmapData;
	
	private float texture1Level;
	private float texture2Level;
	private float texture3Level;
	private float texture4Level;
	
	// Use this for initialization
	void Start () 
	{
		terrainData = terrain.terrainData;
		terrainPos = terrain.transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The world offset divided by the terrain size gives a 0–1 fraction, which is scaled to
		// alphamap cells and clamped. For example, x 50 on a 100-wide terrain with a 512-wide map
		// gives cell 256.
		int posX = Mathf.Clamp((int)(((transform.position.x - terrainPos.x) / terrainData.size.x) * terrainData.alphamapWidth), 0, terrainData.alphamapWidth - 1);
		int posZ = Mathf.Clamp((int)(((transform.position.z - terrainPos.z) / terrainData.size.z) * terrainData.alphamapHeight), 0, terrainData.alphamapHeight - 1);
		splatmapData = terrainData.GetAlphamaps(posX, posZ, 1, 1);
		
		texture1Level = splatmapData[0,0,0];
		texture2Level = splatmapData[0,0,1];
		texture3Level = splatmapData[0,0,2];
		texture4Level = splatmapData[0,0,3];
		
		
		Debug.Log(texture1Level + "," + texture2Level + "," + texture3Level + "," + texture4Level);
	}
}
