// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager and Scene.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded { get { return true; } }
		public bool IsValid() { return name != null; }
	}

	public static class SceneManager
	{
		/// <summary>Hands the scene to the frame loop (EngineLoop.PendingScene), which loads it between frames.</summary>
		public static void LoadScene(string sceneName) { EngineLoop.PendingScene = sceneName; }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineLoop.PendingScene = sceneName; }
		public static void LoadScene(int sceneBuildIndex) { Application.LoadLevel(sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Application.LoadLevelAsync(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Application.loadedLevelName, buildIndex = Application.loadedLevel }; }
	}
}
