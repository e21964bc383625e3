/*
 * Draws a button with no text that plays the object's audio if any. It stores a non-empty
 * friendName as the "friend" preference, then loads gotoSection plus the device suffix from
 * PlayerPrefs.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GotoSectionButton : MonoBehaviour {

	public GUIStyle style;
	public Rect position;
	public int depth;
	public string gotoSection = string.Empty;
	public string friendName;
	private string device = "iPad";

	void OnGUI() {
		device = PlayerPrefs.GetString("device", "iPad");
		GUI.depth = depth;
		if(GUI.Button(position, string.Empty, style)) {
			if(audio!=null) {
				audio.Play();
			}
			if(!string.IsNullOrEmpty(friendName)) {
				PlayerPrefs.SetString("friend", friendName);
				PlayerPrefs.Save();
			}
			Application.LoadLevel(gotoSection+device);
		}
	}
}
