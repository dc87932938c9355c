/*
 * Holds the current index of each graphics option and applies it to Unity's quality, screen and
 * frame-rate settings. `Awake` loads the saved indices and records the native screen size.
 * `GraphicsSettingsElement` buttons call `AdjustSetting`, which either steps an index or reapplies
 * it, then calls the matching Change method. Each Change method wraps its index past the maximum
 * back to 0, applies the setting, saves it, and returns the label text.
 */
using UnityEngine;

public class GraphicsSettingsGUI : MonoBehaviour 
{
   /// <summary>
   /// Each maximum is the last valid index before the index wraps to 0; for example, 3 gives four
   /// terrain levels, 0 to 3.
   /// </summary>
   const int dustIndexMax = 2;
   const int terrainIndexMax = 3;
   const int shadowsIndexMax = 1;
   const int textureSizeIndexMax = 3;
   const int resolutionIndexMax = 3;

   static GraphicsSettingsGUI instance;
   public static GraphicsSettingsGUI Instance
   {
      get
      {
         if (instance == null)
         {
            instance = FindObjectOfType<GraphicsSettingsGUI>();
         }
         return instance;
      }
   }

   int fps;
   int dustIndex;
   int terrainIndex;
   public int shadowsIndex;
   int textureSizeIndex;
   public int resolutionIndex;
   /// <summary>
   /// Captured before any `SetResolution` call, so later resolution choices scale from the original
   /// screen size.
   /// </summary>
   Resolution nativeRes;

   void Awake()
   {
      instance = this;

      nativeRes.height = Screen.height;
      nativeRes.width = Screen.width;

      terrainIndex = SaveManager.LoadTerrainDetail();
      shadowsIndex = SaveManager.LoadShadowDetail();
      textureSizeIndex = SaveManager.LoadTextureDetail();
      resolutionIndex = SaveManager.LoadResolutionDetail();
      fps = SaveManager.LoadFPS();
   }

   //--------------------------------------------------------------------------

   public void AdjustSetting(GraphicsSettingsElement button, bool isFromSave = false)
   {
      // `isFromSave` reapplies the stored index without advancing it. `PostProcessing` and
      // `Reflections` leave the label unchanged.
      switch (button.graphicsType)
      {
         case GraphicsSettingsType.Dust:
            if (!isFromSave)
            {
               dustIndex++;
            }
            button.label.text = ChangeDust();
            break;

         case GraphicsSettingsType.Terrain:
            if (!isFromSave)
            {
               terrainIndex++;
            }
            button.label.text = ChangeTerrain();
            break;

         case GraphicsSettingsType.Shadows:
            if (!isFromSave)
            {
               shadowsIndex++;
            }
            button.label.text = ChangeShadows();
            break;

         case GraphicsSettingsType.PostProcessing:
            break;

         case GraphicsSettingsType.Reflections:
            break;

         case GraphicsSettingsType.TextureSize:
            if (!isFromSave)
            {
               textureSizeIndex++;
            }
            button.label.text = ChangeTextureSize();
            break;
         case GraphicsSettingsType.Resolution:
            if (!isFromSave)
            {
               resolutionIndex++;
            }
            button.label.text = ChangeResolution();
            break;

         case GraphicsSettingsType.FPS:
            if (!isFromSave)
            {
               // Frame rate toggles between 30 and 60; any other loaded value is left as is and
               // applied unchanged.
               if (fps == 30)
               {
                  fps = 60;
               }
               else if (fps == 60)
               {
                  fps = 30;
               }
            }
            button.label.text = ChangeFPS();
            break;

      }
   }

   //--------------------------------------------------------------------------

   string ChangeFPS()
   {
      Application.targetFrameRate = fps;
      // Unity ignores `targetFrameRate` while vSync is on, so vSync is turned off here.
      QualitySettings.vSyncCount = 0;
      SaveManager.SaveFPS(fps);
      return fps.ToString();
   }

   string ChangeDust()
   {
      string retVal = string.Empty;

      // Wrap example: `dustIndex` 2 stepped to 3 exceeds `dustIndexMax` and becomes 0. The dust
      // index is not loaded or saved here.
      if (dustIndex > dustIndexMax)
      {
         dustIndex = 0;
      }
      switch (dustIndex)
      {
         case 0:
            break;

         case 1:
            break;

         case 2:
            break;
      }

      return retVal;
   }

