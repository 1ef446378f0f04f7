/*
 * Loads a scene by build index, replacing the scenes loaded now.
 */
using UnityEngine.SceneManagement;

namespace Jamming.Utils
{
    public static class SceneLoading
    {
        public static void LoadScene(int sceneIndex)
        {
            SceneManager.LoadScene(sceneIndex);
        }
    }
}
