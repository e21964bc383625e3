/*
 * Toggle button for choosing a kind of new challenge. The press that turns it on either opens the
 * friend list panel with this button's filter or loads a device-specific scene. Turning one on
 * switches off the other chooser buttons and the find and random buttons, so only one option stays
 * selected.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class PlayNewChallengeChooserButton : MonoBehaviour
{
	public enum friendKind
	{
		lorlelix,
		facebook,
		twitter
	}

	public GUIStyle style;
	public Rect position;
	public Rect progressPosition;
	public int depth;
	public Texture2D progressTexture;
	public PlayListFriends friendsManager;		//lista amici in cui effettuare le ricerche. Essendo le stesse non ha senso averla per ogni button
	public PlayListFriends.FriendsFilterMode filter;
	
	private string device;
	public string sceneToLoad;
	
	private float progress;
	public bool toggle;
	public PlayNewChallengeChooserButton[] toggleToDeactivate;
	
	//i pulsanti che comandano il pannello alla destra
	public PlayNewChallengeFindButton findButton;
	public PlayNewChallengeRandomButton randomButton;
	
	public bool StatusBarShift;
	public bool ShiftToTop;
	
	void OnGUI()
	{
		device = PlayerPrefs.GetString("device", "iPad");
		GUI.depth = depth;
		
		GUI.BeginGroup(Screen.width == 1280 && Screen.height == 800 && StatusBarShift ? new Rect(0,(ShiftToTop ? 12 : 24), Screen.width, Screen.height ) : new Rect(0,0,Screen.width, Screen.height));
		bool wasOn = toggle;
		// This acts only on the frame the toggle goes from off to on. When sceneToLoad is null,
		// the press just plays the sound.
		if ( (toggle = GUI.Toggle(position, toggle, string.Empty, style)) && !wasOn)
		{
			if ((sceneToLoad != null) && (progress == 0) )
			{
				if (audio)
					audio.Play();
				StartCoroutine(LoadLevel());
			}
			else
			{
				if (audio)
					audio.Play();
			}
		}
		
		// The progress texture is drawn only while progress is above zero.
		if (progress > 0)
			GUI.DrawTexture(progressPosition, progressTexture);
		
		GUI.EndGroup();
	}
	
	IEnumerator LoadLevel()
	{
		if (friendsManager != null)
		{//collego il manager delle liste amici e faccio vedere l'oggetto in scena (setActive(true))
			friendsManager.filterMode = this.filter;
			friendsManager.transform.parent.gameObject.SetActive(true);
			friendsManager.GetComponent<PlayListFriends> ().button = this;
			
			foreach (PlayNewChallengeChooserButton go in toggleToDeactivate)
			{
				go.toggle = false;
			}
			
			findButton.toggle = randomButton.toggle = false;
		}
		else if (!string.IsNullOrEmpty(sceneToLoad))
		{
			// Scene names carry the device suffix, so "Challenge" with the default "iPad" loads
			// "ChallengeiPad".
			Application.LoadLevel(sceneToLoad+device);
		}

		yield break;
	}
}
