using UnityEngine;

namespace DeepJump
{
    /// <summary>
    /// Settings of one level: the weights of the fifteen floor kinds, the obstacles and their
    /// speeds, the floors that carry a chest, the level length and the length of a combo run.
    /// </summary>
    public class Level : ScriptableObject
    {
        public int level;

        [Header("_Floors_")]
        public float probabilityA1;
        public float probabilityA1_W;
        public float probabilityA1_B;
        public float probabilityA2;

        public float probabilityB1;
        public float probabilityB1_W;
        public float probabilityB1_B;
        public float probabilityB2;

        public float probabilityC1;
        public float probabilityC1_W;
        public float probabilityC1_B;
        public float probabilityC2;

        public float probabilityD1;
        public float probabilityE1;
        public float probabilityF1;

        [Header("_Obstacles_")]
        public bool generateSpike;
        public float probabilityOrbs;
        public float probabilityShortWall;
        public float probabilityLongWall;
        public float probabilityNoneObs;

        [Space(10)]
        public int offsetFloorRotationMin;
        public int offsetFloorRotationMax;

        [Space(10)]
        public int[] chestIndexes = new int[0];

        [Space(10)]
        public int countSpikeMin;
        public int countSpikeMax;

        [Space(10)]
        public float speedOrb;
        public float speedShortWall;
        public float speedLongWall;

        [Header("_Length_")]
        public int levelPlatformMax;
        public int platformPerfectMax;
    }
}
