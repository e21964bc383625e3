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
	
	void Awake()
	{
		Screen.orientation = ScreenOrientation.Portrait;
	}
	
	void OnGUI()

	{
		GUI.TextField(rectNome, "nome");
		GUI.TextField(rectCognome, "rectCognome");
		GUI.TextField(rectUsername, "rectUsername");
		GUI.TextField(rectEmail, "rectEmail");
		GUI.TextField(rectPassword, "rectPassword");
		
		if (GUI.Button(rectShowPassword, "mostrapassword"))
		{
			Application.LoadLevel(1);
		}
	}
}
