// The two small scenes before the game: the privacy consent and the logo.
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
	public static void Privacy()
	{
		// The privacy_screen and the AudioSource share the root object, so ClickSound is that
		// object's own source.
		GameObject root = B.Ui("privacy", null, typeof(privacy_screen), typeof(AudioSource));
		var ps = root.GetComponent<privacy_screen>();
		ps.fader = B.AddUi<Image>("fader", root.transform);
		ps.fader.color = Color.white;
		ps.ClickSound = root.GetComponent<AudioSource>();
		ps.read_more_link = "https://example.com/privacy";
		B.Label(root.transform, "We respect your privacy. Tap OK to go on.");
		GameObject skip = B.Ui("skip_btn", root.transform);
		// The OK button calls press_skip, and its transform is kept as btnTR.
		skip.Btn(ps.press_skip);
		B.Label(skip.transform, "OK");
		ps.btnTR = skip.transform;
		B.Ui("read_more_btn", root.transform).Btn(ps.open_read_more);
	}

	public static void Logo()
	{
		GameObject root = B.Go("logo", null, typeof(splash_screen));
		var s = root.GetComponent<splash_screen>();
		s.quad = B.Go("quad", root.transform, typeof(MeshRenderer)).transform;
		s.AC_scale = B.Curve();
	}
}
