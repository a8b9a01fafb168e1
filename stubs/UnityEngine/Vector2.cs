// A stand-in of the Unity engine's Vector2: the vector maths the game, the host and the other stand-ins use.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }
}