   string ChangeTerrain()
   {
      string retVal = string.Empty;

      if (terrainIndex > terrainIndexMax)
      {
         terrainIndex = 0;
      }
      switch (terrainIndex)
      {
         case 0:

            // low
            LevelManager.Instance.typeOfLevelDisplay = LevelManager.TypeOfLevelDisplay.HighLowWithNoFill;
            retVal = "Low";
            break;

         case 1:

            // low fill
            LevelManager.Instance.typeOfLevelDisplay = LevelManager.TypeOfLevelDisplay.HighLowWithLowFill;
            retVal = "Med";
            break;

         case 2:

            // high
            LevelManager.Instance.typeOfLevelDisplay = LevelManager.TypeOfLevelDisplay.HighHighWithLowFill;
            retVal = "High";
            break;

         case 3:

            // high
            LevelManager.Instance.typeOfLevelDisplay = LevelManager.TypeOfLevelDisplay.High;
            retVal = "Max";
            break;
      }

      // Grid cells are rebuilt so the new level display type takes effect; objectives on the
      // current cell are then turned off.
      GridBaker.Instance.ReinitializeCells();
      GridBaker.currentCell.TurnOffObjectives();

      SaveManager.SaveTerrainDetail(terrainIndex);
      return retVal;
   }

   string ChangeShadows()
   {
      string retVal = string.Empty;

      if (shadowsIndex > shadowsIndexMax)
      {
         shadowsIndex = 0;
      }
      switch (shadowsIndex)
      {
         case 0:

            retVal = "Off";
            // A shadow distance of 0 draws no shadows; 15 draws them within 15 world units of the
            // camera.
            QualitySettings.shadowDistance = 0;
            break;

         case 1:

            retVal = "On";
            QualitySettings.shadowDistance = 15;
            break;
      }

      SaveManager.SaveShadowDetail(shadowsIndex);

      return retVal;
   }

   string ChangeResolution()
   {
      string retVal = string.Empty;

      if (resolutionIndex > resolutionIndexMax)
      {
         resolutionIndex = 0;
      }

    
      switch (resolutionIndex)
      {
         case 0:

            retVal = "Low";
            // Each level asks for a target height (480, 720, 1080 or 2160); `GetResolution` keeps
            // the aspect ratio and never exceeds the native size.
            int[] lowRes = GetResolution(480);
            Debug.Log(retVal + ": " + lowRes[0] + "," + lowRes[1]);
            Screen.SetResolution(lowRes[0], lowRes[1], true);
            break;

         case 1:

            retVal = "Med";
            int[] medRes = GetResolution(720);
            Debug.Log(retVal + ": " + medRes[0] + "," + medRes[1]);
            Screen.SetResolution(medRes[0], medRes[1], true);
            break;

         case 2:

            retVal = "High";
            int[] highRes = GetResolution(1080);
            Debug.Log(retVal + ": " + highRes[0] + "," + highRes[1]);
            Screen.SetResolution(highRes[0], highRes[1], true);
            break;

         case 3:

            retVal = "Max";
            int[] maxRes = GetResolution(2160);
            Debug.Log(retVal + ": " + maxRes[0] + "," + maxRes[1]);
            Screen.SetResolution(maxRes[0], maxRes[1], true);
            break;
      }

      SaveManager.SaveResolutionDetail(resolutionIndex);

      QualitySettings.vSyncCount = 0;

      return retVal;
   }

   /// <summary>
   /// Returns width and height in landscape order. For native 1920x1080 and `newHeight` 720, ratio
   /// 1.777 gives 1280x720. For a 2160 request, 2160 &gt;= 1080 returns 1920x1080. A portrait
   /// 1080x1920 screen is swapped to width 1920 and height 1080 first.
   /// </summary>
   int[] GetResolution(int newHeight)
   {
      Resolution res = nativeRes;
      float ratio = 0;
      int width = 0;
      int height = 0;
      if (res.width > res.height)
      {
         ratio = (float)res.width / (float)res.height;
         width = res.width;
         height = res.height;
         Debug.Log("ScreenRatio width bigger " + width);
      }
      else
      {
         ratio = (float)res.height / (float)res.width;
         height = res.width;
         width = res.height;
         Debug.Log("ScreenRatio height bigger " + height);
      }

      if (newHeight >= height)
      {
         return new int[] { width, height };
      }

      return new int[]{(int)((float)newHeight * ratio), newHeight};
   }

   string ChangeTextureSize()
   {
      string retVal = string.Empty;

      if (textureSizeIndex > textureSizeIndexMax)
      {
         textureSizeIndex = 0;
      }
      switch (textureSizeIndex)
      {
         case 0:

            retVal = "Low";
            // `masterTextureLimit` drops that many mip levels, each halving size, so 3 gives
            // one-eighth resolution and 0 gives full resolution.
            QualitySettings.masterTextureLimit = 3;
            break;

         case 1:

            retVal = "Med";
            QualitySettings.masterTextureLimit = 2;
            break;

         case 2:

            retVal = "High";
            QualitySettings.masterTextureLimit = 1;
            break;

         case 3:

            retVal = "Max";
            QualitySettings.masterTextureLimit = 0;
            break;
      }

      SaveManager.SaveTextureDetail(textureSizeIndex);

      return retVal;
   }
}
