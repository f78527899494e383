// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Hands the scene to the frame loop (EngineLoop.PendingScene), which loads it between frames.</summary>
		public static void LoadScene(string sceneName) { EngineLoop.PendingScene = sceneName; }
	}
}
