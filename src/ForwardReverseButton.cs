/*
 * Switches the drivetrain between first gear and first reverse when the control is pressed. It
 * shows the indicator for the gear being shifted into and plays a drivetrain sound after each
 * press.
 */
using UnityEngine;

public class ForwardReverseButton : ControlButtons
{
   public GameObject forward;

   public GameObject reverse;

   private static ForwardReverseButton instance;

   public static ForwardReverseButton Instance
   {
      get
      {
         if (instance == null)
         {
            instance = FindObjectOfType<ForwardReverseButton>();
         }
         return instance;
      }
   }

   //--------------------------------------------------------------------------

   public void SetButtons()
   {
      // `wasPressed` is inherited from `ControlButtons` and is read after `base.Pressed` has run.
      // Any gear other than first reverse, including higher forward gears, shifts into reverse.
      if (wasPressed)
      {
         if (Drivetrain.instance.gear == Drivetrain.instance.firstReverse)
         {
            NGUITools.SetActive(forward, true);
            NGUITools.SetActive(reverse, false);
            Drivetrain.instance.Shift(Drivetrain.instance.first);
         }
         else
         {
            NGUITools.SetActive(forward, false);
            NGUITools.SetActive(reverse, true);
            Drivetrain.instance.Shift(Drivetrain.instance.firstReverse);
         }
      }
   }

   //--------------------------------------------------------------------------

   public override void Pressed(bool isDown)
   {
      base.Pressed(isDown);
      SetButtons();

      GameplaySounds.Instance.PlayDrivetrain();
   }
}
