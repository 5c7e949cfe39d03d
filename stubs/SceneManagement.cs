// Stand-in for Unity's scene manager. Scenes are not written here: a load runs for a few frames, its
// progress stops at 0.9 until the scene activates on a later frame, activation destroys the old
// scene's objects (but those kept on load), and the host then builds the scene whose build index
// loadedBuildIndex gives.
using System.Collections;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int loadedBuildIndex { get; internal set; }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.StartCoroutine(null, Load(operation, sceneBuildIndex));
            return operation;
        }

        static IEnumerator Load(AsyncOperation operation, int sceneBuildIndex)
        {
            while (operation.progress < 0.9f)
            {
                yield return null;
                operation.progress = Mathf.Min(operation.progress + 0.3f, 0.9f);
            }
            yield return null;
            Engine.Unload();
            loadedBuildIndex = sceneBuildIndex;
            operation.progress = 1;
            operation.isDone = true;
        }
    }
}
