/*
 * Tests of caring for a tetrok in its habitat. Each test builds the scene's objects and prefabs by
 * hand, saves a character through CharactersManager, and loads its level. It then drives frames,
 * clicks, drags and timed runs on the host, and asserts on the character, the inventory, animator
 * parameters and UI text. Enter is the usual path: it loads the managers' scene, writes the
 * character's starting values into the save, then loads the habitat or a given variant such as
 * Bedroom. The player is not restarted within one test, so inventory added before Enter,
 * preferences and saved characters carry over into each later Enter.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Jobs 8 to 11: caring for a tetrok in its habitat.
public class HabitatTests : GameTest
{
	/// <summary>
	/// The first level of each tetrok, in the same order as the ids in Index.
	/// </summary>
	private static readonly LoadingManager.Level[] first = { LoadingManager.Level.BEDROOM0, LoadingManager.Level.FOREST0, LoadingManager.Level.CHAMP0 };

	/// <summary>
	/// Maps an id and an evolution to a level number by adding the evolution to the id's first
	/// level: narborok at evolution 2 gives (int)FOREST0 + 2. An id outside the three gives index
	/// -1 and throws IndexOutOfRangeException.
	/// </summary>
	private static int Index (string id, int evolution)
	{
		return (int)first[Array.IndexOf(new[] { "cyclopass", "narborok", "kryzelyf" }, id)] + evolution;
	}

	private static GameObject Panel (string name)
	{
		// A message panel with an Animator and a Text child; Habitat makes one for plain messages
		// and one for messages with a button.
		GameObject panel = Make(name, null, typeof(Animator), typeof(UIMessagePanel));
		Make("Text", panel, typeof(Text));
		return panel;
	}

	/// <summary>The objects of a habitat scene at one evolution, as its scene file holds them.</summary>
	public static void Habitat (string id, int evolution)
	{
		Managers();
		TextMessagePrefab();
		Make("CanvasPrincipal", null);
		Make("EventSystem", null, typeof(EventSystem));
		Panel("Panel_Message");
		Panel("Panel_Message_Button");
		GameObject camera = Tagged("Main Camera", null, "MainCamera", typeof(Camera));
		camera.transform.position = new Vector3(0f, 0f, -10f);
		Make("MainPanel", null, typeof(RectTransform));
		Make("Scene", null, typeof(scene));
		// Each evolution from 1 to 4 gets its body, its stats group at alpha 0, four bars and a
		// score text. Only the body of the given evolution is left active.
		for (int e = 1; e <= 4; e++)
		{
			Tagged(id + "-level-" + e, null, "Player", typeof(Animator), typeof(SpriteRenderer)).SetActive(e == evolution);
			Make("Level-" + e, null, typeof(CanvasGroup)).GetComponent<CanvasGroup>().alpha = 0f;
			foreach (string bar in new[] { "Barre-d-humeur-", "Barre-de-faim-", "Barre-de-sante-", "Barre-d-evolution-" }) Make(bar + e, null, typeof(Scrollbar));
			Make("Score" + e, null, typeof(Text));
		}
		// Only kryzelyf's habitat gets the cocoon body.
		if (id == "kryzelyf") Tagged("kryzelyf-cocon", null, "Player", typeof(Animator), typeof(SpriteRenderer));
		// The mouth sits one unit up; DragToMouth aims at its screen point.
		Make("bouche", null).transform.position = new Vector3(0f, 1f, 0f);
		Tagged("Mouches", null, "MOUCHES", typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer));
		Tagged("Mousse", null, "MOUSSE2", typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer));
		Tagged("decors", null, "decors", typeof(SpriteRenderer));
		Make("Radio Slot", null, typeof(Button), typeof(radio));
		Make("Savon", null, typeof(BoxCollider), typeof(savon));
		foreach (string sound in new[] { "musique", "Son_Radio", "Son_Radio_1" }) Make(sound, null, typeof(AudioSource));
		GameObject reload = Make("Reload", null, typeof(Button), typeof(BoutonRetour));
		Make("Text", reload, typeof(Text));
		foreach (string ui in new[] { "Scores", "Actions", "Button Inventaire close" }) Make(ui, null);

		// The Drop area reuses the food list's Slot prefab, which InventoryList returns.
		Make("Drop", null, typeof(InventoryDrop)).GetComponent<InventoryDrop>().slotPrefab = InventoryList("ScrollRectFood", InventoryItemConstants.CAT_FOOD);
		UnityHost.Prefab("sac", go => { go.AddComponent<BoxCollider>(); go.AddComponent<SpriteRenderer>(); go.AddComponent<sac>(); });
		FruitPrefabs();
		UnityHost.Prefab(id + "-level-0", go => go.AddComponent<SpriteRenderer>());
	}

	/// <summary>The tetrok as the save holds it, then its habitat (or the given variant) loaded.</summary>
	private static CharactersItem Enter (string id, int evolution, Action<CharactersItem> setUp = null, Action build = null)
	{
		// The managers' scene loads first, and a frame passes, before the saved character is read.
		Load(0, Managers);
		UnityHost.Frames(1);
		CharactersItem character = CharactersManager.RecupCharacter(id);
		// These defaults are set before setUp, so a test can override them. With lastHeatTime at
		// now, no hours count as away unless setUp sets an earlier time.
		character.evolution = evolution;
		character.lastHeatTime = DateTime.Now;
		if (setUp != null) setUp(character);
		// The values are saved before the level loads. EnteringTakes... also reads the decayed
		// hunger back from CharactersManager after loading.
		CharactersManager.SaveCharacters();
		// The level number comes from the evolution argument, not from any evolution setUp writes.
		// build defaults to Habitat at the same evolution.
		LoadLevel((LoadingManager.Level)Index(id, evolution), build ?? (() => Habitat(id, evolution)));
		return scene.CurrentCharacter;
	}

	private static float Bar (string name)
	{
		// A bar is read as the size of its Scrollbar.
		return GameObject.Find(name).GetComponent<Scrollbar>().size;
	}

	[Fact]
	public void EnteringTakesOffHungerAndMoodForTheHoursAwayAndShowsTheBarsOfItsEvolution ()
	{
		// Five hours and a minute away: hunger 0.8 falls to 0.3 and mood 0.6 to 0.35, that is 0.1
		// and 0.05 an hour. Health 0.325 is the mean of those two values.
		CharactersItem narborok = Enter("narborok", 2, c => { c.hunger = 0.8f; c.mood = 0.6f; c.lastHeatTime = DateTime.Now.AddHours(-5).AddMinutes(-1); });
		Assert.Equal(0.3f, narborok.hunger, 3);
		Assert.Equal(0.35f, narborok.mood, 3);
		Assert.Equal(0.325f, narborok.health, 3);
		Assert.Equal(1f, GameObject.Find("Level-2").GetComponent<CanvasGroup>().alpha);
		Assert.Equal(0.35f, Bar("Barre-d-humeur-2"), 3);
		Assert.Equal(0.325f, Bar("Barre-de-sante-2"), 3);
		// No item 2700 is held here; the tests that keep the Radio Slot add that item before
		// entering.
		Assert.Null(GameObject.Find("Radio Slot"));
		Assert.Equal(0.3f, CharactersManager.RecupCharacter("narborok").hunger, 3);
	}

	[Fact]
	public void DecayStopsAtTheFloorAndASickTetrokShowsSick ()
	{
		// Twenty-five hours away would take hunger 0.2 and mood 0.1 below zero; both are expected
		// to stop at 0.01 instead.
		CharactersItem cyclopass = Enter("cyclopass", 1, c => { c.hunger = 0.2f; c.mood = 0.1f; c.sick = true; c.lastHeatTime = DateTime.Now.AddDays(-1).AddHours(-1); });
		InventoryManager.Instance.AddToInventory(2700, 1);
		Assert.Equal(0.01f, cyclopass.hunger, 4);
		Assert.Equal(0.01f, cyclopass.mood, 4);
		Animator player = GameObject.Find("cyclopass-level-1").GetComponent<Animator>();
		Assert.True(player.GetBool("sick"));
		Assert.Equal(6, player.GetInteger("mange"));
	}

	[Fact]
	public void AnExcursionUnderWayHidesTheTetrokAndTurnsReloadIntoARecall ()
	{
		// An excursion begun an hour ago, with the tetrok placed on the island level.
		Enter("kryzelyf", 1, c => { c.isExcurtion = true; c.lastExcurtion = DateTime.Now.AddHours(-1); c.CurrentPosition = "ILE_LEVEL"; });
		Assert.False(GameObject.Find("kryzelyf-level-1").GetComponent<SpriteRenderer>().enabled);
		Assert.Null(GameObject.Find("Actions"));
		var reload = GameObject.Find("Reload").GetComponent<BoutonRetour>();
		// Reload is switched to recall mode and relabelled Rappeler.
		Assert.True(reload.rappeler);
		Assert.Equal("Rappeler", reload.GetComponentInChildren<Text>().text);
		// The message panel text is read only after one more frame. It starts with six hours left.
		UnityHost.Frames(1);
		Assert.StartsWith("kryzelyf est parti en excursion. Il sera de retour dans 6 h", GameObject.Find("Panel_Message_Button").GetComponentInChildren<Text>().text);

		// Recalling, followed by two seconds of play, brings kryzelyf home: CHAMP1_LEVEL is its
		// first level, CHAMP0, plus evolution 1, and its body shows again.
		reload.Action();
		UnityHost.Run(2f);
		CharactersItem kryzelyf = CharactersManager.RecupCharacter("kryzelyf");
		Assert.False(kryzelyf.isExcurtion);
		Assert.Equal("CHAMP1_LEVEL", kryzelyf.CurrentPosition);
		Assert.True(GameObject.Find("kryzelyf-level-1").GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void AFinishedExcursionBringsTheLootBagWhichGivesFoodKeyOrTrophy ()
	{
		// Nine hours ago: the excursion counts as finished on entry, and a bag from the sac prefab
		// appears.
		Enter("cyclopass", 1, c => { c.isExcurtion = true; c.lastExcurtion = DateTime.Now.AddHours(-9); });
		Assert.False(scene.CurrentCharacter.isExcurtion);
		GameObject bag = GameObject.Find("sac(Clone)");
		Assert.NotNull(bag);

		// Clicking the bag grants rewards. The total quantity gained equals the bag's child count,
		// the bag's collider is removed, and a slot appears in the food list.
		UnityHost.Click(bag);
		UnityHost.Frames(1);
		var gained = InventoryManager.Instance.GetItems().Values.ToList();
		Assert.NotEmpty(gained);
		Assert.All(gained, item => Assert.Contains(item.category, new[] { "food", "tools", "trophee-cyclopass" }));
		Assert.Equal(bag.transform.childCount, gained.Sum(i => i.quantity));
		Assert.Null(bag.GetComponent<BoxCollider>());
		Assert.NotNull(GameObject.Find("ScrollRectFood/Liste").transform.Find("Slot(Clone)"));
	}

	[Fact]
	public void LootBagGivesAKeyATrophyOrFoodAndEachRewardItShows ()
	{
		Enter("cyclopass", 1);
		var seen = new System.Collections.Generic.HashSet<string>();
		// Tries up to 40 seeds, stopping once food, key and trophy have all been seen. InitState
		// makes each bag's draw repeatable.
		for (int seed = 0; seed < 40 && seen.Count < 3; seed++)
		{
			UnityEngine.Random.InitState(seed);
			// Quantities from before this bag, so that only this bag's gains are counted,
			// including increases to items already held.
			var before = InventoryManager.Instance.GetItems().Values.ToDictionary(i => i.id, i => i.quantity);
			GameObject bag = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("sac"));
			UnityHost.Click(bag);
			var gained = InventoryManager.Instance.GetItems().Values.Where(i => i.quantity > (before.TryGetValue(i.id, out int q) ? q : 0)).ToList();
			Assert.Equal(bag.transform.childCount, gained.Sum(i => i.quantity - (before.TryGetValue(i.id, out int q) ? q : 0)));
			// Food counts as one kind whatever its id; the key is told apart by its id and
			// anything else by its category.
			foreach (InventoryItem item in gained) seen.Add(item.category == "food" ? "food" : item.id == InventoryItemConstants.KEY_ID ? "key" : item.category);
			// Destroy takes effect at the end of a frame, so a frame passes before the next bag.
			UnityEngine.Object.Destroy(bag);
			UnityHost.Frames(1);
		}
		Assert.Equal(new[] { "food", "key", "trophee-cyclopass" }, seen.OrderBy(s => s));
	}

	[Fact]
	public void KryzelyfAboveLevel450AtEvolution3RestsInItsCocoon ()
	{
		// Level 500 is above 450, so at evolution 3 kryzelyf rests: the message shows, Level-3
		// stays hidden and the KryzelyfCocon preference is set.
		Enter("kryzelyf", 3, c => c.level = 500f);
		Assert.Contains("Kryzelyf se repose dans son cocon", GameObject.Find("Panel_Message").GetComponentInChildren<Text>().text);
		Assert.Equal(0f, GameObject.Find("Level-3").GetComponent<CanvasGroup>().alpha);
		Assert.True(PlayerPrefs.HasKey("KryzelyfCocon"));

		// Minutes later, the cocoon scene still shows the cocoon.
		PlayerPrefs.SetString("KryzelyfCocon", DateTime.Now.AddMinutes(-5).ToString());
		// The cocoon level is built with the same habitat objects at evolution 3.
		LoadLevel(LoadingManager.Level.CHAMPCOCON, () => Habitat("kryzelyf", 3));
		Assert.Equal(0f, GameObject.Find("Level-3").GetComponent<CanvasGroup>().alpha);
	}

	private static GameObject FeedSlot ()
	{
		// The first slot of the food list. Its child 0 is the Nombre count text, and the item
		// views follow from child 1.
		return GameObject.Find("ScrollRectFood/Liste").transform.GetChild(0).gameObject;
	}

	private static void DragToMouth (GameObject item)
	{
		// The drag ends 20 pixels right of and above the mouth's screen point, and a second of
		// play follows before the assertions.
		Vector2 mouth = Camera.main.WorldToScreenPoint(GameObject.Find("bouche").transform.position);
		EventSystem.Drag(item, item.transform.position, mouth + new Vector2(20f, 20f), null);
		UnityHost.Run(1f);
	}

	[Fact]
	public void DraggingFoodToTheMouthFeedsTheTetrokAndUsesTheItem ()
	{
		// Items are added after the managers load and before Enter; they are still held after
		// Enter reloads that scene.
		Load(0, Managers);
		InventoryManager.Instance.AddToInventory(104, 2);
		InventoryManager.Instance.AddToInventory(602, 1);
		CharactersItem cyclopass = Enter("cyclopass", 1, c => { c.hunger = 0.5f; c.mood = 0.5f; c.level = 10f; });
		UnityHost.Frames(1);
		GameObject slot = FeedSlot();
		// Item 104 shows as two Bananes views under a count of 2; item 602 is not in this first
		// slot.
		Assert.Equal("2", slot.GetComponentInChildren<Text>().text);
		Assert.Equal(new[] { "Bananes", "Bananes" }, slot.GetComponentsInChildren<UIItem>().Select(i => i.name));

		// Child 1 is the first banana view.
		DragToMouth(slot.transform.GetChild(1).gameObject);
		Assert.Equal(4, GameObject.Find("cyclopass-level-1").GetComponent<Animator>().GetInteger("mange"));
		// Hunger 0.5 rises by 40 / 100 / 2 = 0.2 to 0.7, the value that is also saved, and level
		// rises by 5.
		Assert.Equal(0.5f + 40f / 100 / 2, cyclopass.hunger, 3);
		Assert.Equal(10f + 5f, cyclopass.level, 3);
		Assert.Equal(1, InventoryManager.Instance.GetItemQuantity(104));
		Assert.Equal("1", slot.GetComponentInChildren<Text>().text);
		Assert.Equal(0.7f, CharactersManager.RecupCharacter("cyclopass").hunger, 3);
	}

	[Fact]
	public void BadFoodMakesTheTetrokSickAndItsCureHealsIt ()
	{
		Load(0, Managers);
		// Item 208 is the food in the first slot, the Abeille view; item 7800 is the Remède de
		// Cyclopass found by path below.
		InventoryManager.Instance.AddToInventory(208, 1);
		InventoryManager.Instance.AddToInventory(7800, 1);
		Enter("cyclopass", 1, c => { c.hunger = 0.5f; c.mood = 0.5f; });
		UnityHost.Frames(1);
		DragToMouth(GameObject.Find("ScrollRectFood/Liste").transform.GetChild(0).GetChild(1).gameObject);
		// Eating it sets sickness both in the save and on the animator, empties hunger, and
		// removes the Abeille view.
		Assert.True(CharactersManager.RecupCharacter("cyclopass").sick);
		Animator player = GameObject.Find("cyclopass-level-1").GetComponent<Animator>();
		Assert.True(player.GetBool("sick"));
		Assert.Equal(0f, scene.CurrentCharacter.hunger);
		Assert.Null(GameObject.Find("ScrollRectFood/Liste").transform.Find("Slot(Clone)/Abeille"));

		// The cure clears sickness in both places, and its quantity drops to 0.
		DragToMouth(GameObject.Find("ScrollRectFood/Liste").transform.Find("Slot(Clone)/Remède de Cyclopass").gameObject);
		Assert.False(CharactersManager.RecupCharacter("cyclopass").sick);
		Assert.False(player.GetBool("sick"));
		Assert.Equal(0, InventoryManager.Instance.GetItemQuantity(7800));
	}

	[Fact]
	public void DroppingAnItemOnAnEmptySlotOrTheDropAreaMovesIt ()
	{
		Load(0, Managers);
		InventoryManager.Instance.AddToInventory(104, 2);
		// Hunger starts full.
		Enter("cyclopass", 1, c => c.hunger = 1f);
		UnityHost.Frames(1);
		GameObject slot = FeedSlot();
		GameObject banana = slot.transform.GetChild(1).gameObject;

		// Dropping on the Drop area puts the banana in a slot under Drop, so its parent's parent
		// is Drop, and text bedroom011 shows.
		EventSystem.Drag(banana, banana.transform.position, new Vector2(900f, 100f), GameObject.Find("Drop"));
		Assert.Equal("Drop", banana.transform.parent.parent.name);
		Assert.Equal(TextesManager.LoadTexte("bedroom011"), GameObject.Find("Panel_Message").GetComponentInChildren<Text>().text);

		// An empty slot: a Slot clone whose Nombre child is destroyed at once by DestroyImmediate.
		GameObject empty = UnityEngine.Object.Instantiate(GameObject.Find("ScrollRectFood/Liste").GetComponent<InventoryUILoader>().slotPrefab).gameObject;
		foreach (Transform child in empty.transform) UnityEngine.Object.DestroyImmediate(child.gameObject);
		GameObject other = slot.transform.GetChild(1).gameObject;
		// The second banana, now child 1 of the first slot, goes into the empty slot.
		EventSystem.Drag(other, other.transform.position, new Vector2(900f, 100f), empty);
		Assert.Same(empty.transform, other.transform.parent);
	}

	[Fact]
	public void CategoryButtonsOpenTheCategoriesAndTheirScrollbar ()
	{
		Enter("cyclopass", 1);
		// The menu and scrollbar are made after entering, and a frame passes before the food
		// button is pressed.
		GameObject categories = Make("categories", null, typeof(Animator), typeof(categoiesInventaire));
		GameObject scrollbar = Make("ScrollbarCat", null, typeof(Animator));
		UnityHost.Frames(1);
		Make("Bouton", null, typeof(InventoryCategories)).GetComponent<InventoryCategories>().clickFood();
		Assert.True(categories.GetComponent<Animator>().GetBool("click"));

		var menu = categories.GetComponent<categoiesInventaire>();
		menu.QuickHide();
		Assert.True(categories.GetComponent<Animator>().GetBool("hide"));
		Assert.False(categories.GetComponent<Animator>().GetBool("click"));
		menu.Show();
		Assert.True(scrollbar.GetComponent<Animator>().GetBool("click"));
		Assert.False(categories.GetComponent<Animator>().GetBool("hide"));
		menu.Hide();
		Assert.False(scrollbar.GetComponent<Animator>().GetBool("click"));
	}

	[Fact]
	public void InventoryHintShowsAtMostTwice ()
	{
		Enter("cyclopass", 1);
		var hint = Make("Aide", null, typeof(texteInventaire)).GetComponent<texteInventaire>();
		var panel = GameObject.Find("Panel_Message").GetComponent<UIMessagePanel>();
		// The panel is hidden before each of three calls. It is expected to be shown after the
		// first two calls and not after the third.
		for (int i = 0; i < 3; i++)
		{
			panel.Show(false);
			hint.affTexteInventaire();
			UnityHost.Frames(2);
			Assert.Equal(i < 2, panel.isShown);
		}
	}

	[Fact]
	public void SoapWashesClearsTheFliesAndRaisesMood ()
	{
		// Last washed two days ago, so the flies show.
		CharactersItem narborok = Enter("narborok", 1, c => { c.mood = 0.5f; c.hunger = 0.5f; c.lastWashing = DateTime.Now.AddDays(-2); });
		Assert.True(GameObject.Find("Mouches").GetComponent<SpriteRenderer>().enabled);

		// The soap sets the wash animation and stamps today as lastWashing.
		UnityHost.Click(GameObject.Find("Savon"));
		Assert.True(GameObject.Find("narborok-level-1").GetComponent<Animator>().GetBool("lave"));
		Assert.Equal(DateTime.Today, CharactersManager.RecupCharacter("narborok").lastWashing.Date);
		// Soap again during the wash: the wash starts over and its reward comes once.
		UnityHost.Run(3f);
		UnityHost.Click(GameObject.Find("Savon"));
		UnityHost.Run(3f);
		Assert.True(GameObject.Find("narborok-level-1").GetComponent<Animator>().GetBool("lave"));
		UnityHost.Run(2.5f);
		Assert.False(GameObject.Find("narborok-level-1").GetComponent<Animator>().GetBool("lave"));
		// The flies object is gone, not merely hidden.
		Assert.Null(GameObject.Find("Mouches"));
		Assert.Equal(0.5f + 10f / 100 / 2, narborok.mood, 3);
	}

	[Fact]
	public void RadioTogglesTheDanceWithinItsHourlyAllowance ()
	{
		Load(0, Managers);
		// Item 2700 is held before entering, and with it the radio slot stays.
		InventoryManager.Instance.AddToInventory(2700, 1);
		Enter("cyclopass", 1);
		var radio = GameObject.Find("Radio Slot").GetComponent<radio>();
		Animator player = GameObject.Find("cyclopass-level-1").GetComponent<Animator>();
		// Seven clicks, each recording whether danse changed. The first six toggle it; the seventh
		// is refused, with a wait of 59 minutes and some seconds.
		var allowed = Enumerable.Range(0, 7).Select(i => { bool before = player.GetBool("danse"); radio.click(); return player.GetBool("danse") != before; }).ToList();
		Assert.Equal(new[] { true, true, true, true, true, true, false }, allowed);
		Assert.StartsWith("Tu pourras à nouveau écouter la radio dans 59min", GameObject.Find("Panel_Message").GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void CrossingALevelThresholdEvolvesTheTetrokAndPointsReloadAtTheNextScene ()
	{
		// At level 449, the 5 passed as changementHFM's fourth argument crosses 450. Narborok
		// reaches evolution 3 both in memory and in the save, and Reload points at FOREST3,
		// FOREST0 plus 3, labelled Ok.
		CharactersItem narborok = Enter("narborok", 2, c => c.level = 449f);
		scene.changementHFM(0, 0, 0, 5);
		Assert.Equal(3, narborok.evolution);
		Assert.Equal(3, CharactersManager.RecupCharacter("narborok").evolution);
		Assert.Equal(LoadingManager.Level.FOREST3, GameObject.Find("Reload").GetComponent<BoutonRetour>().Level);
		Assert.Equal("Ok", GameObject.Find("Reload").GetComponentInChildren<Text>().text);

		// The same crossing for kryzelyf points Reload at CHAMPCOCON.
		CharactersItem kryzelyf = Enter("kryzelyf", 2, c => c.level = 449f);
		scene.changementHFM(0, 0, 0, 5);
		Assert.Equal(LoadingManager.Level.CHAMPCOCON, GameObject.Find("Reload").GetComponent<BoutonRetour>().Level);
	}

	[Fact]
	public void TheSeventhTrophyReloadsTheHabitatToShowTheEnding ()
	{
		Load(0, Managers);
		// Six narborok trophies, looked up by preset name, and the key at its maximum quantity are
		// held before entering at evolution 4.
		for (int n = 1; n <= 6; n++) InventoryManager.Instance.AddToInventory(InventoryManager.Instance.GetItemPresets("Trophee narborok " + n).id, 1);
		InventoryManager.Instance.AddToInventory(InventoryItemConstants.KEY_ID, InventoryManager.Instance.GetMaxItemQuantity(InventoryItemConstants.KEY_ID));
		UnityHost.Prefab("NarborokFinit", go => go.AddComponent<SpriteRenderer>());
		Enter("narborok", 4);
		// Bags are opened, one seed each up to 40, until item 5800 is held.
		for (int seed = 0; seed < 40 && InventoryManager.Instance.GetItemQuantity(5800) == 0; seed++)
		{
			UnityEngine.Random.InitState(seed);
			UnityHost.Click(UnityEngine.Object.Instantiate(Resources.Load<GameObject>("sac")));
		}
		// The ending appears only after two seconds of play, and the Scores object is gone by
		// then.
		Assert.Null(GameObject.Find("NarborokFinit(Clone)"));
		UnityHost.Run(2f);
		Assert.NotNull(GameObject.Find("NarborokFinit(Clone)"));
		Assert.Null(GameObject.Find("Scores"));
	}

	[Fact]
	public void EachHabitatsHintShowsTwiceCountedUnderItsName ()
	{
		// Three loads of the cyclopass habitat with the texte123 hint. The bedroom000 text shows
		// on the first two only, and the BEDROOM preference ends at 2.
		for (int evolution = 1; evolution <= 3; evolution++)
		{
			Load(0, Managers);
			UnityHost.Frames(1);
			CharactersManager.RecupCharacter("cyclopass").evolution = evolution;
			// A per-iteration copy for the builder lambda to capture.
			int stage = evolution;
			LoadLevel((LoadingManager.Level)Index("cyclopass", stage), () => { Habitat("cyclopass", stage); Make("Aide", null, typeof(texte123)); });
			GameObject hint = GameObject.Find("TextMessage(Clone)");
			Assert.Equal(evolution < 3, hint != null && hint.GetComponentInChildren<Text>().text == TextesManager.LoadTexte("bedroom000"));
		}
		Assert.Equal(2, PlayerPrefs.GetInt("BEDROOM"));
	}

	/// <summary>
	/// Builder of the bedroom variant. The tetrok comes from prefabs cyclopass-level-0 to -4,
	/// tagged Player, instead of from scene objects, and the Chambre object carries SceneBedroom.
	/// </summary>
	private static void Bedroom ()
	{
		Managers();
		TextMessagePrefab();
		Make("CanvasPrincipal", null);
		foreach (string room in new[] { "bedroom", "bedroom_vide", "Scores", "Actions", "Button Inventaire close", "Radio Slot" }) Make(room, null);
		Make("coffre", null, typeof(Animator));
		Tagged("Mouches", null, "MOUCHES", typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer));
		Tagged("Mousse", null, "MOUSSE2", typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer));
		for (int e = 1; e <= 4; e++)
		{
			Make("Level-" + e, null, typeof(CanvasGroup));
			Make("Score" + e, null, typeof(Text));
			foreach (string bar in new[] { "Barre-d-humeur-", "Barre-de-faim-", "Barre-de-sante-", "Barre-d-evolution-" }) Make(bar + e, null, typeof(Scrollbar));
		}
		for (int e = 0; e <= 4; e++)
		{
			UnityHost.Prefab("cyclopass-level-" + e, go => { go.tag = "Player"; go.AddComponent<Animator>(); go.AddComponent<SpriteRenderer>(); });
		}
		InventoryList("ScrollRectFood", InventoryItemConstants.CAT_FOOD);
		UnityHost.Prefab("sac", go => { go.AddComponent<BoxCollider>(); go.AddComponent<SpriteRenderer>(); go.AddComponent<sac>(); });
		FruitPrefabs();
		UnityHost.Prefab("Rappeler", go => { go.AddComponent<Button>(); go.AddComponent<BoutonFenetre>(); });
		Make("Chambre", null, typeof(SceneBedroom));
	}

	[Fact]
	public void BedroomVariantShowsTheEmptyRoomBeforeHatchingThenTheTetrokWithItsBars ()
	{
		// At evolution 0 the empty room shows: bedroom is gone, the level-0 body is cloned and
		// Actions is removed.
		Enter("cyclopass", 0, build: Bedroom);
		Assert.Null(GameObject.Find("bedroom"));
		Assert.NotNull(GameObject.Find("cyclopass-level-0(Clone)"));
		Assert.Null(GameObject.Find("Actions"));

		// Three hours and a minute away, at level 325, with hunger 0.8 and last washed two days
		// ago.
		Enter("cyclopass", 2, c => { c.level = 325f; c.hunger = 0.8f; c.lastHeatTime = DateTime.Now.AddHours(-3).AddMinutes(-1); c.lastWashing = DateTime.Now.AddDays(-2); }, Bedroom);
		UnityHost.Frames(1);
		Assert.NotNull(GameObject.Find("cyclopass-level-2(Clone)"));
		Assert.Null(GameObject.Find("bedroom_vide"));
		// Three hours away take 0.3 on entry, once: the hourly tick goes on from the hours counted.
		Assert.Equal(0.5f, Bar("Barre-de-faim-2"), 3);
		Assert.Equal(0.5f, Bar("Barre-d-evolution-2"), 3);
		Assert.Equal(1f, GameObject.Find("Level-2").GetComponent<CanvasGroup>().alpha);
		Assert.True(GameObject.Find("Mouches").GetComponent<SpriteRenderer>().enabled);
		Assert.Null(GameObject.Find("Radio Slot"));

		// Without the radio, whose slot is already off, the evolution shows its text.
		SceneBedroom.CurrentCharacter.level = 460f;
		// Level 460 takes the tetrok to evolution 3 within two frames. The level-3 clone replaces
		// the level-2 one, and text bedroom009 shows.
		UnityHost.Frames(2);
		Assert.Equal(3, SceneBedroom.CurrentCharacter.evolution);
		Assert.NotNull(GameObject.Find("cyclopass-level-3(Clone)"));
		Assert.Null(GameObject.Find("cyclopass-level-2(Clone)"));
		Assert.Equal(TextesManager.LoadTexte("bedroom009"), GameObject.Find("TextMessage(Clone)").GetComponentInChildren<Text>().text);
		// A second evolution in the same visit, the flies already off.
		SceneBedroom.CurrentCharacter.level = 760f;
		// Level 760 gives evolution 4.
		UnityHost.Frames(2);
		Assert.NotNull(GameObject.Find("cyclopass-level-4(Clone)"));

		// A day away counts its 24 hours.
		InventoryManager.Instance.AddToInventory(2700, 1);
		// Twenty-four hours away from hunger 0.8 ends at the 0.01 floor. Item 2700, added above,
		// keeps the Radio Slot.
		Enter("cyclopass", 3, c => { c.hunger = 0.8f; c.lastHeatTime = DateTime.Now.AddDays(-1); }, Bedroom);
		Assert.NotNull(GameObject.Find("Radio Slot"));
		Assert.Equal(0.01f, Bar("Barre-de-faim-3"), 3);
	}

	[Fact]
	public void TheBedroomVariantShowsTheEndingOnce ()
	{
		Load(0, Managers);
		// Item 5100 is held and the cyclopassFinit prefab is registered. After two frames exactly
		// one clone of it exists, and Actions is gone.
		InventoryManager.Instance.AddToInventory(5100, 1);
		UnityHost.Prefab("cyclopassFinit", go => go.AddComponent<SpriteRenderer>());
		Enter("cyclopass", 4, build: Bedroom);
		UnityHost.Frames(2);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "cyclopassFinit(Clone)");
		Assert.Null(GameObject.Find("Actions"));
	}

	[Fact]
	public void RappelerBringsCyclopassBackInTheBedroomVariant ()
	{
		// Away for an hour on the island level, there is no body clone until the recall button's
		// RappelerTetrok runs. That call brings cyclopass back to BEDROOM1_LEVEL, shows its body
		// and leaves scene.rappel false.
		CharactersItem cyclopass = Enter("cyclopass", 1, c => { c.isExcurtion = true; c.lastExcurtion = DateTime.Now.AddHours(-1); c.CurrentPosition = "ILE_LEVEL"; }, Bedroom);
		Assert.Null(GameObject.Find("cyclopass-level-1(Clone)"));
		UnityHost.Frames(1);
		GameObject.Find("Rappeler(Clone)").GetComponent<BoutonFenetre>().RappelerTetrok();
		UnityHost.Frames(1);
		Assert.False(cyclopass.isExcurtion);
		Assert.Equal("BEDROOM1_LEVEL", cyclopass.CurrentPosition);
		Assert.NotNull(GameObject.Find("cyclopass-level-1(Clone)"));
		Assert.False(scene.rappel);
	}

	[Fact]
	public void TheBagInTheBedroomVariantHoldsCyclopasssRewards ()
	{
		Enter("narborok", 1);
		// Thirteen hours away, so the bag waits on entry. Every item held after clicking it must
		// be one of the listed ids or a cyclopass trophy.
		Enter("cyclopass", 1, c => { c.isExcurtion = true; c.lastExcurtion = DateTime.Now.AddHours(-13); }, Bedroom);
		GameObject bag = GameObject.Find("sac(Clone)");
		UnityHost.Click(bag);
		var gained = InventoryManager.Instance.GetItems().Values.Where(i => i.quantity > 0).ToList();
		Assert.NotEmpty(gained);
		Assert.All(gained, item => Assert.True(new long[] { 104, 602, 3304, 2804, 2509, InventoryItemConstants.KEY_ID }.Contains(item.id) || item.category == "trophee-cyclopass", item.itemName));
	}

	[Fact]
	public void ChestCompanionsAndCamerasRunTheirFrames ()
	{
		Load(0, Managers);
		// Items 6800, 6900 and 7000 and the companion prefab are in place before entering, with
		// the last wash an hour ago.
		foreach (long fragment in new long[] { 6800, 6900, 7000 }) InventoryManager.Instance.AddToInventory(fragment, 1);
		UnityHost.Prefab("companimalCyclopass", go => { go.AddComponent<Animator>(); go.AddComponent<companimal>(); });
		Enter("cyclopass", 1, c => c.lastWashing = DateTime.Now.AddHours(-1));
		GameObject pet = GameObject.Find("companimalCyclopass(Clone)");
		GameObject walker = Make("Animal", null, typeof(Animator), typeof(animations));
		GameObject chest = Make("Coffre", null, typeof(Animator), typeof(Fincoffre));
		GameObject decors = GameObject.Find("decors");
		// The decors are 30 wide, and the player stands at x 20, beyond their right half.
		decors.transform.localScale = new Vector3(30f, 10f, 1f);
		GameObject player = GameObject.Find("cyclopass-level-1");
		player.transform.position = new Vector3(20f, 0f, 0f);
		var follow = Camera.main.gameObject.AddComponent<camera_scene>();
		UnityHost.Frames(2);
		Assert.True(GameObject.Find("Mouches").GetComponent<SpriteRenderer>().enabled);
		Assert.False(chest.GetComponent<Animator>().GetBool("cache"));
		Assert.InRange(pet.GetComponent<Animator>().GetInteger("etat"), 0, 4);
		// The expected camera x, 15 - 5 * width / height, is half the decors' width less a view
		// half-width of 5 times the aspect ratio.
		Assert.Equal(15f - 5f * Screen.width / Screen.height, Camera.main.transform.position.x, 3);

		pet.GetComponent<Animator>().Play("marche1");
		float x = pet.transform.position.x;
		// A collision with the left wall during the walk moves the pet 0.04 to the right on the
		// next frame.
		pet.SendMessage("OnCollisionEnter", new Collision(Make("mur g", null, typeof(BoxCollider)).GetComponent<BoxCollider>()));
		UnityHost.Frames(1);
		Assert.Equal(x + 0.04f, pet.transform.position.x, 4);
		// The attente state resets mange from 4 to 0, and clicking the walker leaves its click
		// flag false.
		walker.GetComponent<Animator>().SetInteger("mange", 4);
		walker.GetComponent<Animator>().Play("attente");
		UnityHost.Frames(1);
		Assert.Equal(0, walker.GetComponent<Animator>().GetInteger("mange"));
		UnityHost.Click(walker);
		Assert.False(walker.GetComponent<Animator>().GetBool("click"));

		// The follow camera is removed, and a SceneCameraController is given Fond, 30 wide, as its
		// main renderer.
		UnityEngine.Object.Destroy(follow);
		GameObject fond = Make("Fond", null, typeof(SpriteRenderer));
		fond.transform.localScale = new Vector3(30f, 10f, 1f);
		Camera.main.transform.position = new Vector3(0f, 0f, -10f);
		Set(Camera.main.gameObject.AddComponent<SceneCameraController>(), "mainRenderer", fond.GetComponent<SpriteRenderer>());
		UnityHost.Frames(1);
		// A touch begins at 640, 360 and moves 100 pixels left on each of four frames. After
		// release the camera sits right of 0, and a second later it rests at the same x as the
		// follow camera did.
		Input.touchList.Add(new UnityEngine.Touch { phase = TouchPhase.Began, position = new Vector2(640f, 360f) });
		UnityHost.Frame();
		for (int i = 0; i < 4; i++)
		{
			Input.touchList[0] = new UnityEngine.Touch { phase = TouchPhase.Moved, position = new Vector2(640f - 100f * (i + 1), 360f) };
			UnityHost.Frame();
		}
		Input.touchList.Clear();
		float released = Camera.main.transform.position.x;
		Assert.True(released > 0f);
		UnityHost.Run(1f);
		Assert.Equal(15f - 5f * Screen.width / Screen.height, Camera.main.transform.position.x, 3);
	}
}
