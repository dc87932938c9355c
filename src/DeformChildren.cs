/*
 * Dents child meshes where this object is hit. Start records each DeformChild's mesh and its
 * starting vertices. OnCollisionEnter handles impacts of at least minForce: it moves vertices near
 * each contact along the relative velocity, scaled by UsedMass, and keeps every moved vertex
 * within about maxDeform of its start. The squared radius and squared caps are worked out once in
 * Start and are not refreshed afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeformChildren : MonoBehaviour
{
	public struct Child
	{
		public Vector3[] permaVerts;
		public Mesh mesh;
		public GameObject go;
	}
	
	private float deformRadiusSqr;
	private float maxDeformPerHitSqr;
	private float maxDeformSqr;
	public float minForce = 1f;
	public float multiplier = 0.1f;
	public float randomFactor = 0.025f;
	public float deformRadius = 1f;
	public float maxDeformPerHit = 0.2f;
	public float maxDeform = 0.4f;
	public float bounceBackSleepCap = 0.001f;
	public float bounceBackSpeed;
	public bool updateCollider;
	public bool updateColliderOnBounce;
	private float meshScale;
	public bool onCollision = true;
	public bool onCall = true;
	
	private bool sleep = true;
	private List<Child> children = new List<Child>();
	
	void Start()
	{
		maxDeformSqr = Mathf.Pow(maxDeform, 2);
		deformRadiusSqr = Mathf.Pow(deformRadius, 2);
		maxDeformPerHitSqr = Mathf.Pow(maxDeformPerHit, 2);
		
		DeformChild[] tempChildren = gameObject.GetComponentsInChildren<DeformChild>();
		foreach(DeformChild child in tempChildren)
		{
			Child temp = new Child();
			// Reading MeshFilter.mesh gives this child its own mesh instance, so the edits below
			// do not reach other objects that share the asset.
			temp.permaVerts = child.GetComponent<MeshFilter>().mesh.vertices;

			temp.mesh = child.GetComponent<MeshFilter>().mesh;
			temp.go = child.gameObject;
			children.Add(temp);
		}
		Debug.Log("Children: " + children.Count);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(onCollision)
		{
			if(collision.relativeVelocity.magnitude >= minForce)
			{
				ContactPoint[] contactPoints = collision.contacts;
				for(int contactIndex = 0; contactIndex < contactPoints.Length; ++contactIndex)
				{
					// This is a cheap box test around the contact point: only children whose
					// renderer bounds overlap it have their vertices walked.
					Bounds aabb = new Bounds(contactPoints[contactIndex].point, new Vector3(deformRadius, deformRadius, deformRadius));
					
					foreach(Child child in children)
					{
						if(child.go.renderer.bounds.Intersects(aabb))
						{
							sleep = false;
							Vector3[] vertices = child.mesh.vertices;
							
							Matrix4x4 worldToLocalMatrix = child.go.transform.worldToLocalMatrix;
							for(int i = 0; i < vertices.Length; ++i)
							{
								Vector3 localContactPoint = worldToLocalMatrix.MultiplyPoint(contactPoints[contactIndex].point);
								Vector3 localRelativeVelocity = worldToLocalMatrix.MultiplyVector(collision.relativeVelocity * UsedMass(collision));
								
								if((localContactPoint - vertices[i]).sqrMagnitude < deformRadiusSqr)
								{
									// The offset is the mass-weighted local velocity times a
									// falloff term, capped at maxDeformPerHitSqr, plus a random
									// extra of up to randomFactor.
									vertices[i] += localRelativeVelocity * (Mathf.Min((deformRadius - (localContactPoint - vertices[i]).sqrMagnitude) / deformRadiusSqr * multiplier, maxDeformPerHitSqr) + Random.Range(0.0f, randomFactor));
									if(maxDeform > 0)
									{
										if((vertices[i] - child.permaVerts[i]).sqrMagnitude > maxDeformSqr)
										{
											// This pulls the vertex back onto a sphere of radius
											// maxDeform (plus jitter) around its recorded start,
											// keeping the direction of the dent.
											vertices[i] = child.permaVerts[i] + (vertices[i] - child.permaVerts[i]).normalized * (maxDeform + Random.Range(0.0f, randomFactor));
										}
									}
								}
							}
							// The vertex array must be assigned back for the mesh to change.
							// Normals and bounds are then rebuilt so lighting and the
							// renderer-bounds test above use the new shape.
							child.mesh.vertices = vertices;
							child.mesh.RecalculateNormals();
							child.mesh.RecalculateBounds();
							
							if(updateCollider)
							{
								child.go.GetComponent<MeshCollider>().sharedMesh = child.mesh;
							}
						}
					}
				}	
			}
		}
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Returns the larger of the two bodies' masses, or the one mass if only one body has a
	/// rigidbody, or 1 if neither does. For example, 1200 against 80 gives 1200.
	/// </summary>
	private float UsedMass(Collision collision)
	{
		if(collision.rigidbody)
		{
			if(rigidbody)
			{
				if(collision.rigidbody.mass > rigidbody.mass)
				{
					return collision.rigidbody.mass;
				}
				else
				{
					return rigidbody.mass;
				}
			}
			else
			{
				return collision.rigidbody.mass;
			}
		}
		else
		{
			if(rigidbody)
			{
				return rigidbody.mass;
			}
			else
			{
				return 1.0f;
			}
		}
	}
}
