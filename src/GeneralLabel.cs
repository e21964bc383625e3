/*
 * Draws text at position with style on every OnGUI call, at its depth.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GeneralLabel : MonoBehaviour {

	public GUIStyle style;
	public Rect position;
	public int depth;
	public string text = string.Empty;

	void OnGUI() {
		GUI.depth = depth;
		GUI.Label(position, text, style);
	}
}
