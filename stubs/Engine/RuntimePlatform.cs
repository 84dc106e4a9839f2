// Stand-in for Unity's RuntimePlatform: the platforms src/ compares against plus the players host/ may report (Unity's values).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}
}
