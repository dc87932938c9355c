/*
 * On Android, Awake asks GooglePlayDownloader for the expansion file directory and, when one is
 * returned, derives the main and patch OBB file paths from it.
 */
using UnityEngine;

//This script is a simple example how to implement the OBB Check
public class DownloadObbExample : MonoBehaviour 
{
	
    void Awake() 
   {
   // Off Android the whole check is skipped, and a null directory skips the path building.
   if (GooglePlayDownloader.RunningOnAndroid())
        {
               string expPath = GooglePlayDownloader.GetExpansionFilePath();
           if (expPath == null)
               {
               }
           else
               {     
                   //Main file is path + main + obb
                   string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
                   // Patch file is path + patch + obb 
                   string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
               }
   }               
	}
}
