using UnityEngine;

namespace Game12
{
    /// <summary>
    /// The table tilt of game 12: where the table and its chips go, how they turn and scale when it tilts into 3D,
    /// and how long the tilt takes.
    /// </summary>
    public static class TableTiltConfig
    {
        // horizontal table position
        public static readonly Vector2 TablePositionH = new Vector2(0f, 60f);
        // vertical table position
        public static readonly Vector2 TablePositionV = new Vector2(0f, 120f);
        // horizontal table rotation (tilt about x)
        public static readonly Vector2 TableRotationH = new Vector2(35f, 0f);
        // horizontal table scale
        public static readonly Vector3 TableScaleH = new Vector3(0.85f, 0.85f, 1f);
        // vertical table scale
        public static readonly Vector3 TableScaleV = new Vector3(0.9f, 0.9f, 1f);
        // tween time
        public static readonly float TweenTime = 0.5f;
    }
}
