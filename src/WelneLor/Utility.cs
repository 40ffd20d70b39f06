/*
 * Transform helpers.
 */
using UnityEngine;

namespace WelneLor.Utility
{
    public static class TransformExtension
    {
        public static void SetLocalEulerAnglesZ(this Transform p_transform, float p_z)
        {
            // localEulerAngles returns a copy, so the angle is read, changed and written back. x
            // and y stay as they were.
            Vector3 angles = p_transform.localEulerAngles;
            angles.z = p_z;
            p_transform.localEulerAngles = angles;
        }
    }
}
