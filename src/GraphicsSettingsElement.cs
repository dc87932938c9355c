/*
 * One clickable graphics option that asks `GraphicsSettingsGUI` to step its setting on press. At
 * start it waits for level loading and applies the saved value without stepping it. On a first
 * play, the resolution and shadows elements measure the frame rate after the level loads and drop
 * their setting to index 0 if it is below 25.
 */
using UnityEngine;
using System.Collections;

public class GraphicsSettingsElement : MonoBehaviour
{
   public GraphicsSettingsType graphicsType;
   public UILabel label;

   void Start()
   {
      StartCoroutine(StartDelay());
   }

   IEnumerator CheckFPS()
   {
      if (graphicsType == GraphicsSettingsType.Resolution)
      {
         // Waits 12 seconds, then until the level is loaded, then 2 more seconds, so the fps
         // sample is taken during play and not during loading.
         yield return new WaitForSeconds(12);
         while (!SetupLevel.Instance.isLevelLoaded)
         {
            yield return 0;
         }
         yield return new WaitForSeconds(2);
         if (NGUIfps.Instance.fps < 25)
         {
            GraphicsSettingsGUI.Instance.resolutionIndex = 0;
            // `isFromSave` true applies the index just set to 0 without incrementing it.
            GraphicsSettingsGUI.Instance.AdjustSetting(this, true);
         }
      }

      if (graphicsType == GraphicsSettingsType.Shadows)
      {
         yield return new WaitForSeconds(12);
         while (!SetupLevel.Instance.isLevelLoaded)
         {
            yield return 0;
         }
         // Shadows check 4 seconds after load, 2 seconds after the resolution check, so the two
         // downgrades are measured at different times.
         yield return new WaitForSeconds(4);
         if (NGUIfps.Instance.fps < 25)
         {
            GraphicsSettingsGUI.Instance.shadowsIndex = 0;
            GraphicsSettingsGUI.Instance.AdjustSetting(this, true);
         }
         // The first-play flag is cleared here, by the shadows element, after its check.
         SaveManager.SetFirstPlay(0);
      }
   }

   IEnumerator StartDelay()
   {
      while (Application.isLoadingLevel)
      {
         yield return 0;
      }
      // The half-second wait lets `GraphicsSettingsGUI.Awake` load the saved indices before they
      // are applied.
      yield return new WaitForSeconds(.5f);
      GraphicsSettingsGUI.Instance.AdjustSetting(this, true);
      yield return 0;
      if (SaveManager.IsFirstPlay())
      {
         StartCoroutine(CheckFPS());
      }
   }

   /// <summary>
   /// NGUI calls `OnPress` on both press and release; only the press advances the setting.
   /// </summary>
   void OnPress(bool isDown)
   {
      if (isDown)
      {
         GraphicsSettingsGUI.Instance.AdjustSetting(this);
      }
   }
}
