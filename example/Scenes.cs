// The screens' objects, components and field values, as the engine's scenes would hold them;
// the art is blank named textures. Every script that talks to the server has debug = true.
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Build accepts exactly these names and Program prints this list in its usage line, so a new
	/// screen needs both an entry here and a case in Build.
	/// </summary>
	public static readonly string[] Names = { "login", "register", "match", "newchallenge", "settings", "chart", "form", "reset", "start" };

	/// <summary>
	/// Any other name, the empty one included, returns false without creating objects, and Program
	/// then prints the usage and exits with 2. The reset and start screens add one object each and
	/// set neither loadedLevelName nor any field.
	/// </summary>
	public static bool Build(string screen) {
		switch (screen) {
			case "login": Login(); return true;
			case "register": Register(); return true;
			case "match": Match(); return true;
			case "newchallenge": NewChallenge(); return true;
			case "settings": Settings(); return true;
			case "chart": Chart(); return true;
			case "form": Form(); return true;
			case "reset": Add<ResetAllUserInformations>("RESET"); return true;
			case "start": Add<ServerInitializations>("START"); return true;
		}
		return false;
	}

	static void Login() {
		Application.loadedLevelName = "MenuLoginiPad";
		Messages();
		InputTextField username = Field("USERNAME", 312, 100);
		InputTextField password = Field("PASSWORD", 312, 170);
		AccediButton accedi = Add<AccediButton>("ACCEDI");
		accedi.style = Style("bt_accedi", 400, 60);
		accedi.position = new Rect(312, 240, 400, 60);
		accedi.usernameGO = username.gameObject;
		accedi.passwordGO = password.gameObject;
		accedi.gotoSection = "MenuHome";
		accedi.errorText = "Inserisci username e password.";
		accedi.debug = true;
		CheckBoxToggle remember = Check("AUTOLOGIN", 312, 500);
		AccediButton menu = Add<AccediButton>("MENU");
		menu.style = Style("bt_menu", 400, 60);
		menu.position = new Rect(312, 560, 400, 60);
		menu.gotoSection = "MenuRegisterContestScene";
		menu.checkBoxToCheckToWriteKey = remember;
		menu.keyToSetOnClick = "autologin";
		menu.valueToSetOnClick = "1";
		menu.debug = true;
	}

	static void Register() {
		Application.loadedLevelName = "MenuRegisteriPad";
		Messages();
		RegistratiButton registrati = Add<RegistratiButton>("REGISTRATI");
		registrati.nomeGO = Field("NOME", 100, 60).gameObject;
		registrati.cognomeGO = Field("COGNOME", 100, 130).gameObject;
		registrati.emailGO = Field("EMAIL", 100, 200).gameObject;
		registrati.usernameGO = Field("USERNAME", 524, 60).gameObject;
		registrati.passwordGO = Field("PASSWORD", 524, 130).gameObject;
		registrati.checkPrivacy = Check("PRIVACY", 100, 520).gameObject;
		registrati.checkCommercial = Check("COMMERCIAL", 100, 580).gameObject;
		registrati.style = Style("bt_registrati", 400, 60);
		registrati.position = new Rect(312, 660, 400, 60);
		registrati.gotoSection = "MenuHome";
		registrati.debug = true;
	}

	static void Match() {
		Application.loadedLevelName = "MenuFinePartitaiPad";
		Messages();
		Add<AvatarsManager>("AVATARS_MANAGER");
		Add<AudioSource>("MENU_MANAGER");
		FinePartita partita = Add<FinePartita>("FINE_PARTITA");
		partita.debug = true;
		partita.pallinoTextureYellow = Art("pallino_giallo", 40, 40);
		partita.pallinoTextureGreen = Art("pallino_verde", 40, 40);
		partita.pallinoTextureRed = Art("pallino_rosso", 40, 40);
		// The arrays are sized for the loop below, where index i puts a dot at x = 100 + 50i for
		// player 1 and 724 + 50i for player 2 (100, 150, 200 and 724, 774, 824). Each dot gets a
		// record label 50 lower per row, starting at y = 340.
		partita.palliniP1 = new TextureCroppable[3];
		partita.palliniP2 = new TextureCroppable[3];
		partita.recordsP1 = new GeneralLabel[3];
		partita.recordsP2 = new GeneralLabel[3];
		for (int i = 0; i < 3; i++) {
			partita.palliniP1[i] = Add<TextureCroppable>("PALLINO_P1_" + i);
			partita.palliniP1[i].position = new Rect(100 + i * 50, 280, 40, 40);
			partita.palliniP2[i] = Add<TextureCroppable>("PALLINO_P2_" + i);
			partita.palliniP2[i].position = new Rect(724 + i * 50, 280, 40, 40);
			partita.recordsP1[i] = Label("RECORD_P1_" + i, 100, 340 + i * 50, string.Empty);
			partita.recordsP2[i] = Label("RECORD_P2_" + i, 724, 340 + i * 50, string.Empty);
		}
		partita.usernameP1 = Label("USERNAME_P1", 100, 40, string.Empty);
		partita.usernameP2 = Label("USERNAME_P2", 724, 40, string.Empty);
		partita.pointsP1 = Label("POINTS_P1", 100, 230, string.Empty);
		partita.pointsP2 = Label("POINTS_P2", 724, 230, string.Empty);
		// Avatar is given height 128 here, so both avatar textures are 128 by 128.
		partita.avatarP1 = Avatar("AVATAR_P1", 100, 128);
		partita.avatarP2 = Avatar("AVATAR_P2", 724, 128);
		// MIDDLE_GAME becomes the parent of ABBANDONA, PLAY and WAITING, and FINISHED_GAME of the
		// two messages and RIVINCITA. FINISHED_GAME starts inactive, so EngineHost.Frame neither
		// awakes nor draws anything under it until it is activated.
		GameObject middle = Object("MIDDLE_GAME", null);
		GameObject finished = Object("FINISHED_GAME", null);
		finished.SetActive(false);
		partita.middleGameContainer = middle;
		partita.finishedGameContainer = finished;
		partita.winMessage = Label("WIN_MESSAGE", 387, 560, "Hai vinto!").gameObject;
		partita.lostMessage = Label("LOST_MESSAGE", 387, 560, "Hai perso!").gameObject;
		// The chained assignment gives both message labels finished.transform as parent. They are
		// also deactivated one by one, so activating FINISHED_GAME alone still shows neither of
		// them.
		partita.winMessage.transform.parent = partita.lostMessage.transform.parent = finished.transform;
		partita.winMessage.SetActive(false);
		partita.lostMessage.SetActive(false);
		partita.abbandonaButton = Add<AbbandonaButton>("ABBANDONA", middle);
		partita.abbandonaButton.style = Style("bt_abbandona", 250, 60);
		partita.abbandonaButton.position = new Rect(212, 660, 250, 60);
		// AbbandonaButton appends the device read from PlayerPrefs, "iPad" by default, so
		// "MenuHome" loads "MenuHomeiPad", matching the suffix of the level names set in these
		// builders.
		partita.abbandonaButton.gotoSection = "MenuHome";
		partita.abbandonaButton.debug = true;
		partita.playButton = Add<PlayMatchButton>("PLAY", middle);
		partita.playButton.style = Style("bt_gioca", 250, 60);
		partita.playButton.position = new Rect(562, 660, 250, 60);
		partita.playButton.gotoSection = "GameScene";
		// WAITING takes exactly PLAY's rect and starts inactive, so at first only PLAY is drawn in
		// that spot.
		partita.waitingTexture = Add<TextureCroppable>("WAITING", middle);
		partita.waitingTexture.position = new Rect(562, 660, 250, 60);
		partita.waitingTexture.texture = Art("in_attesa", 250, 60);
		partita.waitingTexture.gameObject.SetActive(false);
		partita.rivincitaButton = Add<GotoSectionButton>("RIVINCITA", finished);
		partita.rivincitaButton.style = Style("bt_rivincita", 250, 60);
		partita.rivincitaButton.position = new Rect(387, 660, 250, 60);
		partita.rivincitaButton.gotoSection = "MenuNewChallenge";
	}

	static void NewChallenge() {
		Application.loadedLevelName = "MenuNewChallengeiPad";
		Messages();
		// The friends list sits under FRIENDS_PANEL, which starts inactive, so the list is neither
		// awoken nor drawn until the panel is activated.
		GameObject panel = Object("FRIENDS_PANEL", null);
		panel.SetActive(false);
		PlayListFriends list = Add<PlayListFriends>("FRIENDS_LIST", panel);
		list.position = new Rect(524, 100, 400, 40);
		PlayNewChallengeFindButton find = Add<PlayNewChallengeFindButton>("FIND");
		PlayNewChallengeRandomButton random = Add<PlayNewChallengeRandomButton>("RANDOM");
		string[] names = { "CHOOSER_LORLELIX", "CHOOSER_FACEBOOK", "CHOOSER_TWITTER", "CHOOSER_CONTACTS" };
		PlayNewChallengeChooserButton[] choosers = new PlayNewChallengeChooserButton[4];
		// This pass gives all four choosers the shared defaults. The first three sit 70 apart at y
		// = 100, 170 and 240, and the fourth at y = 500. Each style texture is named from the
		// object name in lower case, as in "bt_chooser_lorlelix".
		for (int i = 0; i < 4; i++) {
			choosers[i] = Add<PlayNewChallengeChooserButton>(names[i]);
			choosers[i].style = Style("bt_" + names[i].ToLower(), 300, 60);
			choosers[i].position = new Rect(100, i < 3 ? 100 + i * 70 : 500, 300, 60);
			choosers[i].findButton = find;
			choosers[i].randomButton = random;
			choosers[i].sceneToLoad = string.Empty;
			choosers[i].toggleToDeactivate = new PlayNewChallengeChooserButton[0];
		}
		// Only the first three choosers get the friends list and a filter. Casting i picks the
		// FriendsFilterMode members in declaration order (0, 1, 2), so reordering that enum
		// changes which chooser filters what.
		for (int i = 0; i < 3; i++) {
			choosers[i].friendsManager = list;
			choosers[i].filter = (PlayListFriends.FriendsFilterMode)i;
			// FindAll runs at once inside this iteration, so the lambda reads i while it still
			// holds this chooser's index. Each of the three gets the other three choosers,
			// CHOOSER_CONTACTS included.
			choosers[i].toggleToDeactivate = System.Array.FindAll(choosers, chooser => chooser != choosers[i]);
		}
		// CHOOSER_CONTACTS keeps an empty toggleToDeactivate and no friends list, and it is the
		// only chooser with a scene to load.
		choosers[3].sceneToLoad = "MenuInvitaAmici";
		find.style = Style("bt_cerca", 300, 60);
		find.position = new Rect(100, 570, 300, 60);
		find.box = Label("FIND_BOX", 524, 570, "Cerca un avversario").gameObject;
		find.box.SetActive(false);
		find.buttons = choosers;
		find.randomButton = random;
		random.style = Style("bt_casuale", 300, 60);
		random.position = new Rect(100, 640, 300, 60);
		PlayRandomUserFind randomUser = Add<PlayRandomUserFind>("RANDOM_BOX");
		randomUser.position = new Rect(524, 640, 400, 60);
		randomUser.debug = true;
		// The random button's box is the PlayRandomUserFind object itself, inactive like FIND_BOX.
		// Its label stays empty until refresh is called and a reply arrives.
		random.box = randomUser.gameObject;
		random.box.SetActive(false);
		random.buttons = choosers;
		random.findButton = find;
		PlayNumeroInviti inviti = Add<PlayNumeroInviti>("INVITI");
		inviti.pos = new Rect(524, 40, 300, 40);
		inviti.counter = 2;
	}

	static void Settings() {
		Application.loadedLevelName = "MenuProfiloiPad";
		Messages();
		Add<AudioSource>("MENU_MANAGER");
		Add<SocialManager>("SOCIAL_MANAGER").message = "Sfidami a una gara!";
		AudioSlider music = Add<AudioSlider>("MUSIC");
		music.valueName = "music";
		music.dims = new Rect(312, 100, 400, 40);
		music.textureDims = new Rect(312, 150, 400, 20);
		music.texture = Art("barra_volume", 400, 20);
		music.skin = new GUISkin();
		// Height 96 makes this texture 128 by 96 while the rect stays 128 wide. Because position
		// is a public Rect field, the next line can change its height in place; on a property of
		// this struct type that line would not compile.
		AvatarIcon avatar = Avatar("AVATAR", 100, 96);
		avatar.position.height = 0;
		BottomButtonsIPad bottom = Add<BottomButtonsIPad>("BOTTOM_BUTTONS");
		bottom.skin = Style("bt_bottom", 120, 60);
		// Only btFB gets a full rect. btTW, btIn and btSe set x alone and leave y, width and
		// height at zero.
		bottom.btFB = new Rect(212, 680, 120, 60);
		bottom.btTW = new Rect(362, 0, 0, 0);
		bottom.btIn = new Rect(512, 0, 0, 0);
		bottom.btSe = new Rect(662, 0, 0, 0);
	}

	static void Chart() {
		Application.loadedLevelName = "MenuClassificaiPad";
		Messages();
		ChartFriendsList chart = Add<ChartFriendsList>("CHART");
		// A height of 120 with the default rowHeight of 40 shows three rows at a time.
		chart.position = new Rect(212, 150, 600, 120);
		// EngineHost.Frame calls Awake, which starts the chart request, only after Build has
		// returned. This debug flag is therefore already set when the request URL is built.
		chart.debug = true;
		ClassificaSearchFriend search = Add<ClassificaSearchFriend>("SEARCH");
		search.position = new Rect(212, 80, 600, 50);
		search.friendsList = chart;
	}

	/// <summary>
	/// The form screen gets no MESSAGE_MANAGER. Its six rects are 400 by 50, stacked 70 apart from
	/// y = 100 to y = 450.
	/// </summary>
	static void Form() {
		Application.loadedLevelName = "RegistrationForm";
		RegistrationForm form = Add<RegistrationForm>("REGISTRATION_FORM");
		form.rectNome = new Rect(312, 100, 400, 50);
		form.rectCognome = new Rect(312, 170, 400, 50);
		form.rectUsername = new Rect(312, 240, 400, 50);
		form.rectEmail = new Rect(312, 310, 400, 50);
		form.rectPassword = new Rect(312, 380, 400, 50);
		form.rectShowPassword = new Rect(312, 450, 400, 50);
	}

	static void Messages() {
		// Scripts look this object up with GameObject.Find under the exact name "MESSAGE_MANAGER"
		// and show errors only when both it and its MessageManager are found. Renaming it silently
		// stops their error messages.
		MessageManager messages = Add<MessageManager>("MESSAGE_MANAGER");
		messages.normalStyle = Style("box_messaggio", 600, 150);
		messages.errorStyle = Style("box_errore", 600, 150);
		messages.cup = Art("coppa", 128, 128);
		messages.cupPosition = new Rect(0, 0, 128, 128);
		messages.boxwidth = 600;
		// GUI.depth draws lower values on top, so -10 keeps messages above the controls, which all
		// keep depth 0.
		messages.depth = -10;
	}

	/// <summary>
	/// Each call builds a new GUIStyle and texture through Style, so fields never share style
	/// objects and changing one leaves the others as they are.
	/// </summary>
	static InputTextField Field(string name, float x, float y) {
		InputTextField field = Add<InputTextField>(name);
		field.style = Style("campo", 400, 50);
		field.position = new Rect(x, y, 400, 50);
		return field;
	}

	static CheckBoxToggle Check(string name, float x, float y) {
		CheckBoxToggle check = Add<CheckBoxToggle>(name);
		check.style = Style("checkbox", 40, 40);
		check.position = new Rect(x, y, 40, 40);
		return check;
	}

	static GeneralLabel Label(string name, float x, float y, string text) {
		GeneralLabel label = Add<GeneralLabel>(name);
		label.position = new Rect(x, y, 250, 40);
		label.text = text;
		return label;
	}

	/// <summary>
	/// The height argument sets only the texture's height. The rect is always 128 by 128 at y = 90,
	/// with x taken from the caller.
	/// </summary>
	static AvatarIcon Avatar(string name, float x, int height) {
		AvatarIcon avatar = Add<AvatarIcon>(name);
		avatar.texture = Art("a0", 128, height);
		avatar.position = new Rect(x, 90, 128, 128);
		avatar.autoProportion = true;
		return avatar;
	}

	/// <summary>
	/// A null parent leaves the new object at the root of the hierarchy.
	/// </summary>
	static GameObject Object(string name, GameObject parent) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return go;
	}

	/// <summary>
	/// Each call creates its own GameObject, so every component here lives on a separate object
	/// named after it, and that name is what GameObject.Find matches.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component, new() {
		return Object(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Textures are blank and differ only in name and size.
	/// </summary>
	static Texture2D Art(string name, int width, int height) {
		return new Texture2D(width, height) { name = name };
	}

	static GUIStyle Style(string background, int width, int height) {
		GUIStyle style = new GUIStyle();
		style.normal.background = Art(background, width, height);
		return style;
	}
}
