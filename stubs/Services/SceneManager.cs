// Stand-in for Unity's UnityEngine.SceneManagement namespace: src/ names the namespace but calls
// nothing in it (scenes load through Application.LoadLevel).
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
