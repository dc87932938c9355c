/*
 * Merges the active child meshes of this object into one mesh per shared material, and can undo
 * the merge. InitBodyParts destroys earlier merged objects, records each direct child that has an
 * enabled renderer and a filter, and groups them by material. Combine bakes each group in world
 * space into a new object under this object's parent and hides the originals.
 * EnableIndividualParts shows the originals again and destroys the merged objects. Home objects
 * combine at Start; others only collect their parts.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombineMeshes : MonoBehaviour {
	
	// Container class for mesh / material pairs
	public class BodyPart {
		public MeshRenderer rend;
		public MeshFilter filter;
		public GameObject go;
		public Transform trans;
		
		public BodyPart(MeshRenderer rend, MeshFilter filter, GameObject go, Transform trans) {
			this.rend = rend;
			this.filter = filter;
			this.go = go;
			this.trans = trans;
		}
	}
	
	Vector3 originalPosition;
	Quaternion originalRotation;
	Vector3 originalScale;
	public bool combine;
	public bool enableIndividualParts;
	public bool isHome; // is this object part of the home?
	
	// all body parts in the truck
	public List<BodyPart> allBodyParts = new List<BodyPart>();
	// all the parts combined in the truck
	public List<GameObject> combinedParts = new List<GameObject>();
	// dictionary of mesh / material pairs
	public Dictionary<Material, List<BodyPart> > materialPartsLists = new Dictionary<Material, List<BodyPart> >();
	
	void Start () {
		if (isHome) {
			Combine ();
		} else {
			InitBodyParts();
		}
	}
	
	public void InitBodyParts() {
		
		// clear out current lists
		allBodyParts.Clear();
		materialPartsLists.Clear();
		
		int count = combinedParts.Count;
		if (count > 0) {
			for(int i = 0; i < count;i++) {
				GameObject thisGo = combinedParts[i];
				// The mesh is destroyed explicitly because Combine creates it with new Mesh(), and
				// it is not freed along with its GameObject.
				Destroy(thisGo.GetComponent<MeshFilter>().sharedMesh);
				Destroy(thisGo);
			}
		}
		
		combinedParts.Clear();
		
		// go through each child of this object and put in its mesh and material in the proper parts
		foreach (Transform child in transform) {
			MeshFilter af = child.GetComponent<MeshFilter>();
			MeshRenderer ar = child.GetComponent<MeshRenderer>();
			// Inactive children are skipped. After Combine hides the parts, a second Combine finds
			// nothing unless EnableIndividualParts ran first.
			if (af != null && ar != null && af.gameObject.activeInHierarchy && ar.enabled) {
				allBodyParts.Add(new BodyPart(ar,af,af.gameObject,af.transform));
			}
		}
		
		// put the mesh/material pairs into each
		foreach (BodyPart bp in allBodyParts) {
			
			
			// Grouping uses only sharedMaterial, so two parts share a group only when they
			// reference the same Material instance.
			if (!materialPartsLists.ContainsKey(bp.rend.sharedMaterial)) {
				materialPartsLists.Add(bp.rend.sharedMaterial, new List<BodyPart>());
			}
			
			materialPartsLists[bp.rend.sharedMaterial].Add(bp);
		}
	}
	
	public void EnableIndividualParts() {
		
		// set each mesh up to each it's individual material again	
		foreach (BodyPart bp in allBodyParts) {
			bp.go.SetActive(true);
		}

		int count = combinedParts.Count;
		Debug.Log(count);
		if (count > 0) {
			for(int i = 0; i < count;i++) {
				Debug.Log(count);
				GameObject thisGo = combinedParts[i];
				Destroy(thisGo.GetComponent<MeshFilter>().sharedMesh);
				Destroy(thisGo);
			}
		}
		
		combinedParts.Clear();		
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	
	public void Combine() {
		
		if (isHome) {
			// homeObjects is emptied here and refilled below with the merged objects.
			SetupLevel.Instance.homeObjects.Clear();
		}
		
		InitBodyParts(); // put all of the truck's parts in lists so that they can be combined by submesh	
		
		// for each mesh/material pair, combine each mesh into one while maintaining its material
		// and place the combined mesh in its own gameObject
		foreach(KeyValuePair<Material, List<BodyPart>> pair in materialPartsLists) {
			
			// placeholder for meshes that will be combined
			List<CombineInstance> combineInstances = new List<CombineInstance>();	
			
			int gameLayer = 0;
			// add each individual mesh to the combined instance
			foreach (BodyPart bp in pair.Value) {
				CombineInstance ci;
				
				ci = new CombineInstance();
				
				ci.mesh = bp.filter.sharedMesh;
				// localToWorldMatrix bakes the vertices in world space. The new object starts at
				// the origin with identity rotation and scale, and assigning its parent keeps that
				// world pose, so the merged vertices land where the originals were.
				ci.transform = bp.trans.localToWorldMatrix;
				combineInstances.Add(ci);
				bp.go.SetActive(false);
				// The group takes the layer of its last part; for example, parts on layers 0 then
				// 8 give layer 8.
				gameLayer = bp.go.layer;
			}
			
			// create a GameObject to put the combined mesh in
			GameObject combinedMesh = new GameObject(pair.Key.name);
			combinedMesh.layer = gameLayer;
			
			if (isHome) {
				SetupLevel.Instance.homeObjects.Add(combinedMesh);
			}
			combinedMesh.transform.parent = transform.parent; // not a truck part, so give it to the right parent
			MeshFilter combMesh = combinedMesh.AddComponent<MeshFilter>(); // add a mesh filter to the object
			combMesh.sharedMesh = new Mesh(); // create a mesh on that mesh filter
			if (isHome) {
				combMesh.sharedMesh.name = "Home";
			} else {
				combMesh.sharedMesh.name = "Truck";
			}
			combMesh.sharedMesh.CombineMeshes(combineInstances.ToArray()); // combine the meshes
			MeshRenderer combMeshrend = combinedMesh.AddComponent<MeshRenderer>(); // add a mesh renderer to the object
			combMeshrend.sharedMaterial = pair.Key; // assign the proper material to the new mesh
			
				combinedParts.Add(combinedMesh); // add the mesh to our collection of mesh/material pairs
		}
		
		// Forces a garbage collection, then unloads assets that nothing references any more.
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
}
