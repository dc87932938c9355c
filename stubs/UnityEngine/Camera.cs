// Stand-in for the Unity engine's Camera.
using System;

namespace UnityEngine
{
    // A plain perspective camera over the whole screen, looking along its transform's forward.
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // Screen pixels from the bottom-left, and z as the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float w = Screen.width, h = Screen.height;
            float f = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            float sx = p.x * f * h / w, sy = p.y * f;
            if (p.z != 0f) { sx /= p.z; sy /= p.z; }
            return new Vector3((sx + 1f) * 0.5f * w, (sy + 1f) * 0.5f * h, p.z);
        }

        // Nothing is drawn here.
        public bool RenderToCubemap(Cubemap cubemap) => true;
    }
}
