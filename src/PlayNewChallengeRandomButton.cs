/*
 * Toggle that opens the random-opponent box. The press that turns it on clears the chooser and
 * find toggles, then shows the box.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlayNewChallengeRandomButton : MonoBehaviour
{
	public GUIStyle style;
	public Rect position;
	public bool toggle;
	public GameObject box;

	//i pulsanti che attivano i vari tipi di ricerca, in questo caso non ci sono
	public PlayNewChallengeChooserButton[] buttons;
	public PlayNewChallengeFindButton findButton;

	public bool StatusBarShift;
	public bool ShiftToTop;
	
	void OnGUI()
	{
		GUI.BeginGroup(Screen.width == 1280 && Screen.height == 800 && StatusBarShift ? new Rect(0,(ShiftToTop ? 12 : 24), Screen.width, Screen.height ) : new Rect(0,0,Screen.width, Screen.height));
		bool wasOn = toggle;
		 if ((toggle = GUI.Toggle(position, toggle, string.Empty, style)) && !wasOn)
		{
			if (audio)
				audio.Play();
			
			foreach (PlayNewChallengeChooserButton button in buttons)
			{
				button.toggle = false;	
			}
			
			findButton.toggle = false;
			
			// The box is activated and its search refreshed only when it was hidden, so an already
			// open box is not refreshed again.
			if (box != null && box.active == false)
			{
				box.SetActive(true);
				box.GetComponent<PlayRandomUserFind>().refresh();
			}
		 }
		GUI.EndGroup();
	}
}
