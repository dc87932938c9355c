/*
 * Auto-scrolls a horizontal scroll view back and forth: Update moves a 0 to 1 position, bounces
 * and pauses at each end, and writes it to the scroll bar unless the user has dragged. After a
 * drag, it waits setToNotDraggedDelay seconds, then resumes from where the user left the bar.
 */
using UnityEngine;
using System.Collections;

public class SponsorsScrollViewGUI : MonoBehaviour
{
    private static SponsorsScrollViewGUI instance;
    public static SponsorsScrollViewGUI Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(SponsorsScrollViewGUI)) as SponsorsScrollViewGUI;
            return instance;
        }
    }

    public UIScrollView scrollView;
    public float speed = 2f;

    public float setToNotDraggedDelay = 3f;

    bool wasDragged;
    bool coroutineStarted;

    float direction = 1;

    bool isAtEnd;

    float position;

    public UIPanel panel;

    void Awake()
    {
        instance = this;
        panel = gameObject.GetComponent<UIPanel>();
    }

    void Start()
    {
        scrollView = gameObject.GetComponent<UIScrollView>();
    }

    void Update()
    {
        if (!isAtEnd)
        {
            position += Time.deltaTime * direction * speed;

            // At speed 2 and 60 fps each step is about 0.033, so one sweep takes about half a
            // second; reversing and stepping back pulls an overshoot such as 1.01 back to about
            // 0.98.
            if (position >= 1 || position <= 0)
            {
                direction *= -1;
                position += Time.deltaTime * direction * speed;


                isAtEnd = true;
                StartCoroutine(PauseAtEnd());
            }
        }

        if (!scrollView.isDragging)
        {
            if (!wasDragged)
                scrollView.horizontalScrollBar.value = position;
            else
            {
                if (!coroutineStarted)
                    StartCoroutine(SetToNotDragged());
            }
        }
        else if (!wasDragged)
            wasDragged = true;
    }

    IEnumerator PauseAtEnd()
    {
        yield return new WaitForSeconds(1.5f);
        isAtEnd = false;
    }

    IEnumerator SetToNotDragged()
    {
        coroutineStarted = true;

        yield return new WaitForSeconds(setToNotDraggedDelay);

        position = scrollView.horizontalScrollBar.value;
        wasDragged = false;
        coroutineStarted = false;
    }

    /// <summary>
    /// Unity stops this object's coroutines when it is disabled, so the flags are reset here or
    /// they could stay set with nothing left to clear them.
    /// </summary>
    void OnDisable()
    {
        wasDragged = false;
        isAtEnd = false;
        coroutineStarted = false;
    }
}
