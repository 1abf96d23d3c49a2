// Stand-in for the Unity engine's scene management namespace: the scripts import it and call
// nothing in it, so it holds no members.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
