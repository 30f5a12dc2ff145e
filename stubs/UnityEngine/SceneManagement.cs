// Stand-in for the Unity engine: UnityEngine.SceneManagement (the one scene and its root objects).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		/// Root objects in creation order (an object unparented later goes last, like Unity).
		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (Transform t in EngineHost.roots)
			{
				roots.Add(t.gameObject);
			}
			return roots.ToArray();
		}
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene();
		}
	}
}
