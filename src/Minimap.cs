/*
 * Draws a zoomable, pannable map overlay with a player arrow and markers for timed gates,
 * challenge gates and collectables. Start wires up the zoom, lock and opacity controls, caches the
 * marker transforms from three parent objects and hides the map. Init then waits for the level to
 * load, picks the map texture, and places and colours each marker from ObjectiveManager data.
 * Every frame, Update moves and turns the arrow from TruckMainSlave's transform, and when the map
 * is zoomed and locked it recentres the clipped panel on the arrow. currentScale is shared by
 * zooming, panning and the arrow, and it only takes the values 1, 2 and 4.
 */
using System;
using UnityEngine;
using Objectives;

public class Minimap : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, or found in the scene on first access through Instance.
    /// </summary>
    static Minimap instance;

    public Transform  timedGateParent;
    public Transform  challengeGateParent;
    public Transform collectableParent;
    public UILabel remainingTimedLabel;
    public UILabel remainingChallengeLabel;
    public UILabel secretsLabel;
    public Transform arrow;
    public float arrowOffset;
    public Color newChallengeColor;
    public Color newTimedColor;
    public Color completedChallengeColor;
    public Color completedTimedColor;
    public Color cashedOutColor;
    
    public UITexture mapSprite;
    public UISlider slider;

    public Texture2D level1;
    public Texture2D level2;
    
    /// <summary>
    /// Filled in Start from the children of the three parent transforms, in hierarchy order; InitIE
    /// pairs marker i with objective i.
    /// </summary>
    private System.Collections.Generic.List<Transform> timedGateMarkers = new System.Collections.Generic.List<Transform>();
    private System.Collections.Generic.List<Transform> challengeGateMarkers = new System.Collections.Generic.List<Transform>();
    private System.Collections.Generic.List<Transform> collectableMarkers = new System.Collections.Generic.List<Transform>();
    
    public UIPanel panel;

    [Space(10)]
    public UIPanel mapAndMarkersPanel;
    public UIDragScrollView uiDrag;
    public UIButton zoomIn;
    public UIButton zoomOut;
    public UIButton lockToArrow;

    public GameObject locked;
    public GameObject unlocked;

    public GameObject bgWithLock;
    public GameObject bgWithNoLock;
    
    
    public Transform mapAndMarkers;
    public bool lockedToArrow = false;

    /// <summary>
    /// Zoom factor applied to mapAndMarkers; 1 shows the full map, and panning is only allowed
    /// above it.
    /// </summary>
    float currentScale = 1f;

    public static Minimap Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Minimap>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }


    void OnEnable()
    {
        // Paired with the removal in OnDisable, so the drag handler is attached only while this
        // component is enabled.
        uiDrag.OnWasDragged += ConstrainPanning;
    }


    void OnDisable()
    {
        uiDrag.OnWasDragged -= ConstrainPanning;
    }


    /// <summary>
    /// Limits the panel's clip offset to a square of plus or minus 250 times currentScale on each
    /// axis, e.g. plus or minus 500 at zoom 2; at zoom 1 the offset snaps back to the centre. The
    /// panel's position is set to the negated offset so the clipping window stays fixed on screen
    /// while the content under it moves.
    /// </summary>
    void ConstrainPanning()
    {
        if (currentScale == 1)
        {
            mapAndMarkersPanel.clipOffset = Vector2.zero;
            mapAndMarkersPanel.transform.localPosition = new Vector3(0, 0, 100);
        }
        else
        {
            Vector2 clipOffset = mapAndMarkersPanel.clipOffset;

            if (mapAndMarkersPanel.clipOffset.x < -250 * currentScale) clipOffset.x = -250 * currentScale;
            else if (mapAndMarkersPanel.clipOffset.x > 250 * currentScale) clipOffset.x = 250 * currentScale;

            if (mapAndMarkersPanel.clipOffset.y < -250 * currentScale) clipOffset.y = -250 * currentScale;
            else if (mapAndMarkersPanel.clipOffset.y > 250 * currentScale) clipOffset.y = 250 * currentScale;

            mapAndMarkersPanel.clipOffset = clipOffset;

            mapAndMarkersPanel.transform.localPosition = new Vector3(-mapAndMarkersPanel.clipOffset.x, -mapAndMarkersPanel.clipOffset.y, 100);
        }        
    }


    void ZoomIn()
    {
        // Doubles only while below 4: 1 becomes 2, 2 becomes 4, and at 4 the scale stays.
        if (currentScale < 4.0f) 
            currentScale *= 2;

        mapAndMarkers.localScale = Vector3.one * currentScale;
        // Inverse scale for the arrow, e.g. 0.5 at zoom 2, so it does not grow with the map.
        arrow.localScale = Vector3.one * (1 / currentScale);
        NGUITools.SetActive(lockToArrow.gameObject, true);
        
        NGUITools.SetActive(bgWithLock, true);
        NGUITools.SetActive(bgWithNoLock, false);

        // Gate numbers are shown only when zoomed in.
        if (currentScale > 1) TurnOnNumbers();
    }


    void ZoomOut()
    {
        // Going from 2 to 1 returns to the full view, where numbers are hidden; this is checked
        // before the halving below changes the scale.
        if (currentScale == 2) TurnOffNumbers();

        if (currentScale > 1)
        {
            currentScale *= 0.5f;
            NGUITools.SetActive(lockToArrow.gameObject, true);
            
            NGUITools.SetActive(bgWithLock, true);
            NGUITools.SetActive(bgWithNoLock, false);
            // A smaller scale shrinks the allowed offset range, so the current offset is clamped
            // again.
            ConstrainPanning();
        }
        else
        {
            
            // Already at 1: the zoom does not change, and only the lock button, background and
            // panning are reset.
            NGUITools.SetActive(lockToArrow.gameObject, false);
            NGUITools.SetActive(bgWithLock, false);
            NGUITools.SetActive(bgWithNoLock, true);
            mapAndMarkersPanel.clipOffset = Vector2.zero;
            mapAndMarkersPanel.transform.localPosition = new Vector3(0, 0, 100);
        }

        // Covers the case where the halving above has just reached 1, undoing the lock button and
        // background that branch switched on.
        if (currentScale == 1)
        {
            NGUITools.SetActive(lockToArrow.gameObject, false);
            NGUITools.SetActive(bgWithLock, false);
            NGUITools.SetActive(bgWithNoLock, true);
        }
        
        mapAndMarkers.localScale = Vector3.one * currentScale;
        arrow.localScale = Vector3.one * (1 / currentScale);
    }
    

    void LockToArrow()
    {
        // The lock only has an effect in Update while currentScale is above 1.
        lockedToArrow = !lockedToArrow;

        NGUITools.SetActive(unlocked, !lockedToArrow);
        NGUITools.SetActive(locked, lockedToArrow);
    }
    

    void Start()
    {
        zoomIn.onClick.Add(new EventDelegate(ZoomIn));
        zoomOut.onClick.Add(new EventDelegate(ZoomOut));
        lockToArrow.onClick.Add(new EventDelegate(LockToArrow));
        NGUITools.SetActive(unlocked, !lockedToArrow);
        NGUITools.SetActive(locked, lockedToArrow);
        // Runs at the starting scale of 1, so it only puts the lock button, backgrounds and pan
        // offset into their zoomed-out state.
        ZoomOut();
        
        
        // Marker order follows the children's order under each parent; InitIE matches the markers
        // by index to the objective lists.
        foreach (Transform child in timedGateParent)
        {
            timedGateMarkers.Add(child);
        }

        foreach (Transform child in challengeGateParent)
        {
            challengeGateMarkers.Add(child);
        }

        foreach (Transform child in collectableParent)
        {
            collectableMarkers.Add(child);
        }
        
        // The slider starts at the map sprite's current alpha and afterwards drives it through
        // SliderChanged.
        slider.value = mapSprite.color.a;
        slider.onChange.Add(new EventDelegate(SliderChanged));
        // The map starts hidden; Show turns the panels and the drag collider back on.
        Hide();
    }



    void Update()
    {
        // The truck's world X and Z are negated onto the map's X and Y. The offset along the
        // arrow's own right axis is divided by currentScale, so an arrowOffset of 20 becomes 10
        // local units at zoom 2.
        arrow.localPosition = new Vector3(-TruckMainSlave.Instance.transform.localPosition.x, -TruckMainSlave.Instance.transform.localPosition.z, 0) + (arrow.right * (arrowOffset / currentScale));

        // Maps the truck's yaw onto the arrow's Z rotation, negated and turned by 90 degrees.
        arrow.localRotation = Quaternion.Euler(0, 0, -TruckMainSlave.Instance.transform.localRotation.eulerAngles.y - 90);
        
        
        if (lockedToArrow && currentScale > 1)
        {
            // Follows the arrow with an offset scaled by currentScale/4, a factor of 1 at zoom 4
            // and 0.5 at zoom 2. As in ConstrainPanning, the panel position is the opposite of the
            // clip offset, but no clamping is applied here.
            mapAndMarkersPanel.clipOffset = new Vector2(-arrow.localPosition.x * (currentScale/4), -arrow.localPosition.y * (currentScale/4));
            mapAndMarkersPanel.transform.localPosition = new Vector3(arrow.localPosition.x * (currentScale/4), arrow.localPosition.y * (currentScale/4), 100);
        }
    }


    public void SliderChanged()
    {
        // Only the alpha comes from the slider; the tint is reset to white.
        mapSprite.color = new Color(1f, 1f, 1f, slider.value);
    }
    
    
    /// <summary>
    /// When run as a coroutine, shows the map after a ten-second wait.
    /// </summary>
    System.Collections.IEnumerator ShowStuff()
    {
        yield return new WaitForSeconds(10);
        Show();
    }
    
    
    /// <summary>
    /// CashedOut uses one colour for every type. Completed or New with a type other than the two
    /// gate types falls through to the default Color, which is transparent black.
    /// </summary>
    public Color GetMarkerColor(ObjectiveState.ObjectiveStates state, Objectives.ObjectiveType type)
    {
        Color color = new Color();

        switch (state)
        {
            case ObjectiveState.ObjectiveStates.Completed:
                if (type == ObjectiveType.ChallengeGate)
                {
                    color = completedChallengeColor;
                } else if (type == ObjectiveType.TimedGate)
                {
                    color = completedTimedColor;
                }
                break;

            case ObjectiveState.ObjectiveStates.CashedOut:
                color = cashedOutColor;
                break;

            case ObjectiveState.ObjectiveStates.New:
                if (type == ObjectiveType.ChallengeGate)
                {
                    color = newChallengeColor;                    
                } else if (type == ObjectiveType.TimedGate)
                {
                    color = newTimedColor;                    
                }
                break;
        }
        
        return color;
    }


    /// <summary>
    /// Show and Hide toggle the same three things: both panels and the drag area's BoxCollider, so
    /// a hidden map cannot be dragged.
    /// </summary>
    public void Show()
    {
        panel.enabled = true;
        mapAndMarkersPanel.enabled = true;
        uiDrag.GetComponent<BoxCollider>().enabled = true;
    }


    public void Hide()
    {
        panel.enabled = false;
        mapAndMarkersPanel.enabled = false;
        uiDrag.GetComponent<BoxCollider>().enabled = false;
    }


    /// <summary>
    /// InitIE reads the marker lists that Start fills, so markers are only placed if Start has
    /// already run.
    /// </summary>
    public void Init()
    {
        StartCoroutine(InitIE());
    }


    System.Collections.IEnumerator InitIE()
    {
        // Checks once per frame until SetupLevel exists and reports the level as loaded, then
        // waits one more frame before reading level data.
        while (!SetupLevel.Instance || !SetupLevel.Instance.isLevelLoaded)
        {
            yield return 0;
        }

        yield return 0;
            
        // Any level name other than these two keeps the texture already on mapSprite.
        if (LevelManager.Instance.currentLevel.Equals("Level1"))
        {
            mapSprite.mainTexture = level1;
        } else if (LevelManager.Instance.currentLevel.Equals("Level2"))
        {
            mapSprite.mainTexture = level2;
        }
        
        // Created on first use so that LoadObjectiveStates has an object to fill.
        if (ObjectiveManager.objectiveStates == null)
        {
            ObjectiveManager.objectiveStates = new ObjectiveState();
        }
        ObjectiveManager.objectiveStates.LoadObjectiveStates(LevelManager.Instance.currentLevel);

        

        // Each label shows the completed count over the level's total, e.g. 2/5.
        secretsLabel.text = ObjectiveManager.objectiveStates.secretsCompleted + "/" + LevelManager.Instance.GetSecretsCount(LevelManager.Instance.currentLevel);
        remainingTimedLabel.text = ObjectiveManager.objectiveStates.timedRacesCompleted + "/" + LevelManager.Instance.GetTimedRacesCount(LevelManager.Instance.currentLevel);
        remainingChallengeLabel.text = ObjectiveManager.objectiveStates.challengesCompleted + "/" + LevelManager.Instance.GetChallengesCount(LevelManager.Instance.currentLevel);
        
        

        for (int i = 0; i < timedGateMarkers.Count; i++)
        {
            // Markers beyond the number of start gates are parked at y -5000; the condition is
            // equivalent to i < Count.
            if (i <= ObjectiveManager.startTimedGates.Count - 1)
            {
                timedGateMarkers[i].localPosition = new Vector3(-ObjectiveManager.startTimedGates[i].transform.localPosition.x, -ObjectiveManager.startTimedGates[i].transform.localPosition.z, 0);
                timedGateMarkers[i].GetComponent<MinimapMarker>().number.text = (i + 1).ToString();
                // The colour comes from timedRaces[i], so that list must hold at least as many
                // entries as startTimedGates; the same holds for challenges below.
                timedGateMarkers[i].GetComponent<MinimapMarker>().icon.color = GetMarkerColor(ObjectiveManager.objectiveStates.timedRaces[i].objectiveState, ObjectiveType.TimedGate);
            }
            else
            {
                timedGateMarkers[i].localPosition = new Vector3(0, -5000, 0);
            }
        }


        for (int i = 0; i < challengeGateMarkers.Count; i++)
        {
            if (i <= ObjectiveManager.startChallengeGates.Count - 1)
            {
                challengeGateMarkers[i].localPosition = new Vector3(-ObjectiveManager.startChallengeGates[i].transform.localPosition.x, -ObjectiveManager.startChallengeGates[i].transform.localPosition.z, 0);
                challengeGateMarkers[i].GetComponent<MinimapMarker>().number.text = (i + 1).ToString();
                challengeGateMarkers[i].GetComponent<MinimapMarker>().icon.color = GetMarkerColor(ObjectiveManager.objectiveStates.challenges[i].objectiveState, ObjectiveType.ChallengeGate);
            }
            else
            {
                challengeGateMarkers[i].localPosition = new Vector3(0, -5000, 0);
            }
        }


        for (int i = 0; i < collectableMarkers.Count; i++)
        {
            // A collectable gets a marker only while its Collectable component reports isActive;
            // otherwise its marker is parked like a spare one.
            if (i <= ObjectiveManager.Collectables.Count - 1 && ObjectiveManager.Collectables[i].GetComponent<Collectable>().isActive)
            {
                collectableMarkers[i].localPosition = new Vector3(-ObjectiveManager.Collectables[i].transform.localPosition.x, -ObjectiveManager.Collectables[i].transform.localPosition.z, 0);
            }
            else
            {
                collectableMarkers[i].localPosition = new Vector3(0, -5000, 0);
            }
        }


        // Number visibility is set to match the current zoom, because the loops above do not
        // change it.
        if (currentScale > 1) TurnOnNumbers();
        else TurnOffNumbers();
    }
    
    
    /// <summary>
    /// Only markers with a matching start gate are changed; parked spare markers keep whatever
    /// state they had.
    /// </summary>
    public void TurnOffNumbers()
    {
        for (int i = 0; i < timedGateMarkers.Count; i++)
        {
            if (i <= ObjectiveManager.startTimedGates.Count - 1)
            {
                timedGateMarkers[i].GetComponent<MinimapMarker>().number.enabled = false;
            }
        } 
        for (int i = 0; i < challengeGateMarkers.Count; i++)
        {
            if (i <= ObjectiveManager.startChallengeGates.Count - 1)
            {
                challengeGateMarkers[i].GetComponent<MinimapMarker>().number.enabled = false;
            }
        }
    }


    public void TurnOnNumbers()
    {
        for (int i = 0; i < timedGateMarkers.Count; i++)
        {
            if (i <= ObjectiveManager.startTimedGates.Count - 1)
            {
                timedGateMarkers[i].GetComponent<MinimapMarker>().number.enabled = true;
            }
        } 
        for (int i = 0; i < challengeGateMarkers.Count; i++)
        {
            if (i <= ObjectiveManager.startChallengeGates.Count - 1)
            {
                challengeGateMarkers[i].GetComponent<MinimapMarker>().number.enabled = true;
            }
        }
    }
}
