/*
 * Keeps the game's challenge counters (best points in one run, plays, best perfect streak, levels
 * passed and two day counts), stores them in PlayerPrefs and pushes each new value to the
 * Challange objects subscribed for that group. Awake writes zeroed default keys on first launch,
 * and Init must run after it to load the saved counters, clear the per-run counts and subscribe
 * the serialized challenges. The Calc_ methods raise a counter and fire its group's event. Levels
 * and days also save at once, while points, perfects and plays are written only when Force_Save
 * runs. Get_CurrentValue gives a challenge the current counter for a group id.
 */
using UnityEngine;

namespace DeepJump
{
    /// <summary>
    /// Signature for every group event; value is the group's counter after the change, such as the
    /// new best score or the total play count.
    /// </summary>
    public delegate void ChallangeUpdateDel(int value);

    public class Challange_Controller : MonoBehaviour
    {
        //References
        public static Challange_Controller instance;

        //Settings
        [SerializeField] private Challange[] challanges;

        //Points
        private int point_count;
        /// <summary>
        /// Highest point_count reached in any single run; loaded from and saved to
        /// "Challange.point_best".
        /// </summary>
        private int point_best;

        //Play
        private int play_count;

        //Perfect
        private int perfect_count;
        /// <summary>
        /// Longest perfect run reached since counting began, while perfect_count is the current run
        /// that Reset_Perfect clears.
        /// </summary>
        private int perfect_best;

        //Levels
        private int level_count;

        //Days
        private int day_count;
        /// <summary>
        /// Reset_Days sets day_count_raw back to zero, while day_count is never reset in this
        /// class.
        /// </summary>
        private int day_count_raw;

        //Callbacks
        public event ChallangeUpdateDel OnPointUpdate;
        public event ChallangeUpdateDel OnPlayUpdate;
        public event ChallangeUpdateDel OnPerfectUpdate;
        public event ChallangeUpdateDel OnLevelPass;
        public event ChallangeUpdateDel OnDayUpdate;
        public event ChallangeUpdateDel OnDayRawUpdate;

        //Main
        private void Awake()
        {
            // Static access point; if several instances wake, the last one to run Awake is kept.
            instance = this;

            // The plain "Challange" key marks that defaults were written, so they are seeded once
            // and later launches keep their saved values.
            if (!PlayerPrefs.HasKey("Challange"))
            {
                PlayerPrefs.SetInt("Challange", 0);

                //Points
                PlayerPrefs.SetInt("Challange.point_best", 0);
                PlayerPrefs.SetInt("Challange.points_20", 0);
                PlayerPrefs.SetInt("Challange.points_150", 0);
                PlayerPrefs.SetInt("Challange.points_300", 0);
                PlayerPrefs.SetInt("Challange.points_600", 0);

                //Play
                PlayerPrefs.SetInt("Challange.play_count", 0);
                PlayerPrefs.SetInt("Challange.plays_10", 0);
                PlayerPrefs.SetInt("Challange.plays_30", 0);
                PlayerPrefs.SetInt("Challange.plays_50", 0);
                PlayerPrefs.SetInt("Challange.plays_100", 0);
                PlayerPrefs.SetInt("Challange.plays_300", 0);
                PlayerPrefs.SetInt("Challange.plays_700", 0);

                //Perfect
                PlayerPrefs.SetInt("Challange.perfect_best", 0);
                PlayerPrefs.SetInt("Challange.perfects_7", 0);
                PlayerPrefs.SetInt("Challange.perfects_15", 0);

                //Level
                PlayerPrefs.SetInt("Challange.level_count", 0);
                PlayerPrefs.SetInt("Challange.levels_5", 0);
                PlayerPrefs.SetInt("Challange.levels_15", 0);
                PlayerPrefs.SetInt("Challange.levels_21", 0);

                //Day
                PlayerPrefs.SetInt("Challange.day_count", 0);
                PlayerPrefs.SetInt("Challange.day_count_raw", 0);
                PlayerPrefs.SetInt("Challange.DaysRaw_1", 0);
                PlayerPrefs.SetInt("Challange.DaysRaw_3", 0);
                PlayerPrefs.SetInt("Challange.DaysRaw_7", 0);
                PlayerPrefs.SetInt("Challange.Days_7", 0);
            }
        }

        //Interface
        public void Init()
        {
            //Points
            point_best = PlayerPrefs.GetInt("Challange.point_best");
            // Starts the run counter at zero so Calc_Points compares only this run's total against
            // the loaded best.
            Reset_Points();

            //Perfect
            perfect_best = PlayerPrefs.GetInt("Challange.perfect_best");
            Reset_Perfect();

            //Play
            play_count = PlayerPrefs.GetInt("Challange.play_count");

            //Level
            level_count = PlayerPrefs.GetInt("Challange.level_count");

            //Day
            day_count = PlayerPrefs.GetInt("Challange.day_count");

            //Day Raw
            day_count_raw = PlayerPrefs.GetInt("Challange.day_count_raw");

            // Each call subscribes every challenge again, so running Init twice makes each
            // challenge receive each update twice.
            for (int i = 0; i < challanges.Length; i++)
                Register(challanges[i]);
        }

