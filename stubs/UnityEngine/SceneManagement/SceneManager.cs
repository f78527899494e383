// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager and Scene.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}
}
