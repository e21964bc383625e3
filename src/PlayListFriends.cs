/*
 * Only draws the current filter mode's name as a label. Scenes casts chooser indices 0 to 2 to
 * this enum, so its member order matters.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlayListFriends : MonoBehaviour {

	public enum FriendsFilterMode {
		lorlelix,
		facebook,
		twitter
	}

	public GUIStyle style;
	public Rect position;
	public int depth;
	public FriendsFilterMode filterMode;
	public PlayNewChallengeChooserButton button;

	void OnGUI() {
		GUI.depth = depth;
		GUI.Label(position, filterMode.ToString(), style);
	}
}
