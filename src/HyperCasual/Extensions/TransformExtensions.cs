/*
 * Transform position helpers; SetLocalPositionZ changes only the local z and keeps the local x and
 * y.
 */
using UnityEngine;

namespace HyperCasual.Extensions
{
    public static class TransformExtensions
    {
        public static void SetGlobalPosition(this Transform target, Vector3 position)
        {
            target.position = position;
        }

        public static void SetLocalPositionZ(this Transform target, float z)
        {
            // localPosition gives a copy of the Vector3 struct, so z is set on the copy, which is
            // then written back.
            Vector3 position = target.localPosition;
            position.z = z;
            target.localPosition = position;
        }
    }
}
