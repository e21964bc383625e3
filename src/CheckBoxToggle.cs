/*
 * Draws a toggle with no text each OnGUI call and keeps its state in the public field status.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CheckBoxToggle : MonoBehaviour {

	public GUIStyle style;
	public Rect position;
	public int depth;
	public bool status;

	void OnGUI() {
		GUI.depth = depth;
		status = GUI.Toggle(position, status, string.Empty, style);
	}
}
