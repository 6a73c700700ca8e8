// A stand-in for Unity's engine, not Unity itself: scene loading by name from the host's scene list.
namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;

		public bool IsValid () {
			return name != null;
		}
	}

	public static class SceneManager {
		// The load happens at the end of the frame; a name not in the build's scene list is refused.
		public static void LoadScene (string name) {
			if (Engine.Scenes.ContainsKey (name))
				Engine.load = name;
			else
				Debug.Log ("Error: scene '" + name + "' can't be loaded: it is not in the build's scene list");
		}

		public static Scene GetActiveScene () {
			return new Scene { name = Engine.active };
		}

		// Valid only for the loaded scene.
		public static Scene GetSceneByName (string name) {
			return new Scene { name = name == Engine.active ? name : null };
		}
	}
}
