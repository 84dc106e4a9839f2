// Stand-in for Unity's KeyCode: the keys src/ asks for, by name or by Unity's key name ("space", "up", "left", ...); host/'s `key NAME` command presses them.
namespace UnityEngine
{
	public enum KeyCode
	{
		Backspace,
		Tab,
		Escape,
		Space,
		Alpha1, Alpha2, Alpha3,
		W,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		F9,
		CapsLock,
		LeftShift,
		LeftControl,
	}
}
