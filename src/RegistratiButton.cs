/*
 * Registration submit button. A tap validates the form fields read from InputTextField and
 * CheckBoxToggle components, then either shows the first problem through the message manager or
 * starts the Register coroutine. Register saves the credentials in PlayerPrefs and sends them as
 * an escaped query string to the server. On a transport or server-coded error it shows a message
 * and deletes the saved keys again. On success it loads gotoSection with the device suffix.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class RegistratiButton : MonoBehaviour {

    public GUIStyle style;
    public Rect position;
    public int depth;
    public GameObject usernameGO;
    public GameObject passwordGO;
    public GameObject emailGO;
    public GameObject nomeGO;
    public GameObject cognomeGO;
    public GameObject checkPrivacy;
    public GameObject checkCommercial;
    public bool StatusBarShift;
    public bool ShiftToTop;
    public bool debug;
    private string device = "ipad";
    public string nomeError = "Il campo nome è obbligatorio";
    public string cognomeError = "Il campo cognome è obbligatorio";
    public string emailError = "Il campo email è obbligatorio";
    public string emailNoAtError = "Il campo email non è valido";
    public string usernameError = "Il campo username è obbligatorio";
    public string passwordError = "Il campo password è obbligatorio";
    public string passwordLengthError = "Il campo password deve contenere almeno 8 caratteri";
    public string privacyError = "E' richiesto accettare l'informativa della privacy";
    public string gotoSection = string.Empty;
    private string server = "http://www.racechallenge.example";
    public readonly string debugserver = "localhost:8888";
    public readonly string path = "/lorlelix.php?o=";
    public readonly string method = "register&u=";
    private string url = string.Empty;

    void OnGUI() {
        // The device name is read every frame, so the scene loaded after registration uses the
        // stored device name, defaulting to "iPad".
        device = PlayerPrefs.GetString("device", "iPad");
        GUI.depth = depth;

        GUI.BeginGroup(Screen.width == 1280 && Screen.height == 800 && StatusBarShift ? new Rect(0, (ShiftToTop ? 12 : 24), Screen.width, Screen.height) : new Rect(0, 0, Screen.width, Screen.height));
        if (GUI.Button(position, string.Empty, style)) {
            if (audio != null) {
                audio.Play();
            }

            // Only these two references are checked. The other field objects must be assigned for
            // the reads below.
            if (usernameGO != null && passwordGO != null) {
                string username = usernameGO.GetComponent<InputTextField>().inputText;
                string password = passwordGO.GetComponent<InputTextField>().inputText;
                string nome = nomeGO.GetComponent<InputTextField>().inputText;
                string cognome = cognomeGO.GetComponent<InputTextField>().inputText;
                string email = emailGO.GetComponent<InputTextField>().inputText;
                bool privacy = checkPrivacy != null ? checkPrivacy.GetComponent<CheckBoxToggle>().status : false;

                string err = string.Empty;
                // Rules run in a fixed order and only the first failure is reported: name,
                // surname, empty email, email without "@", username, empty password, password
                // under 8 characters, privacy box. For example, the email "abc" gives
                // emailNoAtError even if the password is also short.
                if (nome == null || nome.Length == 0) {
                    err = nomeError;
                } else if (cognome == null || cognome.Length == 0) {
                    if (err.Length == 0) {
                        err = cognomeError;
                    }
                } else if (email == null || email.Length == 0) {
                    if (err.Length == 0) {
                        err = emailError;
                    }
                } else if (email.Length > 0 && email.Contains("@") == false) {
                    err = emailNoAtError;
                } else if (username == null || username.Length == 0) {
                    if (err.Length == 0) {
                        err = usernameError;
                    }
                } else if (password == null || password.Length == 0) {
                    if (err.Length == 0) {
                        err = passwordError;
                    }
                } else if (password != null && password.Length < 8) {
                    err = passwordLengthError;
                } else if (privacy == false) {
                    err = privacyError;
                }

                // EndGroup is called before the early return so the group stays balanced. If the
                // object exists without a MessageManager, the error is dropped and execution falls
                // through to the closing EndGroup. If the object is missing, only a warning is
                // logged.
                if (err.Length > 0) {
                    if (GameObject.Find("MESSAGE_MANAGER") != null) {
                        if (GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>() != null) {
                            GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError(err);
                            GUI.EndGroup();
                            return;
                        }
                    } else {
                        Debug.LogWarning("Messagen manager NOT FOUND");
                    }
                } else {
                    StartCoroutine(Register());
                }
            }
        }

        GUI.EndGroup();
    }

    IEnumerator Register() {
        string username = usernameGO.GetComponent<InputTextField>().inputText;
        string password = passwordGO.GetComponent<InputTextField>().inputText;
        string nome = nomeGO.GetComponent<InputTextField>().inputText;
        string cognome = cognomeGO.GetComponent<InputTextField>().inputText;
        string email = emailGO.GetComponent<InputTextField>().inputText;
        bool commercial = checkCommercial != null ? checkCommercial.GetComponent<CheckBoxToggle>().status : false;

        // The credentials are saved before the request goes out, and every failure path below
        // deletes the same three keys again.
        PlayerPrefs.SetString("username", username);
        PlayerPrefs.SetString("password", password);
        PlayerPrefs.SetString("email", email);
        PlayerPrefs.Save();

        // The stored server preference, or the debug host, is used only when server is empty.
        if (server == string.Empty) {
            server = PlayerPrefs.GetString("server", debugserver);
        }
        // Each value is escaped, with null becoming empty. The email is also lowercased and
        // trimmed first, so " Mixed " is sent as "mixed". The commercial flag is added only when
        // its box is checked.
        url = (debug ? debugserver : server) + path + method + EscapeParam(username);

        url += "&p=" + EscapeParam(password); 
        url += "&nome=" + EscapeParam(nome);
        url += "&cognome=" + EscapeParam(cognome);
        url += "&email=" + EscapeParam(email.ToLower().Trim());
        if (commercial) {
            url += "&commercial=1";
        }
		
		if (string.IsNullOrEmpty(url)) yield break;
		
		// The log shows the target and the username but none of the other parameters.
		Debug.Log("Sending Registration from " + (debug ? debugserver : server) + path + method + username);
		
		WWW www = new WWW(url);
		yield return www;
		// Transport errors go through ShowError, so connection-style texts such as timeouts appear
		// as the generic connection message.
		if (www.error != null) { 
			Debug.LogWarning((www.error != null ? www.error : "server error, please try again."));
			
			if (GameObject.Find("MESSAGE_MANAGER") != null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>() != null)
			{
                GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError(www.error);
			}

            PlayerPrefs.DeleteKey("username");
            PlayerPrefs.DeleteKey("password");
            PlayerPrefs.DeleteKey("email");
            PlayerPrefs.Save();
			
            yield break;
        }
		
		// Any "-" in the reply counts as a rejection. Codes are matched by substring in the order
		// -6, -7, then -1 to -5, so a reply of "-12" shows the invalid-email text. A reply with a
		// dash but no known code leaves errorMessage empty, and ShowError with empty text displays
		// nothing.
		if (www.text.Contains("-"))
		{
			string errorMessage = string.Empty;
			if (www.text.Contains("-6"))
			{
                errorMessage = "Nome utente non disponibile.";
			}
			else if (www.text.Contains("-7"))
			{
                errorMessage = "Indirizzo email non disponibile. Se hai smarrito la password utilizza il tasto 'password smarrita' nell'area di login.";
			}
            else if (www.text.Contains("-1"))
            {
                errorMessage = "Email non valida";
            }
            else if (www.text.Contains("-2"))
            {
                errorMessage = "Nome non valido";
            }
            else if (www.text.Contains("-3"))
            {
                errorMessage = "Username non valido";
            }
            else if (www.text.Contains("-4"))
            {
                errorMessage = "Cognome non valido";
            }
            else if (www.text.Contains("-5"))
            {
                errorMessage = "Password non valida";
            }
			
            if (GameObject.Find("MESSAGE_MANAGER") != null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>() != null) {
                GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError(errorMessage);
            }

            PlayerPrefs.DeleteKey("username");
            PlayerPrefs.DeleteKey("password");
            PlayerPrefs.DeleteKey("email");
            PlayerPrefs.Save();
			
			yield break;
		}
		
		// Only a reply without any dash reaches here. With no gotoSection, the player stays on
		// this screen.
		if (gotoSection != null && gotoSection != string.Empty)
		{
        Application.LoadLevel(gotoSection + device);
        }
		
		yield break;
	}

    private static string EscapeParam(string value) {
        return value == null ? string.Empty : WWW.EscapeURL(value);
    }
}
