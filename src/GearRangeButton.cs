/*
 * Steps the drivetrain's gear range on each press and shows the low or high indicator to match.
 * `SetButtons(true)` only refreshes the indicators from the current range, for use after a load.
 * Every press plays a sound and saves the powertrain.
 */
using UnityEngine;

public class GearRangeButton : ControlButtons
{
   public GameObject low;

   public GameObject high;

   private static GearRangeButton instance;
 
   public static GearRangeButton Instance
   {
      get
      {
         if (instance == null)
         {
            instance = FindObjectOfType<GearRangeButton>();
         }
         return instance;
      }
   }

   //--------------------------------------------------------------------------

   public void SetButtons(bool fromSave = false)
   {
      // With `fromSave`, the `wasPressed` check is bypassed and the range is not stepped, so a
      // loaded range is only displayed.
      if (wasPressed || fromSave)
      {
         if (!fromSave)
         {
            // Advances the range by one, and any value whose integer is above 1 is capped to
            // `High`.
            Drivetrain.gearRange += 1;
            if ((int)Drivetrain.gearRange > 1)
            {
               Drivetrain.gearRange = Drivetrain.GearRange.High;
            }
         }

         // Both indicators are hidden first, so one is shown for `High` or `Low` and none for any
         // other value.
         NGUITools.SetActive(high, false);
         NGUITools.SetActive(low, false);

         switch (Drivetrain.gearRange)
         {
            case Drivetrain.GearRange.High:
               NGUITools.SetActive(high, true);
               break;
            case Drivetrain.GearRange.Low:
               NGUITools.SetActive(low, true);
               break;
            default:
               break;
         }
      }
   }

   //--------------------------------------------------------------------------

   public override void Pressed(bool isDown)
   {
      base.Pressed(isDown);
      SetButtons();

      GameplaySounds.Instance.PlayDrivetrain();

      // Saves on every call to `Pressed`, whether or not `SetButtons` changed the range.
      SaveManager.SavePowertrain();
   }
}
