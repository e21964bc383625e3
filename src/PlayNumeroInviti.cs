/*
 * Draws a label at pos showing counter followed by a fixed caption, at the given GUI depth and
 * inside the same status-bar offset group as the menu buttons.
 */
using UnityEngine;


[ExecuteInEditMode]
public class PlayNumeroInviti : MonoBehaviour
{
	public GUIStyle style;
	public Rect pos;
	public int counter;
	public bool countRandomWaiting;
	
	public int depth;
	
	public bool StatusBarShift;
	public bool ShiftToTop;
	
	void OnGUI()
	{
		GUI.BeginGroup(Screen.width == 1280 && Screen.height == 800 && StatusBarShift ? new Rect(0,(ShiftToTop ? 12 : 24), Screen.width, Screen.height ) : new Rect(0,0,Screen.width, Screen.height));
		
		GUI.depth = depth;
		GUI.Label(pos, counter + " IN ATTESA", style);
		
		GUI.EndGroup();
	}
}
