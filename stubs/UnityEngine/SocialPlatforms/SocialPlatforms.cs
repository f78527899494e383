// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): the social platform interfaces and the local platform.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}

	/// <summary>The local user of the local platform: never signed in.</summary>
	public class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
	}

	/// <summary>The default platform: no service behind it, so reports fail and no UI opens.</summary>
	public class Local : ISocialPlatform
	{
		private readonly LocalUser m_localUser = new LocalUser();
		public ILocalUser localUser { get { return m_localUser; } }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}
		public void ShowAchievementsUI() { }
	}
}
