using UnityEngine;

namespace DeepJump
{
    /// <summary>
    /// One challenge: done, under PlayerPrefs key ID_Local, once the counter of its group
    /// ("Challanges.points", "Challanges.plays", "Challanges.perfects", "Challanges.levels",
    /// "Challanges.Days" or "Challanges.DaysRaw") reaches its target.
    /// </summary>
    public class Challange : ScriptableObject
    {
        public string ID_Local;
        public string groupID;
        public int target;

        public string Get_GroupID()
        {
            return groupID;
        }

        public void Update_Progress(int value)
        {
            if (value >= target)
                PlayerPrefs.SetInt(ID_Local, 1);
        }
    }
}
