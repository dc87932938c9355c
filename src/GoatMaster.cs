/*
 * A single ragdoll goat that SetToSlave moves onto whichever Goat is near the truck. TriggerHit
 * makes its child rigidbodies physical and starts Kill. Kill shows a spiral particle effect, waits
 * timeTillDeath seconds, hides the model and restores each rigidbody's recorded local pose. While
 * the goat is not dying, its head keeps looking at the truck.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoatMaster : MonoBehaviour 
{
	private static GoatMaster instance;
	
	public Transform head;
	public Transform spiral;
	
	private bool isDying;
	
	private Goat currentSlave;
	
	[Space(10)]
	
	public List<AudioClip> sounds;
	
	public float timeTillDeath = 5f;
	public List<Rigidbody> rigidbodies = new List<Rigidbody>();
	public List<Vector3> rigidbodyPosition = new List<Vector3>();
	public List<Quaternion> rigidbodyRotation = new List<Quaternion>();
	
	public static GoatMaster Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GoatMaster>();
			}
			return instance;
		}
	}
	
	void Start()
	{
		instance = this;
		rigidbodies.AddRange(GetComponentsInChildren<Rigidbody>());
		
		// The position and rotation lists stay parallel to rigidbodies, index for index, which
		// ResetRigidbodies relies on.
		for(int i = 0; i < rigidbodies.Count; ++i)
		{
			rigidbodyPosition.Add(rigidbodies[i].transform.localPosition);
			rigidbodyRotation.Add(rigidbodies[i].transform.localRotation);
		}
		
		spiral = FindObjectOfType<ParticlePlayground.PlaygroundC>().particleSystems[0].transform;
	}
	
	void ResetRigidbodies()
	{
		for(int i = 0; i < rigidbodies.Count; ++i)
		{
			rigidbodies[i].isKinematic = true;
			rigidbodies[i].transform.localPosition = rigidbodyPosition[i];
			rigidbodies[i].transform.localRotation = rigidbodyRotation[i];
			isDying = false;
		}
	}
	
	public void SetToSlave(Goat slave)
	{
		// A different goat that held the master before is released, so its own renderer shows
		// again.
		if(currentSlave != null && currentSlave != slave)
		{
			currentSlave.RemoveMaster();
		}
		
		gameObject.SetActive(true);
		
		currentSlave = slave;
		
		transform.position = slave.transform.position;
		transform.rotation = slave.transform.rotation;
	}
	
	public void TriggerHit()
	{
		// isDying stops a second hit from restarting the fall while one is running.
		if(!isDying)
		{
			for(int i = 0; i < rigidbodies.Count; ++i)
			{
				rigidbodies[i].isKinematic = false;
				rigidbodies[i].AddForce(Vector3.up * 10f);
			}
			
			StartCoroutine(Kill());
			
			isDying = true;
		}
	}
	
	private IEnumerator Kill()
	{
		spiral.position = transform.position;
		spiral.gameObject.SetActive(true);
		// Waits one frame after the bodies stop being kinematic before giving the first rigidbody
		// an extra upward push.
		yield return 0;
		
		rigidbodies[0].AddForce(Vector3.up * 100f);
		
		yield return new WaitForSeconds(timeTillDeath);
		gameObject.SetActive(false);
		ResetRigidbodies();
		spiral.gameObject.SetActive(false);
	}
	
	void Update()
	{
		if(!isDying)
		{
			if(TruckMainSlave.Instance != null)
			{
				head.LookAt(TruckMainSlave.Instance.transform);
			}
		}
	}
	
	public AudioClip GetAudioClip()
	{
		// The integer Range excludes the upper bound, which gives any index from 0 to Count−1. An
		// empty list makes this throw.
		int rand = Random.Range(0, sounds.Count);
		return sounds[rand];
	}
}
