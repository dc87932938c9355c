/*
 * Reads a home-screen JSON file from the data folder and downloads text or images from a url in a
 * coroutine. `Poll` and `HomeJson` describe poll text and images and a weekly deal entry. `Fetch`
 * starts the download, and a text result is passed to `Load(string)`.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class HomeGUI : MonoBehaviour
{
   public enum FetchType
   {
      Image,
      Text,
   };

   bool isLoaded;

   public Poll poll = new Poll();


   //--------------------------------------------------------------------------

   public void Load(string text)
   {

   }

   //--------------------------------------------------------------------------

   public void Load(Texture2D image)
   {

   }

   //--------------------------------------------------------------------------

   public void Load()
   {
      isLoaded = true;

      // Reads the json text from file
      string json;
      // Reads Resources/Home/home.txt under the data folder only if it exists; with no file,
      // `isLoaded` is still set to true.
      string path = Application.dataPath + "/" + "Resources/Home" + "/" + "home.txt";

      if (File.Exists(path))
      {
         using (StreamReader reader = new StreamReader(path))
         {
            json = reader.ReadToEnd();


         }
      }
   }

   public class Poll
   {
      public string pollText;
      public List<Texture2D> pollImages;
   }

   // Json Classes
   //--------------------------------------------------------------------------
   public class HomeJson
   {
      public string weeklyDealText;
      public int weeklyDealIndex;

      public string[] pollImageUrls;
      public string[] pollTextEntries;
   }

   //WWW Stuffs
   //--------------------------------------------------------------------------
   public void Fetch(FetchType type, string url)
   {
      StartCoroutine(fetch(type, url));
   }

   IEnumerator fetch(FetchType type, string url)
   {
      // request the text
      WWW request = new WWW(url);
      // Checks completion once per second, so a finished download can wait up to a second before
      // it is handled.
      while (!request.isDone)
      {
         yield return new WaitForSeconds(1);
      }

      // check for error
      if (!string.IsNullOrEmpty(request.error))
      {
         // there was an error
         Debug.Log(request.error);
      }
      else
      {
         switch (type)
         {
            case FetchType.Image:
               // The image branch disposes the request and exits early, so the `Dispose` at the
               // end is not reached a second time.
               request.Dispose();
               yield break;
            case FetchType.Text:
               Load(request.text);
               break;
         }
      }

      request.Dispose();
   }
}