        /// <summary>
        /// Routes a challenge to the event of its group id. The match is exact and case-sensitive,
        /// and a null or unknown id subscribes nothing.
        /// </summary>
        public void Register(Challange _challange)
        {
            /* According to the group the event of the Challange
             * condition is subscibed to the respective delegate
             */

            string id = _challange.Get_GroupID();

            if(id != null)
            {
                switch (id)
                {
                    case "Challanges.points":
                        OnPointUpdate += _challange.Update_Progress;
                        break;

                    case "Challanges.plays":
                        OnPlayUpdate += _challange.Update_Progress;
                        break;

                    case "Challanges.perfects":
                        OnPerfectUpdate += _challange.Update_Progress;
                        break;

                    case "Challanges.levels":
                        OnLevelPass += _challange.Update_Progress;
                        break;

                    case "Challanges.Days":
                        OnDayUpdate += _challange.Update_Progress;
                        break;

                    case "Challanges.DaysRaw":
                        OnDayRawUpdate += _challange.Update_Progress;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same group ids as Register and returns -1 for a null or unknown id, so callers
        /// can tell "no such group" from a real zero count.
        /// </summary>
        public int Get_CurrentValue(string _id)
        {
            int result = -1;

            if(_id != null)
            {
                switch (_id)
                {
                    case "Challanges.points":
                        result = point_best;
                        break;

                    case "Challanges.plays":
                        result = play_count;
                        break;

                    case "Challanges.perfects":
                        result = perfect_best;
                        break;

                    case "Challanges.levels":
                        result = level_count;
                        break;

                    case "Challanges.Days":
                        result = day_count;
                        break;

                    case "Challanges.DaysRaw":
                        result = day_count_raw;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes only the six lasting counters. The per-run point_count and perfect_count are
        /// never stored.
        /// </summary>
        public void Force_Save()
        {
            //Points
            PlayerPrefs.SetInt("Challange.point_best", point_best);

            //Play
            PlayerPrefs.SetInt("Challange.play_count", play_count);

            //Perfect
            PlayerPrefs.SetInt("Challange.perfect_best", perfect_best);

            //Level
            PlayerPrefs.SetInt("Challange.level_count", level_count);

            //Day
            PlayerPrefs.SetInt("Challange.day_count", day_count);

            //Day Raw
            PlayerPrefs.SetInt("Challange.day_count_raw", day_count_raw);
        }

        /// <summary>
        /// Linear search on ID_Local. The first match wins, and null is returned when no challenge
        /// has that id.
        /// </summary>
        public Challange Get_Challange(string _ID)
        {
            for (int i = 0; i < challanges.Length; i++)
                if (_ID == challanges[i].ID_Local)
                    return challanges[i];

            return null;
        }

        //Setter
        public void Calc_Points(int points)
        {
            // Example: best 50, then a run adds 30 and 25; point_count becomes 55 > 50, so best
            // becomes 55 and subscribers get 55. The event sends the best rather than this run's
            // count, and it fires even when the best did not change.
            point_count += points;

            if (point_count > point_best)
                point_best = point_count;

            if (OnPointUpdate != null)
                OnPointUpdate(point_best);
        }

        public void Reset_Points()
        {
            point_count = 0;
        }

        public void Calc_Perfect()
        {
            // One perfect adds one to the current streak, and the best follows it once the streak
            // passes the old best.
            perfect_count++;

            if (perfect_count > perfect_best)
                perfect_best = perfect_count;

            if (OnPerfectUpdate != null)
                OnPerfectUpdate(perfect_best);
        }

        public void Reset_Perfect()
        {
            perfect_count = 0;
        }

        public void Calc_Play()
        {
            // The new play count is not saved here; it reaches PlayerPrefs only through the next
            // Force_Save.
            play_count++;

            if (OnPlayUpdate != null)
                OnPlayUpdate(play_count);
        }

        public void Calc_Levels()
        {
            level_count++;

            if (OnLevelPass != null)
                OnLevelPass(level_count);

            // Saving after the event also stores the point, perfect and play counters changed
            // since the last save.
            Force_Save();
        }

        public void Calc_Day()
        {
            day_count++;

            if (OnDayUpdate != null)
                OnDayUpdate(day_count);

            Force_Save();
        }

        public void Calc_Day_Raw()
        {
            day_count_raw++;

            if (OnDayRawUpdate != null)
                OnDayRawUpdate(day_count_raw);

            Force_Save();
        }

        public void Reset_Days()
        {
            // Only the raw day counter is cleared, and no event fires, so subscribers keep their
            // last progress value until the next Calc_Day_Raw.
            day_count_raw = 0;

            Force_Save();
        }
    }
}
