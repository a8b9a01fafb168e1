// Stands in for the platform's online leaderboard: scores are reported to it and it can be
// shown. Here it keeps the reported scores in memory and prints them when shown.
using System;
using System.Collections.Generic;

namespace Services
{
    public static class Leaderboard
    {
        private static readonly List<int> scores = new List<int>();

        /// <summary>The scores reported so far, in the order they came.</summary>
        public static IReadOnlyList<int> Scores
        {
            get { return scores; }
        }

        public static void ReportScore(int score)
        {
            scores.Add(score);
            Console.WriteLine("[Services] Leaderboard: score " + score + " reported");
        }

        public static void Show()
        {
            Console.WriteLine("[Services] Leaderboard: " + (scores.Count == 0 ? "no scores" : string.Join(", ", scores)));
        }
    }
}
