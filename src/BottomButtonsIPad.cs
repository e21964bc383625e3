/*
 * Draws a bottom bar of four buttons that share one row and one size, all taken from btFB. Two
 * buttons post to Facebook or Twitter through SocialManager when the "FB" or "TW" pref is 1;
 * otherwise they show an error. The other two open the information scene or the settings scene.
 * The settings button first stores the current scene under "from".
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class BottomButtonsIPad : MonoBehaviour {

	#region public vars
	public Rect btFB;
	public Rect btTW;
	public Rect btIn;
	public Rect btSe;
	public GUISkin style;
	public GUIStyle skin;
	public int depth = -100;
	/// <summary>
	/// Always true and ShiftToTop is always false, so on a 1280x800 screen the group moves down by
	/// 24 px.
	/// </summary>
	private bool StatusBarShift = true;
	#endregion
	
	#region private vars
	private string device;
	private bool ShiftToTop;
	#endregion
	
	void Awake() {
		// Copies btFB's y, height and width to the other three buttons so only their x positions
		// differ.
		btSe.y = btIn.y = btTW.y = btFB.y;
		btSe.height = btIn.height = btTW.height = btFB.height;
		btSe.width = btIn.width = btTW.width = btFB.width;
	}
	
	void OnGUI() {
		
		// Repeated in the editor so changes to btFB show up without entering play mode.
		if(Application.isEditor) {
			btSe.y = btIn.y = btTW.y = btFB.y;
			btSe.height = btIn.height = btTW.height = btFB.height;
			btSe.width = btIn.width = btTW.width = btFB.width;
		}
		
		device = PlayerPrefs.GetString("device", "iPad");
		
		GUI.depth = depth;
		GUI.skin = style;
		
		Rect localRect;
	
		if(Screen.width == 1280 && Screen.height == 800 && StatusBarShift) {
			localRect = new Rect(0,(ShiftToTop) ? 12 : 24,Screen.width,Screen.height);		
		}
		else {
			localRect = new Rect(0,0,Screen.width,Screen.height);	
		}
		
		GUI.BeginGroup(localRect);
		
		// Because of the else-if chain, a click on one button skips drawing the later buttons for
		// that event.
		if(GUI.Button(btFB, "", skin)) {
			if(audio) {
				audio.Play();
			}
			int FB = PlayerPrefs.GetInt("FB", 0);
			
			if(FB == 1) {
				
				if(GameObject.Find("SOCIAL_MANAGER")!=null && GameObject.Find("SOCIAL_MANAGER").GetComponent<SocialManager>()!=null) {
					GameObject.Find("SOCIAL_MANAGER").GetComponent<SocialManager>().PostFacebook();
				}
				
			} else {
				if(GameObject.Find("MESSAGE_MANAGER")!=null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null) {
					GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError("Devi abilitare la condivisione Facebook nelle impostazioni.");
				}
			}
		}
		//--------------
		else if(GUI.Button(btTW, "", skin)) {
			if(audio) {
				audio.Play();
			}
			int TW = PlayerPrefs.GetInt("TW", 0);
			
			if(TW == 1) {
				
				if(GameObject.Find("SOCIAL_MANAGER")!=null && GameObject.Find("SOCIAL_MANAGER").GetComponent<SocialManager>()!=null) {
					GameObject.Find("SOCIAL_MANAGER").GetComponent<SocialManager>().PostTwitter();
				}
				
			} else {
				if(GameObject.Find("MESSAGE_MANAGER")!=null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null) {
					GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError("Devi abilitare la condivisione Twitter nelle impostazioni.");
				}
			}
		} 
		//--------------
		else if(GUI.Button(btIn, "", skin)) {
			if(audio) {
				audio.Play();
			}
			// "from" is written by the settings button and by AccediButton. When it is missing,
			// the default is the home scene for the current device.
			Application.LoadLevel(PlayerPrefs.GetString("from", "MenuHome"+device));
			PlayerPrefs.Save();
			
			// A coroutine runs its body right away inside StartCoroutine, so this scene load is
			// requested immediately and does not wait for the sound.
			StartCoroutine(WaitForSoundMenuInformazioniScene());
		}
		//--------------
		else if(GUI.Button(btSe, "", skin)) {
			// Already in a settings scene, so there is nothing to do. The group and skin are
			// closed before returning so BeginGroup stays balanced.
			if(Application.loadedLevelName.ToLower().Contains("settings")) {
				GUI.EndGroup();
				GUI.skin = null;
				return;
			}
			if(audio) {
				audio.Play();
			}
			PlayerPrefs.SetString("from", Application.loadedLevelName);
			PlayerPrefs.Save();
			StartCoroutine(WaitForSoundMenuSettingsComandiScene());
		}
		
		GUI.EndGroup();
		GUI.skin = null;
	}
	
	IEnumerator WaitForSoundMenuInformazioniScene() {
		Application.LoadLevel("MenuInformazioniScene"+device);
		yield break;
	}
	
	IEnumerator WaitForSoundMenuSettingsComandiScene() {
		Application.LoadLevel("MenuSettingsComandiScene"+device);
		yield break;
	}
}
