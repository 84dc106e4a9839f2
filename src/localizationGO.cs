/*
 * Pairs a text asset with a font, both assigned in the inspector.
 */
using UnityEngine;

public class localizationGO : MonoBehaviour {

	public TextAsset text;
	public Font font;
	
}
