/*
 * Draws a volume slider whose value is stored as 0–1 in PlayerPrefs under valueName but shown as
 * 0–100. A filled bar texture grows with the value. Each change is saved at once, and for "music"
 * it also sets the volume of MENU_MANAGER's audio source.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AudioSlider : MonoBehaviour {
	
	#region public vars
	public Rect dims;
	public Rect textureDims;
	public Texture2D texture;
	public string valueName;
	public GUISkin skin;
	public int depth;
	public bool StatusBarShift;
	public bool ShiftToTop;
	#endregion
	
	#region private vars
	/// <summary>
	/// -1 marks a value that has not been loaded yet. Awake replaces it with the stored value,
	/// defaulting to 100.
	/// </summary>
	private float hSliderValue = -1f;
	private float prevValue = -1f;
	#endregion
	
	void Awake() {
		hSliderValue = prevValue = PlayerPrefs.GetFloat(valueName, 1f)*100f;
		Debug.Log("Loaded "+hSliderValue+" for prop:"+valueName);
	
		if(PlayerPrefs.GetString("device").ToLower().Contains("s4")) {
			// This resizes the thumb on the assigned skin asset itself, so every other user of
			// that skin sees the change.
			skin.horizontalSliderThumb.fixedHeight = skin.horizontalSliderThumb.fixedWidth = 80f;
		} else {
			skin.horizontalSliderThumb.fixedHeight = skin.horizontalSliderThumb.fixedWidth = 40f;
		}
		
	}
	
	void OnGUI() {
		GUI.depth = depth;
		GUI.skin = skin;
		
		Rect localRect;
	
		if(Screen.width == 1280 && Screen.height == 800 && StatusBarShift) {
			localRect = new Rect(0,(ShiftToTop) ? 12 : 24,Screen.width,Screen.height);		
		}
		else {
			localRect = new Rect(0,0,Screen.width,Screen.height);	
		}
		
		GUI.BeginGroup(localRect);
		
		//Draw bar texture and slider
		GUI.DrawTexture(new Rect(textureDims.x, textureDims.y, textureDims.width*hSliderValue/100f, textureDims.height), texture);
		
		if(hSliderValue!=-1f && prevValue!=-1f) {
			hSliderValue = GUI.HorizontalSlider(dims, hSliderValue, 0f, 100f);
		}
		
		// This compares against the last saved value, so PlayerPrefs is written only on a real
		// change.
		if(hSliderValue != prevValue) {
			PlayerPrefs.SetFloat(valueName, hSliderValue/100f);
			PlayerPrefs.Save();
			prevValue = hSliderValue;
			
			if(valueName == "music" && GameObject.Find("MENU_MANAGER") && GameObject.Find("MENU_MANAGER").audio) {
				GameObject.Find("MENU_MANAGER").audio.volume = hSliderValue/100f;
			}
		}
		
		GUI.EndGroup();
		GUI.skin = null;
	}
	
}
