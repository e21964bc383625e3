/*
 * Draws texture stretched over position when it is set, and nothing while it is null.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextureCroppable : MonoBehaviour {

	public Rect position;
	public int depth;
	public Texture2D texture;

	void OnGUI() {
		if(texture!=null) {
			GUI.depth = depth;
			GUI.DrawTexture(position, texture);
		}
	}
}
