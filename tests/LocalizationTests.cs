using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalizationTests
{
	static TextAsset[] Languages()
	{
		return Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "lang"), "*.txt").OrderBy(f => f)
			.Select(f => new TextAsset(File.ReadAllText(f))).ToArray();
	}

	[Fact]
	public void A_label_is_built_from_language_lines_and_relabels_on_a_language_switch()
	{
		get_string label = null;
		Runtime.RegisterScene("labels", () =>
		{
			GameObject root = new GameObject("managers");
			GameState state = root.AddComponent<GameState>();
			state.LocalizationSource = root.AddComponent<localization>();
			state.LocalizationSource.all = Languages();
			GameObject text = new GameObject("label", typeof(RectTransform));
			text.AddComponent<Text>();
			label = text.AddComponent<get_string>();
			label.ID = new System.Collections.Generic.List<string> { "new_best", "s>", "$42", "n>", "no_such_id" };
		});
		Runtime.LoadScene("labels");
		Runtime.Step();
		Assert.Equal("NEW BEST! 42\n$no_such_id", label.GetComponent<Text>().text);

		GameState.Localization.selected_lang = 1;
		Runtime.Step();
		Assert.StartsWith("NEUER REKORD! 42", label.GetComponent<Text>().text);

		GameState.Localization.selected_lang = 6;
		Runtime.Step();
		Assert.Equal(1, GameState.Localization.selected_lang);
	}
}
