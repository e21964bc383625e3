/*
 * Forces portrait orientation on Awake and each frame draws five text fields, writing edits back
 * to the private strings. The button loads the scene at build index 1 without using the typed
 * values.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RegistrationForm : MonoBehaviour
{
	public Rect rectNome;
	public Rect rectCognome;
	public Rect rectUsername;
	public Rect rectEmail;
	public Rect rectPassword;
	public Rect rectShowPassword;
	private string nome = "nome";
	private string cognome = "rectCognome";
	private string username = "rectUsername";
	private string email = "rectEmail";
	private string password = "rectPassword";
	
	void Awake()
	{
		Screen.orientation = ScreenOrientation.Portrait;
	}
	
	void OnGUI()

	{
		nome = GUI.TextField(rectNome, nome);
		cognome = GUI.TextField(rectCognome, cognome);
		username = GUI.TextField(rectUsername, username);
		email = GUI.TextField(rectEmail, email);
		password = GUI.TextField(rectPassword, password);
		
		if (GUI.Button(rectShowPassword, "mostrapassword"))
		{
			Application.LoadLevel(1);
		}
	}
}
