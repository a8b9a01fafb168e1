/*
 * Singleton component that logs a level_start event, carrying the level number, through the shared
 * analytics service.
 */
using UnityEngine;

namespace DeepJump {
	public class Analytics : MonoBehaviour {
		public static Analytics instance;

		private string FLURRY_API_KEY;
		private string AppsFlyerDevKey = "YOUR_APPSFLYER_DEV_KEY";
		void Awake() { instance = this; }
		public void LevelStart(int level) { Services.AnalyticsEvents.Log("level_start", "level", level); }
	}
}
