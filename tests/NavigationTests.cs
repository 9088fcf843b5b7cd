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
	private static T Button<T> (string name, GameObject parent = null) where T : Component
	{
		return Make(name, parent, typeof(Button), typeof(T)).GetComponent<T>();
	}

	private static void Press (Component button)
	{
		button.GetComponent<Button>().Press();
	}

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

		var wild = CharactersManager.curCharactersItems.Where(c => c.category == "tetrok_sauvage").ToList();
		var movedIds = CharactersManager.ChosenSavagesCharactersItems.Select(c => c.id).ToList();
		var moved = wild.Where(c => movedIds.Contains(c.id)).ToList();
		Assert.Equal(3, moved.Count);
		Assert.Equal(3, moved.Select(c => c.CurrentPosition).Distinct().Count());
		Assert.All(moved, c => Assert.Contains(c.CurrentPosition, new[] { "grotte", "arbre", "chemin", "ile" }));
		foreach (CharactersItem still in wild.Except(moved))
		{
			Assert.Equal(CharactersManager.RecupCharacterPreset(still.id).CurrentPosition, still.CurrentPosition);
		}
		Assert.All(CharactersManager.curCharactersItems, c => Assert.Equal(DateTime.Today, c.lastPositionMovement.Date));

		StartPlayer();
		Load(0, Scenes.Menu);
		UnityHost.Frames(1);
		Assert.Empty(CharactersManager.ChosenSavagesCharactersItems);
	}

	[Fact]
	public void LevelButtonLoadsThroughTheLoadingScreenAndAnalyticsReportsTheLevelLeft ()
	{
		Levels();
		Load(0, () => { Scenes.Menu(); Set(Button<UILevelLoader>("Carte"), "level", LoadingManager.Level.PANORAMA); });
		UnityHost.scenes[1] = () => Set(Button<UILevelLoader>("Grotte"), "level", LoadingManager.Level.GROTTE);
		UnityHost.Frames(1);
		var screen = GameObject.Find("_LoadingManager").GetComponentInChildren<LoadingScreen>(true);

		Press(GameObject.Find("Carte").GetComponent<UILevelLoader>());
		UnityHost.Run(0.3f);
		Assert.True(screen.gameObject.activeSelf);
		Assert.InRange(screen.GetComponent<CanvasGroup>().alpha, 0.1f, 1f);
		UnityHost.Run(0.4f);
		Assert.True(screen.GetComponentInChildren<Scrollbar>().size > 0f);
		UnityHost.Run(1f);
		Assert.False(screen.gameObject.activeSelf);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(LoadingManager.Level.PANORAMA, LoadingManager.Instance.currentLevel);
		Assert.Equal("SCENE_MENU", Assert.Single(Analytics.sent).Key);
		Analytics.sent.Clear();

		Press(GameObject.Find("Grotte").GetComponent<UILevelLoader>());
		UnityHost.Run(2f);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		var report = Assert.Single(Analytics.sent);
		Assert.Equal("SCENE_PANORAMA", report.Key);
		Assert.Equal(0, report.Value[AnalyticsManager.ANALYTICS_SCENE_AR_NB_TARGETS]);
		Assert.InRange((int)report.Value[AnalyticsManager.ANALYTICS_SCENE_TIME_SPENT], 1, 3);
	}

	[Fact]
	public void CurrentLevelLoadsAgainOnlyWhenReloadIsAsked ()
	{
		Levels();
		Load(6, () => { Scenes.Managers(); Set(Button<Reload>("Reload"), "level", LoadingManager.Level.JARDIN); Button<BoutonRetourMiniJeux>("Retour").Level = LoadingManager.Level.JARDIN; });
		UnityHost.Frames(1);
		GameObject first = GameObject.Find("Reload");

		Press(GameObject.Find("Retour").GetComponent<BoutonRetourMiniJeux>());
		UnityHost.Run(2f);
		Assert.Same(first, GameObject.Find("Reload"));

		Press(first.GetComponent<Reload>());
		UnityHost.Run(2f);
		Assert.NotNull(GameObject.Find("Reload"));
		Assert.NotSame(first, GameObject.Find("Reload"));
	}

	[Fact]
	public void AutoDisableHidesTheButtonOfTheCurrentLevelOnly ()
	{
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
		retour.rappeler = true;
		retour.Action();
		Assert.True(scene.rappel);
		scene.rappel = false;
		retour.Action();
		Assert.False(scene.rappel);

		retour.rappeler = false;
		retour.Action();
		UnityHost.Run(2f);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void MiniGameReturnPointsAtNarboroksForest ()
	{
		Load(0, Scenes.Menu);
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
			options.transform.Find("Volume musique").GetComponent<Slider>().onValueChanged.AddListener(mix.SetMusicLvl);
			options.transform.Find("Volume sfx").GetComponent<Slider>().onValueChanged.AddListener(mix.SetSfxLvl);
			var ui = Make("UIManager", null, typeof(UIManager)).GetComponent<UIManager>();
			ui.optionsButton = Make("Options bouton", null, typeof(Button)).GetComponent<Button>();
			ui.optionsMenu = options.gameObject;
		});
		PlayerPrefs.SetFloat("musicVol", 0.25f);
		InventoryManager.Instance.PersistInventory();
		UnityHost.Frames(1);

		GameObject.Find("Options bouton").GetComponent<Button>().Press();
		UnityHost.Frames(1);
		Assert.Equal(0.25f, GameObject.Find("Volume musique").GetComponent<Slider>().value);
		GameObject.Find("Volume sfx").GetComponent<Slider>().value = 0.5f;
		Assert.True(mixer.GetFloat("sfxVol", out float sfx) && sfx == 0.5f);
		Assert.True(mixer.GetFloat("musicVol", out float music) && music == 0.25f);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("sfxVol"));

		GameObject.Find("Effacer").GetComponent<Button>().Press();
		Assert.False(File.Exists(Path.Combine(saveFolder, "inventoryInfo.dat")));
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

		cyclopass.Press();
		Assert.Equal(1, CharactersManager.RecupCharacter("cyclopass").evolution);
		Assert.False(cyclopass.interactable);
		GameObject.Find("cancelButton").GetComponent<Button>().Press();
		Assert.Equal(0, CharactersManager.RecupCharacter("cyclopass").evolution);
		Assert.False(panel.isShown);

		GameObject.Find("ShowWelcomeButton").GetComponent<Button>().Press();
		Assert.True(panel.isShown);
		foreach (string id in new[] { "cyclopass", "narborok", "kryzelyf" }) GameObject.Find(id).GetComponent<Button>().Press();
		GameObject.Find("okButton").GetComponent<Button>().Press();
		UnityHost.Frames(1);
		Assert.Equal("kryzelyf1(Clone)", GameObject.Find("CaseCompagnie2").transform.GetChild(0).name);
		Assert.Null(GameObject.Find("ShowWelcomeButton"));

		UnityHost.Quit();
		StartPlayer();
		Load(0, Scenes.Menu);
		UnityHost.Run(1f);
		Assert.False(GameObject.Find("WelcomePanel").GetComponent<UIWelcomeMessagePanel>().isShown);
		Assert.Equal(3, CharactersManager.OwnTetrok().Count);
	}
}
