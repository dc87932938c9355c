/*
 * Measures frame rate in real time and writes the average to this object's UILabel once per
 * interval. The label is red below 15, yellow below 30 and green otherwise. Instance gives other
 * code a handle and finds the object lazily if no Awake has run yet.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Attach this script to a label to have it display the current FPS.
/// </summary>

public class NGUIfps : MonoBehaviour
{
    public float updateInterval = 1f;
    private float accum;
    private float frames;
    /// <summary>
    /// Time left in the current averaging window, counted down in real seconds.
    /// </summary>
    private float timeleft;
    private float lastSample;
    public float fps = 15f;
    private UILabel label;
    public UILabel stall;
    private float gotIntervals;

    private static NGUIfps instance;

    public static NGUIfps Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<NGUIfps>();

            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        instance = this;

        timeleft = updateInterval;
        lastSample = Time.realtimeSinceStartup;
        label = GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        ++frames;

        // realtimeSinceStartup ignores Time.timeScale, so slowing or pausing the game does not
        // skew the reading.
        float newTime = Time.realtimeSinceStartup;
        float deltaTime = newTime - lastSample;
        lastSample = newTime;
        timeleft -= deltaTime;
        // Each frame adds its own instantaneous rate, and the average of these is what gets shown.
        // For example, 60 frames of 1/60 s each sum to 3600, and 3600 / 60 gives 60 fps.
        accum += 1 / deltaTime;

        if (timeleft <= 0.0)
        {
            fps = accum / frames;

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
            ++gotIntervals;

            Color col = Color.green;

            if (fps < 15)
                col = Color.red;
            else if (fps < 30)
                col = Color.yellow;

            label.color = col;
            label.text = fps.ToString("f2");
        }

    }

    /// <summary>
    /// Clears the stall label one second after the coroutine is started.
    /// </summary>
    IEnumerator TurnOff()
    {
        yield return new WaitForSeconds(1f);
        stall.text = string.Empty;
    }
}
