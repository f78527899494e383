// Stands in for GooglePlayGames.PlayGamesPlatform of the Google Play Games plugin for Unity: the
// social platform that signs the player in to the games service and keeps achievements. There is
// no games service: the player signs in locally. An interactive sign-in always succeeds; a silent
// one succeeds only after an earlier sign-in that was not signed out, as the service remembers a
// consent. Achievement progress is kept here and reported back through the callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform _instance = null;

		private PlayGamesLocalUser _localUser;
		private bool _bConsented = false;
		private Dictionary<string, double> _achievements = new Dictionary<string, double>();
		private int _achievementsUICount = 0;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (_instance == null) {
					_instance = new PlayGamesPlatform();
				}
				return _instance;
			}
		}

		/// <summary>Makes this platform the one Social uses.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		private PlayGamesPlatform()
		{
			_localUser = new PlayGamesLocalUser();
		}

		public ILocalUser localUser
		{
			get { return _localUser; }
		}

		public bool IsAuthenticated()
		{
			return _localUser.authenticated;
		}

		/// <summary>Progress kept for an achievement (100 or more: unlocked); -1 if never reported.</summary>
		public double GetAchievementProgress(string id)
		{
			double progress;
			return _achievements.TryGetValue(id, out progress) ? progress : -1.0;
		}

		public int m_achievementsUICount
		{
			get { return _achievementsUICount; }
		}

		public void Authenticate(Action<bool> callback, bool silent)
		{
			bool success = !silent || _bConsented;
			if (success) {
				_bConsented = true;
			}
			_localUser.setAuthenticated(success);
			Debug.Log("PlayGames: " + (silent ? "silent " : "") + "sign-in " + (success ? "succeeded" : "failed"));
			if (callback != null) {
				callback(success);
			}
		}

		public void SignOut()
		{
			_bConsented = false;
			_localUser.setAuthenticated(false);
			Debug.Log("PlayGames: signed out");
		}

		/// <summary>
		/// Keeps the highest progress reported for the achievement. Fails while no one is signed in.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool success = IsAuthenticated() && !string.IsNullOrEmpty(achievementID);
			if (success) {
				double old;
				if (!_achievements.TryGetValue(achievementID, out old) || old < progress) {
					_achievements[achievementID] = progress;
				}
			}
			Debug.Log("PlayGames: achievement " + achievementID + " progress " + progress + (success ? "" : " not taken (not signed in)"));
			if (callback != null) {
				callback(success);
			}
		}

		public void ShowAchievementsUI()
		{
			if (IsAuthenticated()) {
				_achievementsUICount++;
				List<string> unlocked = new List<string>();
				foreach (KeyValuePair<string, double> achievement in _achievements) {
					if (achievement.Value >= 100.0) {
						unlocked.Add(achievement.Key);
					}
				}
				Debug.Log("PlayGames: achievements UI shown, unlocked: " + string.Join(", ", unlocked.ToArray()));
			}
		}
	}

	/// <summary>
	/// The player of the platform. A local sign-in has no account of the games service behind it,
	/// so the player has no name or id from it.
	/// </summary>
	public class PlayGamesLocalUser : ILocalUser
	{
		private bool _bAuthenticated = false;

		internal void setAuthenticated(bool bAuthenticated)
		{
			_bAuthenticated = bAuthenticated;
		}

		public bool authenticated
		{
			get { return _bAuthenticated; }
		}

		public string userName
		{
			get { return string.Empty; }
		}

		public string id
		{
			get { return string.Empty; }
		}
	}
}
