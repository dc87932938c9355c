/*
 * Keeps three volume sliders in step with saved settings: Awake fills each slider from its stored
 * value, and each slider handler copies the slider value into its field, saves it and, for truck
 * and menu, passes it on to the live sound objects.
 */
using UnityEngine;

public class SoundSettingsGUI : MonoBehaviour
{
    private static SoundSettingsGUI instance;
    /// <summary>
    /// Falls back to a scene search when read before this object's Awake has set the instance.
    /// </summary>
    public static SoundSettingsGUI Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(SoundSettingsGUI)) as SoundSettingsGUI;
            return instance;
        }
    }

    public UISlider truckSlider;
    public UISlider environmentSlider;
    public UISlider menuSlider;

    public float truckVolume = 1f;
    public float environmentVolume = 1f;
    public float menuVolume = 1f;

    private void Awake()
    {
        instance = this;

        // The sliders start at the stored volumes, so the menu opens showing the last saved
        // levels.
        truckSlider.value = SaveManager.LoadVolumeTruck();
        environmentSlider.value = SaveManager.LoadVolumeEnvironment();
        menuSlider.value = SaveManager.LoadVolumeMenu();
    }

    public void TruckSlider()
    {
        truckVolume = truckSlider.value;

        // The truck sound controller may be missing from the current scene; the volume is still
        // saved either way.
        if (SoundController.Instance)
            SoundController.Instance.truckVolume = truckVolume;

        SaveManager.SaveVolumeTruck(truckVolume);
    }

    public void EnvironmentSlider()
    {
        environmentVolume = environmentSlider.value;
        SaveManager.SaveVolumeEnvironment(environmentVolume);
    }

    public void MenuSlider()
    {
        menuVolume = menuSlider.value;

        SaveManager.SaveVolumeMenu(menuVolume);
        MenuSounds.Instance.ChangeVolume(menuVolume);
    }
}
