/*
 * Covers the settings screen's bottom buttons, music slider and avatar icon, plus the chart,
 * registration form, reset and start screens, each opened fresh by Open. An object that draws
 * several controls is pressed by index, in the order of its lines in the last frame.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : ScreenTest {
	[Fact]
	public void SharingOpensTheNetworksPageWhenEnabledElseShowsTheError() {
		Open("settings");
		// FB is unset after Open, so sharing is off and the first button shows the error instead
		// of opening a page.
		Tap("BOTTOM_BUTTONS", 0);
		Assert.Equal("Devi abilitare la condivisione Facebook nelle impostazioni.", Message());
		PlayerPrefs.SetInt("FB", 1);
		PlayerPrefs.SetInt("TW", 1);
		Assert.Contains("OpenURL: https://www.facebook.com/sharer/sharer.php?quote=Sfidami%20a%20una%20gara%21", Printed(() => Tap("BOTTOM_BUTTONS", 0)));
		EngineHost.Frame();
		Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=Sfidami%20a%20una%20gara%21", Printed(() => Tap("BOTTOM_BUTTONS", 1)));
	}

	[Fact]
	public void InformationAndSettingsButtonsLoadTheirLevels() {
		Open("settings");
		Tap("BOTTOM_BUTTONS", 2);
		Assert.Equal("MenuInformazioniSceneiPad", Application.loadedLevelName);
		Open("settings");
		Tap("BOTTOM_BUTTONS", 3);
		Assert.Equal("MenuProfiloiPad", PlayerPrefs.GetString("from"));
		Assert.Equal("MenuSettingsComandiSceneiPad", Application.loadedLevelName);
		Open("settings");
		// With the commands settings level already current, the button leaves "from" unset.
		Application.loadedLevelName = "MenuSettingsComandiSceneiPad";
		Tap("BOTTOM_BUTTONS", 3);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("from"));
	}

	[Fact]
	public void SliderStoresTheMusicVolumeAndSetsTheMenuMusic() {
		Open("settings");
		// "MUSIC Slider" picks the slider among MUSIC's lines, because Drawn matches the name
		// followed by a space.
		Assert.Contains("\"100\"", Drawn("MUSIC Slider"));
		// Tap presses the middle of the slider, so value = left + 0.5 × (right − left). That is
		// stored as music 0.5 and set as the menu music's volume.
		Tap("MUSIC", 1);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("music"));
		Assert.Equal(0.5f, GameObject.Find("MENU_MANAGER").audio.volume);
		EngineHost.Frame();
		Assert.Contains("(312, 150, 200, 20)", Drawn("MUSIC"));
	}

	[Fact]
	public void AvatarIconTakesItsHeightFromTheTexture() {
		Open("settings");
		Assert.Contains("(100, 90, 128, 96)", Drawn("AVATAR"));
		// autoProportion is turned off to check that the icon still draws when its height is not
		// taken from the texture.
		GameObject.Find("AVATAR").GetComponent<AvatarIcon>().autoProportion = false;
		EngineHost.Frame();
		Assert.NotNull(Drawn("AVATAR"));
	}

	[Fact]
	public void ChartScrollsToTheTypedFriend() {
		Open("chart", "marco", "password1");
		Assert.Contains("\"giulia 150\"", Drawn("CHART"));
		// Typing "LU" moves the chart to luca, whose line becomes the first that CHART draws.
		Type("SEARCH", "LU");
		EngineHost.Frame();
		Assert.Contains("\"luca 95\"", Drawn("CHART"));
	}

	[Fact]
	public void ChartWithABadLoginShowsTheError() {
		Open("chart", "marco", "wrongpass");
		Assert.Equal("Classifica non disponibile.", Message());
		Assert.Null(Drawn("CHART"));
	}

	[Fact]
	public void RegistrationFormTurnsThePortraitWayAndItsButtonLoadsLevelOne() {
		Open("form");
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		Type("REGISTRATION_FORM", "Anna");
		EngineHost.Frame();
		// The field starts as "nome" and the typed text is appended to it.
		Assert.Contains("\"nomeAnna\"", Drawn("REGISTRATION_FORM"));
		// Index 5 is the form's sixth control, its button.
		Tap("REGISTRATION_FORM", 5);
		// The stub's LoadLevel(int) records the index as the name "1".
		Assert.Equal("1", Application.loadedLevelName);
	}

	[Fact]
	public void ResetClearsTheSettingsAndStoresTheServer() {
		Open("reset", "marco", "password1");
		Assert.Equal(string.Empty, PlayerPrefs.GetString("username"));
		Assert.Equal("http://www.racechallenge.example", PlayerPrefs.GetString("server"));
	}

	[Fact]
	public void StartStoresTheServerAndStartsTheAdTrackers() {
		// Tracker start-up is checked through the console output captured while the screen opens.
		string printed = Printed(() => Open("start", "marco", "password1"));
		Assert.Equal("marco", PlayerPrefs.GetString("username"));
		Assert.Equal("http://www.racechallenge.example", PlayerPrefs.GetString("server"));
		Assert.Contains("UNITY Zanox itialized", printed);
	}
}
