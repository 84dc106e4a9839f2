// Stand-in for Unity's RuntimePlatform: the platforms src/ compares against and the one Application reports.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		WindowsEditor,
		IPhonePlayer,
		Android,
	}
}
