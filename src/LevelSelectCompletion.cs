/*
 * Shows counts of completed secrets, timed races and challenges for a level on the level select
 * screen. `Start` reveals the panel after ten seconds. `Init` waits for the level to load, then
 * loads the objective states of the requested level to read its counts.
 */
using UnityEngine;
using System.Collections;
using Objectives;

public class LevelSelectCompletion : MonoBehaviour 
{
   private static LevelSelectCompletion instance;
   
   public static LevelSelectCompletion Instance
   {
      get
      {
         if (instance == null)
         {
            instance = FindObjectOfType<LevelSelectCompletion>();
         }
         return instance;
      }
   }
   
   public UILabel remainingTimedLabel;
   public UILabel remainingChallengeLabel;
   public UILabel secretsLabel;

   //--------------------------------------------------------------------------

   void Start()
   {
      instance = this;
      StartCoroutine(ShowStuff());
   }

   IEnumerator ShowStuff()
   {
      // The panel becomes visible ten seconds after start whether or not `Init` has filled its
      // labels.
      yield return new WaitForSeconds(10);
      Show();
   }

   //--------------------------------------------------------------------------

   public void Hide()
   {
      gameObject.SetActive(false);
   }

   //--------------------------------------------------------------------------

   IEnumerator InitIE(string levelName)
   {
      // `!SetupLevel.Instance` uses Unity's null check, so the loop also waits while no
      // `SetupLevel` exists.
      while (!SetupLevel.Instance || !SetupLevel.Instance.isLevelLoaded)
      {
         yield return 0;
      }

      // One extra frame after loading before the labels are filled.
      yield return 0;

      NGUITools.SetActive(secretsLabel.gameObject, true);
      NGUITools.SetActive(remainingTimedLabel.gameObject, true);
      NGUITools.SetActive(remainingChallengeLabel.gameObject, true);

      // The shared `objectiveStates` is switched to the requested level to read its completion
      // counts.
      ObjectiveManager.objectiveStates.LoadObjectiveStates(levelName);

      secretsLabel.text = ObjectiveManager.objectiveStates.secretsCompleted + "/" + LevelManager.Instance.GetSecretsCount(levelName);
      remainingTimedLabel.text = ObjectiveManager.objectiveStates.timedRacesCompleted + "/" + LevelManager.Instance.GetTimedRacesCount(levelName);
      remainingChallengeLabel.text = ObjectiveManager.objectiveStates.challengesCompleted + "/" + LevelManager.Instance.GetChallengesCount(levelName);

      // Reloads the states of the level in play, so code that reads the shared `objectiveStates`
      // afterwards sees the current level again; this must stay after the labels are filled.
      ObjectiveManager.objectiveStates.LoadObjectiveStates(LevelManager.Instance.currentLevel);
   }

   public void Init(string levelName)
   {
      StartCoroutine(InitIE(levelName));
   }

   //--------------------------------------------------------------------------

   public void Show()
   {
      gameObject.SetActive(true);
   }
}
