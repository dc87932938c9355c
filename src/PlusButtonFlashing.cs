/*
 * Pulses the sprite's brightness between 0.75 and 1 at a fixed alpha; with a speed of 0.1, each
 * rise or fall takes 2.5 seconds.
 */
using UnityEngine;

public class PlusButtonFlashing : MonoBehaviour 
{
    UISprite uiSprite;
    public float colorChangeSpeed = 0.1f;
    public float colorOpacity = 0.5f;

    void Start()
    {
        uiSprite = gameObject.GetComponent<UISprite>();
        uiSprite.color = new Color(1f, 1f, 1f, colorOpacity);
    }

    void Update()
    {
        var brightness = Mathf.PingPong(Time.time * colorChangeSpeed, 0.25f) + 0.75f;
        uiSprite.color = new Color(brightness, brightness, brightness, colorOpacity);
        
    }
}
