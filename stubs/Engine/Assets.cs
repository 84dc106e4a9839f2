// Stand-in for Unity's plain asset types Sprite, Font and TextAsset: named data objects that host/ makes.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text)
		{
			this.text = text;
		}
	}
}
