/*
 * Draws a texture inside the full-screen GUI group. With autoProportion on and forceScale off, the
 * rect height follows the texture's aspect ratio: a 64x32 texture with width 100 gives height 50.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AvatarIcon : MonoBehaviour {
	
	#region public vars
	public Rect position;
	public int depth;
	public bool autoProportion;
	public Texture2D texture;
	private string device = "iPad";
	public int defaultSize = 64;
	public bool StatusBarShift;
	public bool ShiftToTop;
	public bool forceScale;
	#endregion
	
	void OnGUI() {
	
		device = PlayerPrefs.GetString("device", "iPad");
		
		Rect localRect;
	
		if(Screen.width == 1280 && Screen.height == 800 && StatusBarShift) {
			localRect = new Rect(0,(ShiftToTop) ? 12 : 24,Screen.width,Screen.height);		
		}
		else {
			localRect = new Rect(0,0,Screen.width,Screen.height);	
		}
		
		GUI.BeginGroup(localRect);
		
		if(texture!=null) {
			if(autoProportion && !forceScale) {
				position.height = position.width/(texture.width*1f/texture.height);
			}
			
			GUI.depth = depth;
			GUI.DrawTexture(position, texture, ScaleMode.StretchToFill);
		}
		
		GUI.EndGroup();
	}
	
}
