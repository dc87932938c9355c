/*
 * Holds several small Unity components for a truck scene. ReflectionCamera renders a cubemap about
 * every 0.1 s and sets it as the truck body material's "_Skybox" texture. ReplaySystem records the
 * object's local transform into curves during FixedUpdate, then builds and plays an animation clip
 * from them once recording is switched off. Reset restores the starting rotation on a button
 * press. RoadPhysicsNoise applies random upward pushes to the rigidbody.
 */
using UnityEngine;
using System.Collections;
using System;
using SampleClassLibrary;
using System.Collections.Generic;

public class ReflectionCamera : MonoBehaviour{
	public Cubemap cubemap;
	Camera cam;
	Transform thisTrans;
	float storedShadowDistance;
	/// <summary>
	/// Cached and reused by every loop of UpdateCubemap, so waiting creates no new object each
	/// time.
	/// </summary>
	WaitForSeconds wait = new WaitForSeconds(.1f);
	
	void Start(){
		cam = camera;
		cubemap.filterMode = FilterMode.Bilinear;
		thisTrans = transform;
		StartCoroutine(UpdateCubemap());
	}
	
	/// <summary>
	/// The shadow distance read here is written back in OnPostRender, so a change made while this
	/// camera renders is undone afterwards.
	/// </summary>
	void OnPreRender(){
		storedShadowDistance = QualitySettings.shadowDistance;
	}
	
	void OnPostRender(){
		QualitySettings.shadowDistance = storedShadowDistance;
	}
	
	IEnumerator UpdateCubemap(){
		while(true){
			yield return wait;
			// The camera is enabled only around RenderToCubemap and disabled again, so it draws
			// nothing on ordinary frames.
			cam.enabled = true;
			cam.RenderToCubemap(cubemap);
			if(TruckMainMaster.Instance.bodyMat!=null){
				TruckMainMaster.Instance.bodyMat.SetTexture("_Skybox",cubemap);
			}
			// The camera moves after rendering, so each cubemap is captured from where the truck
			// stood at the previous refresh.
			thisTrans.position = TruckMainSlave.Instance.transform.position;
			cam.enabled = false;
		}
	}
}

public class RenderOrder : MonoBehaviour{
	void Start(){
	
	}
	void Update(){
		gameObject.renderer.material.renderQueue = -4000;
	}

}

[RequireComponent (typeof (Animation))]
public class ReplaySystem : MonoBehaviour
{
	AnimationCurve curveX = new AnimationCurve();
	AnimationCurve curveY = new AnimationCurve();
	AnimationCurve curveZ = new AnimationCurve();
	AnimationCurve curveRotX = new AnimationCurve();
	AnimationCurve curveRotY = new AnimationCurve();
	AnimationCurve curveRotZ = new AnimationCurve();
	AnimationCurve curveRotW = new AnimationCurve();

	public AnimationClip clip;
	int maxKeyframesCount;
	int currentKeyframe;

	public int secondsToRecord = 15;
	public bool shouldRecord = true;

	Transform trans;
	Vector3 transPrevious;

	float time;
	float timePrevious;

	public bool isPlaying;
	public bool playedOnce;
	void Start()
	{
		timePrevious = Time.realtimeSinceStartup;
		trans = transform;
		// Sets the buffer size in physics steps: 15 s at a 0.02 s fixed step gives 750 keys per
		// curve.
		maxKeyframesCount = Mathf.RoundToInt(secondsToRecord / Time.fixedDeltaTime);
		animation.wrapMode = WrapMode.Once;
		clip = new AnimationClip();
	}

	void FixedUpdate ()
	{
		// Record
		if(shouldRecord)
		{
			// Once the buffer is full, dropping each curve's oldest key before adding one keeps
			// only the last secondsToRecord of motion.
			if(currentKeyframe >= maxKeyframesCount)
			{
				curveX.RemoveKey(0);
				curveY.RemoveKey(0);
				curveZ.RemoveKey(0);
				curveRotX.RemoveKey(0);
				curveRotY.RemoveKey(0);
				curveRotZ.RemoveKey(0);
				curveRotW.RemoveKey(0);
			}
			else{
				currentKeyframe++;
			}

			// Keys are stamped with real time since startup, not time from zero.
			time = Time.realtimeSinceStartup;
			curveX.AddKey(new Keyframe(time, trans.localPosition.x));
			curveY.AddKey(new Keyframe(time, trans.localPosition.y));
			curveZ.AddKey(new Keyframe(time, trans.localPosition.z));
			curveRotX.AddKey(new Keyframe(time, trans.localRotation.x));
			curveRotY.AddKey(new Keyframe(time, trans.localRotation.y));
			curveRotZ.AddKey(new Keyframe(time, trans.localRotation.z));
			curveRotW.AddKey(new Keyframe(time, trans.localRotation.w));
		}
		else if(!playedOnce){
			if(!animation.isPlaying)
				Play();
		}
		else if(!animation.isPlaying){
			shouldRecord = true;
			playedOnce = false;
		}
		isPlaying = animation.isPlaying;
	}

	void Play()
	{
		playedOnce = true;
		animation.RemoveClip(clip);
		clip = new AnimationClip();
		clip.wrapMode = WrapMode.Once;
		clip.name = "clip";
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);
		clip.SetCurve(string.Empty, typeof(Transform), "localRotation.x", curveRotX);
		clip.SetCurve(string.Empty, typeof(Transform), "localRotation.y", curveRotY);
		clip.SetCurve(string.Empty, typeof(Transform), "localRotation.z", curveRotZ);
		clip.SetCurve(string.Empty, typeof(Transform), "localRotation.w", curveRotW);
		
		animation.AddClip(clip, clip.name);
		animation.clip = clip;

		animation["clip"].wrapMode = WrapMode.Once;
		animation.Play();
		// Playback starts at the first key's timestamp, because the curves begin at a
		// startup-relative time rather than at zero.
		animation["clip"].time = curveX[0].time;

	}

	void Stop()
	{
		shouldRecord = true;
		animation.Stop();
	}
}

public class Reset : MonoBehaviour{
	Quaternion rotation;
	
	void Start(){
		rotation = transform.rotation;
	}
	void Update(){
		if(Input.GetButtonDown("Reset")){
			transform.rotation = rotation;
			// Lifts the object 3 units so it is not placed inside the ground.
			transform.position+=Vector3.up*3f;
		}
	}

}

public class RoadPhysicsNoise : MonoBehaviour{
	
	public ForceMode forceMode;
	public float winchForce = 1.0f;
	void Update(){
		// The integer Range(0,15) returns 0 to 14, so each independent check fires on about 1
		// frame in 15, pushing one side or the other.
		if(UnityEngine.Random.Range(0,15)==1){
			rigidbody.AddForceAtPosition(Vector3.up*winchForce, transform.position + transform.right, forceMode);
		}
			
		if(UnityEngine.Random.Range(0,15)==2){
			rigidbody.AddForceAtPosition(Vector3.up*winchForce, transform.position - transform.right, forceMode);
		}
	}
}
