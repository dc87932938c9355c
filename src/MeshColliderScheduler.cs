/*
 * Adds a mesh collider to every direct child of this object, spread over several frames, while a
 * loading screen shows progress and the truck is held still. Awake freezes the truck, shows the
 * loading screen and starts the coroutine. Once all colliders exist, objectives are set, the level
 * is flagged as loaded and audio is restored. The loading screen is then hidden and the truck's
 * physics resumes.
 */
using System.Collections;
using System.Collections.Generic;
using Objectives;
using Prime31.TransitionKit;
using UnityEngine;

public class MeshColliderScheduler : MonoBehaviour
{
    /// <summary>
    /// Records how far through colliderObjects the coroutine has got; the value survives across the
    /// frames the coroutine yields.
    /// </summary>
    private int index;

    private List<GameObject> colliderObjects = new List<GameObject>();

    private GigabitFadeTransition blur = new GigabitFadeTransition()
    {
        duration = 1f,
        fadeToColor = Color.black,
        isStillLoading = true,
        startFaded = true
    };

    private void Awake()
    {
        foreach (Transform child in transform)
            colliderObjects.Add(child.gameObject);
        
        // The truck is made kinematic so physics does not move it while the ground colliders are
        // still being added.
        TruckMainSlave.Instance.rigidbody.isKinematic = true;
        LevelManager.Instance.loadingWorld.SetActive(true);
        LevelManager.Instance.loadingWorld.GetComponent<LoadingWorld>().Show();
        StartCoroutine(AddMeshCollider());
    }

    private IEnumerator AddMeshCollider()
    {
		yield return 0;

        LevelManager.Instance.loadingWorld.GetComponent<LoadingWorld>().Reset();
        LevelManager.Instance.loadingWorld.GetComponent<LoadingWorld>().Show();
        while (index <= colliderObjects.Count - 1)
        {
            var meshCollider = colliderObjects[index].AddComponent<MeshCollider>();
            meshCollider.smoothSphereCollisions = true;
            meshCollider.sharedMaterial = SetupLevel.Instance.dirt;
            index++;
            // Every fifth collider, the bar is updated and a frame is yielded. With 12 children
            // the bar shows 5/12 and then 10/12, and the last two colliders are added without a
            // further update.
            if (index % 5 == 0)
            {
                LevelManager.Instance.loadingWorld.GetComponent<LoadingWorld>().Increment((float)index/colliderObjects.Count);
                yield return 0;
            }
        }

        ObjectiveManager.SetObjectivesAtLevelStart();

        yield return 0;

        SetupLevel.Instance.isLevelLoaded = true;
        AudioListener.volume = 1f;

        LevelManager.Instance.loadingWorld.GetComponent<LoadingWorld>().Reset();
        LevelManager.Instance.loadingWorld.SetActive(false);
        
        blur.isStillLoading = false;
        TruckMainSlave.Instance.rigidbody.isKinematic = false;
    }
}
