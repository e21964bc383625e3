/*
 * Opens a share page in the browser with message, URL-escaped, as its text; nothing else is sent.
 */
using UnityEngine;

public class SocialManager : MonoBehaviour {

	public string message = string.Empty;

	public void PostFacebook() {
		Application.OpenURL("https://www.facebook.com/sharer/sharer.php?quote="+WWW.EscapeURL(message));
	}

	public void PostTwitter() {
		Application.OpenURL("https://twitter.com/intent/tweet?text="+WWW.EscapeURL(message));
	}
}
