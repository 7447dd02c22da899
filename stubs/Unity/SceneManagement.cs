// Stand-in for Unity's scene loading (UnityEngine.SceneManagement). Loading destroys every live
// object that DontDestroyOnLoad did not keep and makes the named scene the active one; the start
// (example/) then builds the new scene's objects, as Unity would from the scene file.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int handle { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                Debug.Log("Cannot load scene: Invalid scene name (empty string)");
                return;
            }
            foreach (GameObject root in Engine.live.OfType<GameObject>().Where(g => g.transform.parent == null && !g.kept).ToList())
            {
                Object.Destroy(root);
            }
            active = new Scene { name = sceneName, handle = active.handle + 1 };
        }
    }
}
