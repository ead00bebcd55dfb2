// Stand-in for Unity's scene management (UnityEngine.SceneManagement): src only names the namespace.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
