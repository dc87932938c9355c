/*
 * Plays one logo as a particle sequence and then hands off: emission starts, turbulence, sideways
 * gravity and scale ramp up together, emission stops, and after a pause either the next splash
 * object is switched on or scene index 1 is loaded.
 */
using UnityEngine;
using System.Collections;

public class SplashLogos : MonoBehaviour
{
    public float waitBeforeTurbulence = 3f;
    public float waitWhenDone = 4f;

    public float turbulenceIncreaseSpeed = 2f;
    public float turbulenceMaxStrength = 4f;

    public bool isOffCenter;
    public float waitBeforeStopEmission;

    public bool loadNextParticles;
    ParticlePlayground.PlaygroundParticlesC particles;
    public SplashLogos nextParticles;

    float originalScale;

    void Start()
    {
        if (particles == null)
            particles = GetComponent<ParticlePlayground.PlaygroundParticlesC>();


        // Captured once so that every replay through Fire restarts from the same scale.
        originalScale = particles.scale;

        StartCoroutine(StartParticles());
    }

    public void Fire()
    {
        StartCoroutine(StartParticles());
    }

    IEnumerator StartParticles()
    {
        particles.emit = true;

        particles.turbulenceStrength = 0;
        particles.scale = originalScale;
        particles.gravity = Vector2.zero;

        yield return new WaitForSeconds(waitBeforeTurbulence);

        // Turbulence rises by turbulenceIncreaseSpeed per second; with the defaults 2 and 4 the
        // ramp lasts about two seconds, ending with gravity x near 4 and scale about 2 above where
        // it started.
        while (particles.turbulenceStrength < turbulenceMaxStrength)
        {
            particles.turbulenceStrength += turbulenceIncreaseSpeed * Time.deltaTime;
            particles.gravity += new Vector3(turbulenceIncreaseSpeed * Time.deltaTime, 0, 0);
            particles.scale += turbulenceIncreaseSpeed * Time.deltaTime * 0.5f;
            yield return null;
        }

        yield return new WaitForSeconds(waitBeforeStopEmission);

        particles.emit = false;


        yield return new WaitForSeconds(waitWhenDone);


        if (loadNextParticles)
        {
            nextParticles.gameObject.SetActive(true);

            gameObject.SetActive(false);
        }
        else
            Application.LoadLevelAsync(1);
    }
}
