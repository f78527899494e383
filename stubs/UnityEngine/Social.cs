// Stand-in for the Unity engine (UnityEngine): Social, the entry to the active social platform.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform s_active;
		/// <summary>The platform in use; by default a local platform whose user is not signed in.</summary>
		public static ISocialPlatform Active { get { return s_active ?? (s_active = new Local()); } set { s_active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}
