/*
 * Draws an editable text field whose current text is kept in inputText between OnGUI calls.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InputTextField : MonoBehaviour {

	public GUIStyle style;
	public Rect position;
	public int depth;
	public string inputText = string.Empty;

	void OnGUI() {
		GUI.depth = depth;
		inputText = GUI.TextField(position, inputText, style);
	}
}
