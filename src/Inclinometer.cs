/*
 * Tilts this indicator about its X axis by twice the truck's pitch each frame, finding the truck
 * through `TruckMainSlave` if none is assigned.
 */
using UnityEngine;

public class Inclinometer : MonoBehaviour {

   public Transform truck;

   //--------------------------------------------------------------------------

   void Update()
   {
      if (truck == null)
      {
         truck = TruckMainSlave.Instance.transform;
      }
      // `eulerAngles.x` ranges from 0 to 360, so a pitch of 350 gives 700, which as a rotation
      // equals -20 degrees.
      transform.rotation = Quaternion.Euler(truck.rotation.eulerAngles.x * 2, 0, 0);
   }
}
