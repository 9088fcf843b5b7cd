/*
 * Drives the game's navigation the way a player would: level buttons through the loading screen,
 * reload and return buttons, options, the welcome and unlock panel, the main menu's id card, and
 * the debug inventory grid. Each test builds its scene from helpers and delegates, loads it by
 * build index, then advances the host by frames or seconds and asserts on scene objects, managers,
 * prefs and the save folder. Several tests call StartPlayer and load again to check that what was
 * written to disk is read back. The three classes share nothing but the GameTest base and the
 * Scenes builders.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Jobs 1 to 6: start, change level, options, welcome and unlock, main menu, debug panel.
public class NavigationTests : GameTest
{
	/// <summary>
	/// Makes an object holding a Button next to T and returns the T, so a test can set the loader's
	/// fields while Press still finds the Button on the same object.
	/// </summary>
	private static T Button<T> (string name, GameObject parent = null) where T : Component
	{
		return Make(name, parent, typeof(Button), typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// Takes the loader component a test holds and presses the Button sitting on the same object.
	/// </summary>
	private static void Press (Component button)
	{
		button.GetComponent<Button>().Press();
	}

	/// <summary>
	/// Gives every LoadingManager.Level value a scene builder that does nothing, unless one is
	/// already set, so a press aimed at any level has a scene to load while builders set by a test
	/// are kept.
	/// </summary>
	private static void Levels ()
	{
		foreach (LoadingManager.Level level in Enum.GetValues(typeof(LoadingManager.Level)))
		{
			if (!UnityHost.scenes.ContainsKey((int)level)) UnityHost.scenes[(int)level] = () => { };
		}
	}

	[Fact]
	public void DailyMoveSendsAtMostThreeWildTetroksToDistinctPlacesAndWritesTheDate ()
	{
		Load(0, Scenes.Menu);
		UnityHost.Frames(1);

		// Moved tetroks are found by matching ids from the chosen list against the wild ones, so
		// exactly three must be both wild and chosen.
		var wild = CharactersManager.curCharactersItems.Where(c => c.category == "tetrok_sauvage").ToList();
		var movedIds = CharactersManager.ChosenSavagesCharactersItems.Select(c => c.id).ToList();
		var moved = wild.Where(c => movedIds.Contains(c.id)).ToList();
		Assert.Equal(3, moved.Count);
		// A distinct count of 3 for 3 tetroks means no two were sent to the same place.
		Assert.Equal(3, moved.Select(c => c.CurrentPosition).Distinct().Count());
		Assert.All(moved, c => Assert.Contains(c.CurrentPosition, new[] { "grotte", "arbre", "chemin", "ile" }));
		// Every wild tetrok that was not chosen must still stand at its preset's place.
		foreach (CharactersItem still in wild.Except(moved))
		{
			Assert.Equal(CharactersManager.RecupCharacterPreset(still.id).CurrentPosition, still.CurrentPosition);
		}
		// The date is written on every character, moved or not.
		Assert.All(CharactersManager.curCharactersItems, c => Assert.Equal(DateTime.Today, c.lastPositionMovement.Date));

		// After StartPlayer, a second menu load on the same day chooses no one, since every
		// character already carries today's date.
		StartPlayer();
		Load(0, Scenes.Menu);
		UnityHost.Frames(1);
		Assert.Empty(CharactersManager.ChosenSavagesCharactersItems);
	}

	[Fact]
	public void LevelButtonLoadsThroughTheLoadingScreenAndAnalyticsReportsTheLevelLeft ()
	{
		Levels();
		// The menu gets a Carte button aimed at PANORAMA, and scene 1 a Grotte button aimed at
		// GROTTE, so one press goes from build index 0 to 1 and the next from 1 to 2.
		Load(0, () => { Scenes.Menu(); Set(Button<UILevelLoader>("Carte"), "level", LoadingManager.Level.PANORAMA); });
		UnityHost.scenes[1] = () => Set(Button<UILevelLoader>("Grotte"), "level", LoadingManager.Level.GROTTE);
		UnityHost.Frames(1);
		var screen = GameObject.Find("_LoadingManager").GetComponentInChildren<LoadingScreen>(true);

		Press(GameObject.Find("Carte").GetComponent<UILevelLoader>());
		// Timeline of the first load: at 0.3 s the screen is active and partly faded in, at 0.7 s
		// its progress bar has grown, and at 1.7 s the screen is gone with scene 1 active.
		UnityHost.Run(0.3f);
		Assert.True(screen.gameObject.activeSelf);
		Assert.InRange(screen.GetComponent<CanvasGroup>().alpha, 0.1f, 1f);
		UnityHost.Run(0.4f);
		Assert.True(screen.GetComponentInChildren<Scrollbar>().size > 0f);
		UnityHost.Run(1f);
		Assert.False(screen.gameObject.activeSelf);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(LoadingManager.Level.PANORAMA, LoadingManager.Instance.currentLevel);
		// As in Unity, the first scene gets no OnLevelWasLoaded: the menu is not reported.
		Assert.Empty(Analytics.sent);

		// Leaving PANORAMA must send exactly one report, keyed SCENE_PANORAMA, with no AR targets
		// and an int time spent between 1 and 3 seconds.
		Press(GameObject.Find("Grotte").GetComponent<UILevelLoader>());
		UnityHost.Run(2f);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		var report = Assert.Single(Analytics.sent);
		Assert.Equal("SCENE_PANORAMA", report.Key);
		Assert.Equal(0, report.Value[AnalyticsManager.ANALYTICS_SCENE_AR_NB_TARGETS]);
		Assert.InRange((int)report.Value[AnalyticsManager.ANALYTICS_SCENE_TIME_SPENT], 1, 3);

		// Quitting while in GROTTE sends a last report keyed GROTTE, whose time spent is a float,
		// unlike the int read from the scene report above.
		UnityHost.Run(1f);
		UnityHost.Quit();
		Assert.Equal("GROTTE", Analytics.sent.Last().Key);
		Assert.IsType<float>(Analytics.sent.Last().Value[AnalyticsManager.ANALYTICS_SCENE_TIME_SPENT]);
	}

	[Fact]
	public void CurrentLevelLoadsAgainOnlyWhenReloadIsAsked ()
	{
		Levels();
		// Scene 6 holds a Reload and a Retour button both aimed at JARDIN, the level already
		// shown.
		Load(6, () => { Scenes.Managers(); Set(Button<Reload>("Reload"), "level", LoadingManager.Level.JARDIN); Button<BoutonRetourMiniJeux>("Retour").Level = LoadingManager.Level.JARDIN; });
		UnityHost.Frames(1);
		GameObject first = GameObject.Find("Reload");

		// Retour to the level already shown must not load: the same Reload object is still found
		// afterwards.
		Press(GameObject.Find("Retour").GetComponent<BoutonRetourMiniJeux>());
		UnityHost.Run(2f);
		Assert.Same(first, GameObject.Find("Reload"));

		// Reload builds the scene again, so a new Reload object replaces the first one.
		Press(first.GetComponent<Reload>());
		UnityHost.Run(2f);
		Assert.NotNull(GameObject.Find("Reload"));
		Assert.NotSame(first, GameObject.Find("Reload"));
	}

	[Fact]
	public void AutoDisableHidesTheButtonOfTheCurrentLevelOnly ()
	{
		// Build index 1 is PANORAMA here, so the autoDisable button aimed at PANORAMA is gone
		// right after loading, while the one aimed at JARDIN stays.
		Load(1, () =>
		{
			Scenes.Managers();
			var here = Button<UILevelLoader>("Ici");
			Set(here, "level", LoadingManager.Level.PANORAMA);
			Set(here, "autoDisable", true);
			var there = Button<BoutonRetourMiniJeux>("Ailleurs");
			there.Level = LoadingManager.Level.JARDIN;
			Set(there, "autoDisable", true);
		});
		Assert.Null(GameObject.Find("Ici"));
		Assert.NotNull(GameObject.Find("Ailleurs"));
	}

	[Fact]
	public void ReturnButtonLoadsItsLevelOrInRecallModeAsksForTheRecallOnce ()
	{
		Levels();
		Load(9, () => { Scenes.Managers(); Make("Retour", null, typeof(BoutonRetour)).GetComponent<BoutonRetour>().Level = LoadingManager.Level.PANORAMA; });
		var retour = GameObject.Find("Retour").GetComponent<BoutonRetour>();
		// In recall mode, Action sets the scene's rappel flag only the first time; after the test
		// clears it, a second Action leaves it false.
		retour.rappeler = true;
		retour.Action();
		Assert.True(scene.rappel);
		scene.rappel = false;
		retour.Action();
		Assert.False(scene.rappel);

		// Out of recall mode, Action loads PANORAMA, seen as build index 1 two seconds later.
		retour.rappeler = false;
		retour.Action();
		UnityHost.Run(2f);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void MiniGameReturnPointsAtNarboroksForest ()
	{
		Load(0, Scenes.Menu);
		// Two evolutions of narborok are saved before the mini-game loads; the return button
		// inside Fin then points at FOREST2.
		CharactersManager.EvolCharacter("narborok");
		CharactersManager.EvolCharacter("narborok");
		CharactersManager.SaveCharacters();
		Load(12, () =>
		{
			GameObject parent = Make("Fin", null, typeof(Retour));
			Button<BoutonRetourMiniJeux>("Retour", parent);
		});
		UnityHost.Frames(1);
		Assert.Equal(LoadingManager.Level.FOREST2, GameObject.Find("Retour").GetComponent<BoutonRetourMiniJeux>().Level);
	}

	[Fact]
	public void OptionsDeleteTheSaveAndTheMixerKeepsTheVolumes ()
	{
		// The mixer is created outside the scene builder so the test can read back the volumes the
		// sliders push into it.
		var mixer = new AudioMixer();
		Load(0, () =>
		{
			Scenes.Managers();
			var options = Make("Options", null, typeof(OptionsMenuManager)).GetComponent<OptionsMenuManager>();
			options.gameObject.SetActive(false);
			Set(options, "deleteSaveButton", Make("Effacer", options.gameObject, typeof(Button)).GetComponent<Button>());
			Set(options, "musicVolumeSlider", Make("Volume musique", options.gameObject, typeof(Slider)).GetComponent<Slider>());
			Set(options, "fxVolumeSlider", Make("Volume sfx", options.gameObject, typeof(Slider)).GetComponent<Slider>());
			var mix = Make("Mix", options.gameObject, typeof(MixLevels)).GetComponent<MixLevels>();
			mix.masterMixer = mixer;
			// The sliders reach the mixer only through these listeners; MixLevels is wired by hand
			// here.
			options.transform.Find("Volume musique").GetComponent<Slider>().onValueChanged.AddListener(mix.SetMusicLvl);
			options.transform.Find("Volume sfx").GetComponent<Slider>().onValueChanged.AddListener(mix.SetSfxLvl);
			var ui = Make("UIManager", null, typeof(UIManager)).GetComponent<UIManager>();
			ui.optionsButton = Make("Options bouton", null, typeof(Button)).GetComponent<Button>();
			ui.optionsMenu = options.gameObject;
		});
		// The music volume and an inventory item are stored after loading but before the first
		// frame, so opening options reads 0.25 and a saved inventory exists to delete.
		PlayerPrefs.SetFloat("musicVol", 0.25f);
		InventoryManager.Instance.AddToInventory(33, 1);
		InventoryManager.Instance.PersistInventory();
		UnityHost.Frames(1);

		GameObject.Find("Options bouton").GetComponent<Button>().Press();
		UnityHost.Frames(1);
		Assert.Equal(0.25f, GameObject.Find("Volume musique").GetComponent<Slider>().value);
		// Moving the sfx slider sets sfxVol in the mixer and in PlayerPrefs, while music stays at
		// the 0.25 read from the prefs.
		GameObject.Find("Volume sfx").GetComponent<Slider>().value = 0.5f;
		Assert.True(mixer.GetFloat("sfxVol", out float sfx) && sfx == 0.5f);
		Assert.True(mixer.GetFloat("musicVol", out float music) && music == 0.25f);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("sfxVol"));

		// Effacer removes inventoryInfo.dat at once, with no frame run in between.
		GameObject.Find("Effacer").GetComponent<Button>().Press();
		Assert.False(File.Exists(Path.Combine(saveFolder, "inventoryInfo.dat")));

		// The deleted save stays deleted at the next start.
		UnityHost.Quit();
		StartPlayer();
		Load(0, Scenes.Managers);
		Assert.Equal(0, InventoryManager.Instance.GetItemQuantity(33));
	}

	[Fact]
	public void MenuButtonOpensItsGroupAndComesBackWhenTheAnimationEnds ()
	{
		Load(0, () =>
		{
			var group = Make("Boutons", null, typeof(UIMenuButtons));
			Make("A", group, typeof(Animator));
			Make("B", group, typeof(Animator));
			group.SetActive(false);
			Set(Make("Menu", null, typeof(Button), typeof(Animator), typeof(UIOpenButtonsMenu)).GetComponent<UIOpenButtonsMenu>(), "buttonGroup", group.GetComponent<UIMenuButtons>());
		});
		UnityHost.Frames(1);
		var button = GameObject.Find("Menu").GetComponent<Button>();

		// The press disables the button while the group animates open; after a second it is
		// enabled again and child B's show flag is set. The second press closes the group, which
		// GameObject.Find then no longer finds.
		button.Press();
		Assert.False(button.enabled);
		Assert.NotNull(GameObject.Find("Boutons"));
		UnityHost.Run(1f);
		Assert.True(button.enabled);
		Assert.True(GameObject.Find("B").GetComponent<Animator>().GetBool("show"));

		button.Press();
		UnityHost.Run(1f);
		Assert.True(button.enabled);
		Assert.Null(GameObject.Find("Boutons"));
	}

	[Fact]
	public void WelcomeShowsOnceAndUnlockingCanBeCancelledOrKept ()
	{
		Load(0, Scenes.Menu);
		UnityHost.Run(1f);
		var panel = GameObject.Find("WelcomePanel").GetComponent<UIWelcomeMessagePanel>();
		Assert.True(panel.isShown);
		var cyclopass = GameObject.Find("cyclopass").GetComponent<Button>();

		// Picking cyclopass raises its evolution to 1 and makes its button non-interactable;
		// cancel puts it back to 0 and hides the panel.
		cyclopass.Press();
		Assert.Equal(1, CharactersManager.RecupCharacter("cyclopass").evolution);
		Assert.False(cyclopass.interactable);
		GameObject.Find("cancelButton").GetComponent<Button>().Press();
		Assert.Equal(0, CharactersManager.RecupCharacter("cyclopass").evolution);
		Assert.False(panel.isShown);

		// Reopening, picking three tetroks and confirming puts narborok's prefab in companion slot
		// 2 and removes the button that reopens the panel.
		GameObject.Find("ShowWelcomeButton").GetComponent<Button>().Press();
		Assert.True(panel.isShown);
		foreach (string id in new[] { "cyclopass", "narborok", "kryzelyf" }) GameObject.Find(id).GetComponent<Button>().Press();
		GameObject.Find("okButton").GetComponent<Button>().Press();
		UnityHost.Frames(1);
		Assert.Equal("narborok1(Clone)", GameObject.Find("CaseCompagnie2").transform.GetChild(0).name);
		Assert.Null(GameObject.Find("ShowWelcomeButton"));

		// After a restart the panel stays hidden and the three picked tetroks are still owned.
		UnityHost.Quit();
		StartPlayer();
		Load(0, Scenes.Menu);
		UnityHost.Run(1f);
		Assert.False(GameObject.Find("WelcomePanel").GetComponent<UIWelcomeMessagePanel>().isShown);
		Assert.Equal(3, CharactersManager.OwnTetrok().Count);
	}
}

public class MainMenuTests : GameTest
{
	/// <summary>
	/// Adds to the menu scene the id-card objects: three texts, seven trophy images, three pet
	/// images with their backs, and prefabs for the photo and the two release answers.
	/// </summary>
	private static void IdCard ()
	{
		Scenes.Menu();
		GameObject canvas = GameObject.Find("CanvasPrincipal");
		Make("MesTetroksPanel", canvas, typeof(CanvasGroup));
		Make("MesTetroksId", canvas, typeof(CanvasGroup));
		Make("photoId", canvas);
		foreach (string text in new[] { "nomId", "typeId", "niveauId" }) Make(text, canvas, typeof(Text));
		for (int i = 1; i <= 7; i++) Make("Trophee" + i, canvas, typeof(Image));
		for (int i = 1; i <= 3; i++) { Make("Familier" + i, canvas, typeof(Image)); Make("Familierback" + i, canvas, typeof(Image)); }
		UnityHost.Prefab("narborokID1", go => go.AddComponent<RectTransform>());
		UnityHost.Prefab("ouiRelacher", go => go.AddComponent<Relacher>());
		UnityHost.Prefab("nonRelacher", go => go.AddComponent<Relacher>());
	}

	/// <summary>
	/// Saves narborok at evolution 1 and aquapass as captured, then adds three items; the id card
	/// shows two of them as trophies and one as a pet.
	/// </summary>
	private static void OwnNarborokWithTwoTrophiesAndAPet ()
	{
		CharactersManager.EvolCharacter("narborok");
		CharactersManager.RecupCharacter("aquapass").isCapture = true;
		CharactersManager.SaveCharacters();
		InventoryManager.Instance.AddToInventory(5200, 1);
		InventoryManager.Instance.AddToInventory(5300, 1);
		InventoryManager.Instance.AddToInventory(7100, 1);
	}

	[Fact]
	public void MenuShowsTheTetroksAndTheIdCardWithTrophiesAndPets ()
	{
		// The menu is loaded once so the managers exist, the tetroks and items are added, then it
		// is loaded again to show them in the companion and wild slots.
		Load(0, IdCard);
		OwnNarborokWithTwoTrophiesAndAPet();
		Load(0, IdCard);
		UnityHost.Frames(1);
		Assert.Equal("narborok1(Clone)", GameObject.Find("CaseCompagnie0").transform.GetChild(0).name);
		Assert.Equal("aquapassMenu(Clone)", GameObject.Find("CaseSauvage0").transform.GetChild(0).name);

		GameObject.Find("SceneMenu").GetComponent<SceneMenu>().OpenIDMenu("narborok");
		Assert.Equal("Narborok", GameObject.Find("nomId").GetComponent<Text>().text);
		Assert.Equal("narborok", GameObject.Find("typeId").GetComponent<Text>().text);
		Assert.Equal("1", GameObject.Find("niveauId").GetComponent<Text>().text);
		// An alpha of 1 marks a shown image: the first two of seven trophies show; for pets, the
		// first pet shows with its back hidden, and the other two backs show.
		Assert.Equal(new[] { 1f, 1f, 0f, 0f, 0f, 0f, 0f }, Enumerable.Range(1, 7).Select(i => GameObject.Find("Trophee" + i).GetComponent<Image>().color.a));
		Assert.Equal(1f, GameObject.Find("Familier1").GetComponent<Image>().color.a);
		Assert.Equal(new[] { 0f, 1f, 1f }, Enumerable.Range(1, 3).Select(i => GameObject.Find("Familierback" + i).GetComponent<Image>().color.a));
		Assert.Equal("photoID", GameObject.Find("narborokID1(Clone)").tag);

		GameObject main = GameObject.Find("MainPanel");
		GameObject sub = Make("Options", null, typeof(CanvasGroup));
		sub.GetComponent<CanvasGroup>().alpha = 0f;
		var menu = GameObject.Find("SceneMenu").GetComponent<SceneMenu>();
		// Opening a sub-menu stops raycasts on the main panel at once and cross-fades within a
		// second; closing gives raycasts back at once and fades the sub-menu out with raycasts
		// off.
		menu.ouvrirSSMenu(sub);
		Assert.False(main.GetComponent<CanvasGroup>().blocksRaycasts);
		UnityHost.Run(1f);
		Assert.Equal(1f, sub.GetComponent<CanvasGroup>().alpha, 3);
		Assert.Equal(0f, main.GetComponent<CanvasGroup>().alpha, 3);
		menu.fermerSSMenu(sub);
		Assert.True(main.GetComponent<CanvasGroup>().blocksRaycasts);
		UnityHost.Run(1f);
		Assert.Equal(0f, sub.GetComponent<CanvasGroup>().alpha, 3);
		Assert.False(sub.GetComponent<CanvasGroup>().blocksRaycasts);
	}

	[Fact]
	public void InTheCaveATetrokButtonOpensItsIdCard ()
	{
		Load(0, IdCard);
		OwnNarborokWithTwoTrophiesAndAPet();
		// In the cave the scene menu is renamed menu, and a CharactersAsButton click by id still
		// fills the id card.
		LoadLevel(LoadingManager.Level.GROTTE, () => { IdCard(); GameObject.Find("SceneMenu").name = "menu"; Make("Bouton", null, typeof(CharactersAsButton)); });
		GameObject.Find("Bouton").GetComponent<CharactersAsButton>().Click("narborok");
		Assert.Equal("Narborok", GameObject.Find("nomId").GetComponent<Text>().text);
	}

	[Fact]
	public void ReleasingResetsTheTetrokRemovesItsTicketsAndReloadsTheMenu ()
	{
		Load(0, IdCard);
		OwnNarborokWithTwoTrophiesAndAPet();
		GameObject type = Make("typeId", null, typeof(Text));
		type.GetComponent<Text>().text = "narborok";
		var menu = GameObject.Find("SceneMenu").GetComponent<SceneMenu>();

		// Relacher asks first; answering no removes the message within three seconds and keeps
		// narborok at evolution 1.
		menu.Relacher(type);
		Assert.StartsWith("Veux-tu vraiment relâcher narborok", GameObject.Find("TextMessage(Clone)").GetComponentInChildren<Text>().text);
		GameObject.Find("nonRelacher(Clone)").GetComponent<Relacher>().Non();
		UnityHost.Run(3f);
		Assert.Null(GameObject.Find("TextMessage(Clone)"));
		Assert.Equal(1, CharactersManager.RecupCharacter("narborok").evolution);

		menu.Relacher(type);
		// Answering yes sets narborok back to 0, takes away two of the added items, reloads build
		// index 0 and leaves no owned tetrok.
		GameObject.Find("ouiRelacher(Clone)").GetComponent<Relacher>().Oui();
		UnityHost.Frames(2);
		Assert.Equal(0, CharactersManager.RecupCharacter("narborok").evolution);
		Assert.Equal(0, InventoryManager.Instance.GetItemQuantity(5200) + InventoryManager.Instance.GetItemQuantity(7100));
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Assert.Empty(CharactersManager.OwnTetrok());
	}

	[Fact]
	public void HelpShowsAtMostTwiceAndTheScoreReadsThePrefs ()
	{
		PlayerPrefs.SetFloat("Score", 42f);
		Load(0, () => { Scenes.Menu(); Make("Score", null, typeof(Text), typeof(UIScore)); });
		var menu = GameObject.Find("SceneMenu").GetComponent<SceneMenu>();
		// Three help calls leave two messages; the score text is built from the Score pref, 42.
		for (int i = 0; i < 3; i++) menu.help();
		UnityHost.Frames(1);
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<CanvasGroup>().Count(g => g.name == "TextMessage(Clone)"));
		Assert.Equal("Score : 42", GameObject.Find("Score").GetComponent<Text>().text);
	}
}

public class DebugPanelTests : GameTest
{
	[Fact]
	public void DebugGridAddsRemovesEvolvesAndSavesEverything ()
	{
		Load(0, () =>
		{
			Scenes.Managers();
			// Tile prefabs for items and tetroks, each a Button with a count or level text; the
			// panel fills the grid with copies of them.
			GameObject itemTile = UnityHost.Prefab("ItemTile", go => Set(go.AddComponent<Button>().gameObject.AddComponent<UIDebugInventoryItem>(), "countText", Make("Count", go, typeof(Text)).GetComponent<Text>()));
			GameObject tetrokTile = UnityHost.Prefab("TetrokTile", go => Set(go.AddComponent<Button>().gameObject.AddComponent<UIDebugTetrokItem>(), "levelText", Make("Level", go, typeof(Text)).GetComponent<Text>()));
			var panel = Make("Debug", null, typeof(DebugInventoryManager)).GetComponent<DebugInventoryManager>();
			Set(panel, "gridLayout", Make("Grid", panel.gameObject, typeof(RectTransform)).GetComponent<RectTransform>());
			Set(panel, "debugItem", itemTile.GetComponent<UIDebugInventoryItem>());
			Set(panel, "debugTetrok", tetrokTile.GetComponent<UIDebugTetrokItem>());
			foreach (string button in new[] { "modeButton", "allButton", "saveButton" }) Set(panel, button, Make(button, panel.gameObject, typeof(Button)).GetComponent<Button>());
		});
		// The grid is still empty after one second and full after two, with one tile per character
		// plus one per item preset.
		UnityHost.Run(1f);
		Transform grid = GameObject.Find("Grid").transform;
		Assert.Equal(0, grid.childCount);
		UnityHost.Run(1f);
		Assert.Equal(CharactersManager.curCharactersItems.Count + InventoryManager.Instance.GetPresets().Count, grid.childCount);

		Button key = grid.GetComponentsInChildren<UIDebugInventoryItem>().First(t => GetItemId(t) == InventoryItemConstants.KEY_ID).GetComponent<Button>();
		key.Press();
		key.Press();
		// The eighth tetrok tile is taken as narborok's, which the evolution check below confirms.
		Button narborok = grid.GetComponentsInChildren<UIDebugTetrokItem>()[7].GetComponent<Button>();
		narborok.Press();
		// In the first mode each press adds: two presses give two keys, one gives narborok
		// evolution 1. After modeButton each press removes one.
		Assert.Equal(2, InventoryManager.Instance.GetItemQuantity(InventoryItemConstants.KEY_ID));
		Assert.Equal(1, CharactersManager.RecupCharacter("narborok").evolution);

		GameObject.Find("modeButton").GetComponent<Button>().Press();
		key.Press();
		narborok.Press();
		Assert.Equal(1, InventoryManager.Instance.GetItemQuantity(InventoryItemConstants.KEY_ID));
		Assert.Equal(0, CharactersManager.RecupCharacter("narborok").evolution);

		GameObject.Find("modeButton").GetComponent<Button>().Press();
		// allButton in add mode sets the key to 10, with its tile text following, and every
		// character to evolution 1; saveButton writes inventoryInfo.dat.
		GameObject.Find("allButton").GetComponent<Button>().Press();
		Assert.Equal(10, InventoryManager.Instance.GetItemQuantity(InventoryItemConstants.KEY_ID));
		Assert.Equal("10", key.GetComponentInChildren<Text>().text);
		GameObject.Find("saveButton").GetComponent<Button>().Press();
		Assert.True(File.Exists(Path.Combine(saveFolder, "inventoryInfo.dat")));
		Assert.All(CharactersManager.curCharactersItems, c => Assert.Equal(1, c.evolution));

		// In remove mode allButton takes the key to 0 and leaves no owned tetrok.
		GameObject.Find("modeButton").GetComponent<Button>().Press();
		GameObject.Find("allButton").GetComponent<Button>().Press();
		Assert.Equal(0, InventoryManager.Instance.GetItemQuantity(InventoryItemConstants.KEY_ID));
		Assert.Empty(CharactersManager.OwnTetrok());
	}

	/// <summary>
	/// Reads the tile's private mCurrentItem field by reflection; if that field is renamed,
	/// GetField returns null and GetValue throws.
	/// </summary>
	private static long GetItemId (UIDebugInventoryItem tile)
	{
		return ((InventoryItemPresets)typeof(UIDebugInventoryItem).GetField("mCurrentItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(tile)).id;
	}
}
