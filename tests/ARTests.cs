/*
 * Tests for the AR book scene, run frame by frame through UnityHost. Book builds the scene's UI,
 * its managers and a tracked book holding two pickable objects and a chest. Open registers that
 * builder under ARScene and enters it from the panorama. Tests then drive it with Track, Press and
 * Release, each of which advances frames so the input is handled before anything is asserted. The
 * checks cover hints, the inventory, character evolution, keys and analytics. Later tests build
 * single objects to check the audio fade, the animation behaviours and the O test key. The Android
 * builder checks dataset copying and the expansion-file popup, with the platform fields set by
 * each test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Vuforia;
using Xunit;
using static Scenes;

// Jobs 20 to 22: AR books, picking items and chests, Android datasets.
public class ARTests : GameTest
{
	/// <summary>
	/// Build index of the AR scene. Open registers Book under this index and loads it, and the
	/// Android tests load it with a different builder.
	/// </summary>
	private const int ARScene = 28;

	/// <summary>
	/// Puts a pickable object under the book at world x, with a Sprite child and a hidden
	/// collectible image on the Canvas. Canvas must already exist, so Book creates it first. The
	/// banana uses a numeric item id with an empty string id, and the tests expect it to land in
	/// the inventory. The cyclopass uses 0 with a string id, and the tests expect it to raise that
	/// character's evolution instead.
	/// </summary>
	private static GameObject Pickable (GameObject book, string name, long itemId, string stringId, float x)
	{
		GameObject pickable = Make(name, book, typeof(BoxCollider), typeof(AudioSource), typeof(PickableObject));
		pickable.transform.position = new Vector3(x, 0f, 0f);
		Make("Sprite", pickable, typeof(SpriteRenderer));
		var pick = pickable.GetComponent<PickableObject>();
		pick.itemId = itemId;
		pick.stringId = stringId;
		GameObject collectible = Make("Collectible" + name, GameObject.Find("Canvas"), typeof(RectTransform), typeof(Image), typeof(CollectibleItem));
		collectible.SetActive(false);
		pick.collectibleRef = collectible.GetComponent<CollectibleItem>();
		return pickable;
	}

	/// <summary>
	/// Scene builder for ARScene. UI field references are wired by name with Set, so a renamed
	/// field there breaks only at run time. Object names matter too, because the tests look them up
	/// with GameObject.Find.
	/// </summary>
	private static void Book ()
	{
		Managers();
		// The MainCamera tag lets Camera.main in ScreenOf find this camera. At z -10 it faces the
		// objects at z 0.
		GameObject camera = Tagged("Main Camera", null, "MainCamera", typeof(Camera));
		camera.transform.position = new Vector3(0f, 0f, -10f);
		Make("_TargetManager", null, typeof(TargetManager));
		GameObject canvas = Make("Canvas", null);
		GameObject chest = Make("Coffre", canvas, typeof(RectTransform), typeof(Image), typeof(UIChest));
		Set(chest.GetComponent<UIChest>(), "spriteOpened", new Sprite { name = "spriteOpened" });
		Set(chest.GetComponent<UIChest>(), "spriteClosed", new Sprite { name = "spriteClosed" });
		// The chest sits at screen point (1100, 100). The tests release dragged objects at or near
		// this point to drop them in it.
		chest.transform.position = new Vector3(1100f, 100f, 0f);
		Make("Receveur", canvas, typeof(Animator), typeof(InventoryReceiverAnimation));
		GameObject keys = Make("Cles", canvas, typeof(UIKeyIndicator));
		Set(keys.GetComponent<UIKeyIndicator>(), "keyText", Make("Nombre", keys, typeof(Text)).GetComponent<Text>());

		GameObject hint = Make("Indice", canvas, typeof(Animator), typeof(UIMessagePanel));
		Make("Texte", hint, typeof(Text));
		Set(hint.GetComponent<UIMessagePanel>(), "itemImage", Make("Objet", hint, typeof(Image)).GetComponent<Image>());
		Set(hint.GetComponent<UIMessagePanel>(), "backgroundImage", Make("Fond", hint, typeof(Image)).GetComponent<Image>());
		GameObject chestPanel = Make("PanneauCoffre", canvas, typeof(Animator), typeof(UIChestMessagePanel));
		Make("Texte", chestPanel, typeof(Text));
		GameObject buttons = Make("Boutons", chestPanel);
		var chestMessage = chestPanel.GetComponent<UIChestMessagePanel>();
		Set(chestMessage, "buttonLayer", buttons);
		Set(chestMessage, "yesButton", Make("Oui", buttons, typeof(Button)).GetComponent<Button>());
		Set(chestMessage, "noButton", Make("Non", buttons, typeof(Button)).GetComponent<Button>());
		var ui = Make("ARUIManager", null, typeof(ARUIManager)).GetComponent<ARUIManager>();
		Set(ui, "hintMsgPanel", hint.GetComponent<UIMessagePanel>());
		Set(ui, "chestMsgPanel", chestMessage);
		// Each sprite is named after its field, so tests can tell which one a UI element shows by
		// comparing names, as with cycloPetSprite later.
		foreach (string sprite in new[] { "defaultSprite", "cameraSprite", "foodBagSprite", "cycloPetSprite", "cyclopassSprite" }) Set(ui, sprite, new Sprite { name = sprite });

		// Its TrackableBehaviour status is what Track changes. Both pickables and the chest are
		// children, so they follow its tracking state.
		GameObject book = Make("Livre", null, typeof(TrackableBehaviour), typeof(BookTrackableEventHandler));
		Pickable(book, "Banane", 104, "", -3f);
		Pickable(book, "Cyclopass", 0, "cyclopass", 0f);
		GameObject box = Make("Coffre livre", book, typeof(BoxCollider), typeof(PickableChest));
		box.transform.position = new Vector3(3f, 0f, 0f);
		// The chest's id is also the item the tests expect in the inventory after it is opened
		// with a key.
		Set(box.GetComponent<PickableChest>(), "chestId", 2700L);
	}

	private static void Open ()
	{
		// Scene 0 loads first so the managers exist. One frame lets them start before the AR
		// scene's builder is registered.
		Load(0, Managers);
		UnityHost.Frames(1);
		UnityHost.scenes[ARScene] = Book;
		// Scene 25 is given an empty builder. That way leaving the AR scene in later tests can
		// load it without building anything.
		UnityHost.scenes[25] = () => { };
		// From the panorama, through EMPTY: the AR scene is counted under the level left.
		UnityHost.LoadScene(1);
		UnityHost.LoadScene(25);
		UnityHost.LoadScene(ARScene);
		UnityHost.Frames(1);
	}

	/// <summary>
	/// Reads the first Text under the hint panel, which is where the hint messages appear.
	/// </summary>
	private static string Hint ()
	{
		return GameObject.Find("Indice").GetComponentInChildren<Text>().text;
	}

	/// <summary>
	/// Sets the book's tracking status, then runs one second so the handler and any fades or hints
	/// that follow have finished.
	/// </summary>
	private static void Track (TrackableBehaviour.Status status)
	{
		GameObject.Find("Livre").GetComponent<TrackableBehaviour>().SetStatus(status);
		UnityHost.Run(1f);
	}

	private static void Press (Vector3 screen)
	{
		// Sets the mouse position and holds button 0 down for one frame. This is enough for a
		// pickable under the pointer to start a drag.
		Input.mousePosition = screen;
		Input.SetMouseButton(0, true);
		UnityHost.Frame();
	}

	private static void Release (Vector3 screen)
	{
		// Moves the pointer first and runs a frame while still pressed, so a drag follows it to
		// the drop point. Only then is the button let go, with another frame to process the
		// release.
		Input.mousePosition = screen;
		UnityHost.Frame();
		Input.SetMouseButton(0, false);
		UnityHost.Frame();
	}

	private static Vector3 ScreenOf (string name)
	{
		// Converts an object's world position to a screen point through the main camera, so
		// presses land on it.
		return Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
	}

	[Fact]
	public void FindingTheBookShowsItsObjectsAndTheHintsShowOnce ()
	{
		Open();
		SpriteRenderer sprite = GameObject.Find("Livre/Banane/Sprite").GetComponent<SpriteRenderer>();
		// Before the book is tracked, its objects' sprites stay hidden.
		Assert.False(sprite.enabled);
		// The welcome hint appears on its own after 1.5 seconds, before any tracking.
		UnityHost.Run(1.5f);
		Assert.Equal(TextesManager.LoadTexte("AR_welcome_msg"), Hint());
		bool? tracked = null;
		// Records the last value raised by the static tracking event: true when the book is found,
		// false when it is lost.
		BookTrackableEventHandler.onTrackingChanged += t => tracked = t;

		Track(TrackableBehaviour.Status.TRACKED);
		Assert.True(tracked);
		Assert.True(sprite.enabled);
		Assert.Equal(1f, sprite.color.a, 3);
		Assert.Equal(TextesManager.LoadTexte("AR_tracking_hint_msg"), Hint());

		Track(TrackableBehaviour.Status.NOT_FOUND);
		Assert.False(tracked);
		Assert.False(sprite.enabled);
		// The tracking hint is hidden by hand here. Tracking the book again must not show it a
		// second time.
		GameObject.Find("Indice").GetComponent<UIMessagePanel>().Show(false);
		Track(TrackableBehaviour.Status.TRACKED);
		Assert.False(GameObject.Find("Indice").GetComponent<UIMessagePanel>().isShown);

		// Leaving through scene 25 and coming back still leaves the hint hidden, so the once-only
		// rule holds across visits.
		UnityHost.LoadScene(25);
		UnityHost.LoadScene(ARScene);
		UnityHost.Run(2f);
		Assert.False(GameObject.Find("Indice").GetComponent<UIMessagePanel>().isShown);
	}

	[Fact]
	public void CarryingAnObjectToTheChestAddsItAndItFadesOut ()
	{
		Open();
		Track(TrackableBehaviour.Status.TRACKED);
		GameObject banana = GameObject.Find("Livre/Banane");
		Press(ScreenOf("Livre/Banane"));
		// Pressing on the banana starts a drag. It also shows the receiver animation and activates
		// the banana's collectible.
		Assert.Equal(TargetManager.State.DRAG, TargetManager.Instance.GetState());
		Assert.True(GameObject.Find("Receveur").GetComponent<Animator>().GetBool("show"));
		GameObject carried = GameObject.Find("CollectibleBanane");
		Assert.NotNull(carried);
		UnityHost.Frames(1);
		// One frame into the drag, the UI chest shows its opened sprite.
		Assert.Equal("spriteOpened", GameObject.Find("Coffre").GetComponent<Image>().sprite.name);

		// Dropping on the UI chest's position ends the drag and adds one of item 104. It also
		// hides the collectible and the receiver, and shows an item message.
		Release(new Vector3(1100f, 100f, 0f));
		Assert.Equal(TargetManager.State.NONE, TargetManager.Instance.GetState());
		Assert.Equal(1, InventoryManager.Instance.GetItemQuantity(104));
		Assert.False(carried.activeSelf);
		Assert.False(GameObject.Find("Receveur").GetComponent<Animator>().GetBool("show"));
		Assert.Equal("Tu as trouvé 1 Bananes ! Rangé dans ton sac de nourriture.", Hint());
		UnityHost.Run(1.5f);
		// After 1.5 seconds the picked banana has faded out and been deactivated.
		Assert.False(banana.activeSelf);

		Press(ScreenOf("Livre/Cyclopass"));
		// Dropped at (500, 600), far from the chest: nothing is collected, and the cyclopass shows
		// again on the book.
		Release(new Vector3(500f, 600f, 0f));
		Assert.Equal(0, CharactersManager.RecupCharacter("cyclopass").evolution);
		Assert.True(GameObject.Find("Livre/Cyclopass/Sprite").GetComponent<SpriteRenderer>().enabled);
		Press(ScreenOf("Livre/Cyclopass"));
		// (1090, 90) is 10 pixels off the chest's point and still counts as a drop on it. The
		// cyclopass's evolution goes from 0 to 1.
		Release(new Vector3(1090f, 90f, 0f));
		Assert.Equal(1, CharactersManager.RecupCharacter("cyclopass").evolution);
		UnityHost.Run(1f);
		Assert.Equal(TextesManager.LoadTexte("AR_cyclopass_hint_msg"), Hint());

		UnityHost.LoadScene(25);
		// Leaving for scene 25 sends a report. The test expects one target found, one picked
		// object and one picked tetrok for this visit.
		var report = Analytics.sent.Last().Value;
		Assert.Equal(1, report[AnalyticsManager.ANALYTICS_SCENE_AR_NB_TARGETS]);
		Assert.Equal(1, report[AnalyticsManager.ANALYTICS_SCENE_AR_NB_PICKED_OBJECTS]);
		Assert.Equal(1, report[AnalyticsManager.ANALYTICS_SCENE_AR_NB_PICKED_TETROK]);
	}

	[Fact]
	public void WhileTheBookIsLostNothingOfItCanBeTapped ()
	{
		Open();
		Track(TrackableBehaviour.Status.TRACKED);
		Track(TrackableBehaviour.Status.NOT_FOUND);
		// With the book lost, pressing where the banana was starts no drag.
		Press(ScreenOf("Livre/Banane"));
		Assert.Equal(TargetManager.State.NONE, TargetManager.Instance.GetState());
		Release(ScreenOf("Livre/Banane"));
		Press(ScreenOf("Livre/Coffre livre"));
		Release(ScreenOf("Livre/Coffre livre"));
		UnityHost.Run(1f);
		// A tap on the lost chest opens no chest panel either.
		Assert.False(GameObject.Find("PanneauCoffre").GetComponent<UIChestMessagePanel>().isShown);

		Track(TrackableBehaviour.Status.TRACKED);
		// Once tracking is back, the same press starts a drag again.
		Press(ScreenOf("Livre/Banane"));
		Assert.Equal(TargetManager.State.DRAG, TargetManager.Instance.GetState());
	}

	[Fact]
	public void AnItemDroppedOnTheChestCantBePickedAgain ()
	{
		Open();
		Track(TrackableBehaviour.Status.TRACKED);
		Press(ScreenOf("Livre/Banane"));
		Release(new Vector3(1100f, 100f, 0f));
		// The banana was already dropped in the chest, so a second press starts no drag. A second
		// drop leaves the quantity at 1.
		Press(ScreenOf("Livre/Banane"));
		Assert.Equal(TargetManager.State.NONE, TargetManager.Instance.GetState());
		Release(new Vector3(1100f, 100f, 0f));
		Assert.Equal(1, InventoryManager.Instance.GetItemQuantity(104));
	}

	[Fact]
	public void AnOwnedTetrokDroppedAgainIsNotEvolvedAgain ()
	{
		// Two full visits, each with its own Open. The second drop of an owned cyclopass keeps its
		// evolution at 1 instead of raising it to 2.
		for (int visit = 1; visit <= 2; visit++)
		{
			Open();
			Track(TrackableBehaviour.Status.TRACKED);
			Press(ScreenOf("Livre/Cyclopass"));
			Release(new Vector3(1100f, 100f, 0f));
			Assert.Equal(1, CharactersManager.RecupCharacter("cyclopass").evolution);
		}
	}

	[Fact]
	public void ChestAsksForAKeyOffersToOpenOrSaysItIsOwned ()
	{
		Open();
		Track(TrackableBehaviour.Status.TRACKED);
		GameObject chestPanel = GameObject.Find("PanneauCoffre");
		Press(ScreenOf("Livre/Coffre livre"));
		Release(ScreenOf("Livre/Coffre livre"));
		UnityHost.Run(1f);
		// With no key, tapping the chest shows the no-key text. The button layer stays inactive,
		// so Find returns null.
		Assert.Equal(TextesManager.LoadTexte("AR_chest_no_key_msg"), chestPanel.GetComponentInChildren<Text>().text);
		Assert.Null(GameObject.Find("Boutons"));

		InventoryManager.Instance.AddToInventory(InventoryItemConstants.KEY_ID, 2);
		// The key indicator follows the inventory and shows "x" followed by the number of keys.
		Assert.Equal("x2", GameObject.Find("Cles").GetComponentInChildren<Text>().text);
		Press(ScreenOf("Livre/Coffre livre"));
		Release(ScreenOf("Livre/Coffre livre"));
		UnityHost.Run(1f);
		Assert.Equal(TextesManager.LoadTexte("AR_chest_key_msg"), chestPanel.GetComponentInChildren<Text>().text);
		// With two keys, the chest offers to open. Pressing yes adds item 2700 and spends one key,
		// so the count goes from x2 to x1.
		GameObject.Find("Oui").GetComponent<Button>().Press();
		Assert.Equal(1, InventoryManager.Instance.GetItemQuantity(2700));
		Assert.Equal("x1", GameObject.Find("Cles").GetComponentInChildren<Text>().text);

		// What the chest gave is kept at the next start.
		UnityHost.Quit();
		// A fresh player start after quitting: the checks below read state that was saved before
		// Quit.
		StartPlayer();
		Open();
		Track(TrackableBehaviour.Status.TRACKED);
		chestPanel = GameObject.Find("PanneauCoffre");
		Assert.Equal(1, InventoryManager.Instance.GetItemQuantity(2700));
		Assert.Equal(1, InventoryManager.Instance.GetItemQuantity(InventoryItemConstants.KEY_ID));
		Press(ScreenOf("Livre/Coffre livre"));
		Release(ScreenOf("Livre/Coffre livre"));
		UnityHost.Run(1f);
		// A chest whose item is already owned shows the owned text and no buttons, even with a key
		// left.
		Assert.Equal(TextesManager.LoadTexte("AR_chest_owned_msg"), chestPanel.GetComponentInChildren<Text>().text);
		Assert.Null(GameObject.Find("Boutons"));
	}

	[Fact]
	public void PetFragmentsGetTheirOwnHintWithTheirPetIcon ()
	{
		Open();
		UnityHost.Run(2f);
		// Adding item 6900 after the welcome hint has had time to show brings up the pet hint.
		// That hint uses the cycloPet sprite as its background, and the test expects the pref
		// under ARUIManager.ITEM_MSG_PREF + 69 to be set to 1.
		InventoryManager.Instance.AddToInventory(6900, 1);
		UnityHost.Run(1f);
		Assert.Equal(TextesManager.LoadTexte("AR_pet_hint_msg"), Hint());
		Image background = GameObject.Find("Indice/Fond").GetComponent<Image>();
		Assert.Equal("cycloPetSprite", background.sprite.name);
		Assert.True(background.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt(ARUIManager.ITEM_MSG_PREF + 69));
	}

	[Fact]
	public void AudioFadesInAndTheAnimationsPickTheirNextMove ()
	{
		GameObject sound = Make("Ambiance", null, typeof(AudioSource), typeof(ARAudioFade));
		// The ambience volume starts at 0. It is part-way up after one second and at 1 after 2.5
		// seconds.
		Assert.Equal(0f, sound.GetComponent<AudioSource>().volume);
		UnityHost.Run(1f);
		Assert.InRange(sound.GetComponent<AudioSource>().volume, 0.1f, 0.99f);
		UnityHost.Run(1.5f);
		Assert.Equal(1f, sound.GetComponent<AudioSource>().volume, 3);

		GameObject blizzard = Make("Blizzard", null, typeof(Animator), typeof(BlizzardRandomSize));
		Animator animator = blizzard.GetComponent<Animator>();
		UnityHost.Run(0.9f);
		// The blizzard has not set PlayCloud within 0.9 seconds, but has within 2.1 seconds in
		// total.
		Assert.False(animator.IsTriggerSet("PlayCloud"));
		UnityHost.Run(1.2f);
		Assert.True(animator.IsTriggerSet("PlayCloud"));
		animator.ResetTrigger("PlayCloud");
		// Calling the exit callback of a new state behaviour rearms the blizzard. PlayCloud is
		// then set again within 2.1 seconds of the trigger being reset.
		ScriptableObject.CreateInstance<RandomBlizzardStateBehaviour>().OnStateMachineExit(animator, 0);
		UnityHost.Run(2.1f);
		Assert.True(animator.IsTriggerSet("PlayCloud"));

		var wait = ScriptableObject.CreateInstance<RandomCycloWaitStateBehaviour>();
		// Enters the wait state 200 times on the same animator and records each WaitIndex. Only 0
		// and 1 may appear, HasWalked is set, and no value may appear three times in a row (for
		// example, 0, 0, 0).
		var picks = Enumerable.Range(0, 200).Select(i => { wait.OnStateMachineEnter(animator, 0); return animator.GetInteger("WaitIndex"); }).ToList();
		Assert.True(animator.GetBool("HasWalked"));
		Assert.Equal(new[] { 0, 1 }, picks.Distinct().OrderBy(p => p));
		Assert.DoesNotContain(Enumerable.Range(2, 198), i => picks[i] == picks[i - 1] && picks[i] == picks[i - 2]);
	}

	[Fact]
	public void TestKeyOScalesUpACollectibleAtTheMouse ()
	{
		GameObject container = Make("Conteneur", null, typeof(CanvasRenderer));
		GameObject prefab = UnityHost.Prefab("Test", go => { go.AddComponent<RectTransform>(); go.AddComponent<CollectibleItem>(); });
		var test = Make("Test inventaire", null, typeof(TestInventory)).GetComponent<TestInventory>();
		test.collectibleContainer = container.GetComponent<CanvasRenderer>();
		test.collectibleTest = prefab.GetComponent<CollectibleItem>();
		Input.mousePosition = new Vector3(300f, 200f, 0f);
		// Pressing O creates a collectible under the container at the mouse point. It starts below
		// half scale and grows to full scale within a second.
		Input.PressKey(KeyCode.O);
		UnityHost.Frame();
		Transform made = container.transform.GetChild(0);
		Assert.Equal(new Vector3(300f, 200f, 0f), made.position);
		Assert.True(made.localScale.x < 0.5f);
		UnityHost.Run(1f);
		Assert.Equal(Vector3.one, made.localScale);
	}

	/// <summary>
	/// Builder for ARScene used by the Android tests: the two downloaders, the OBB popup with its
	/// yes button, and a book selector holding two buttons.
	/// </summary>
	private static void Android ()
	{
		Make("Extracteur", null, typeof(AndroidVuforiaDatasetExtractor));
		Make("Telechargeur", null, typeof(AndroidExpansionFilesDownloader));
		GameObject popup = Make("OBB", null, typeof(Animator), typeof(UIOBBDownloader));
		Set(popup.GetComponent<UIOBBDownloader>(), "yesButton", Make("Oui", popup, typeof(Button)).GetComponent<Button>());
		var books = Make("Livres", null, typeof(ARBookSelectionEnabler)).GetComponent<ARBookSelectionEnabler>();
		// The scene holds the book buttons off.
		Button[] buttons = { Make("Cyclopass", null, typeof(Button)).GetComponent<Button>(), Make("Narborok", null, typeof(Button)).GetComponent<Button>() };
		foreach (Button button in buttons) button.interactable = false;
		Set(books, "buttons", buttons);
	}

	[Fact]
	public void OffAndroidTheDownloadersStepAsideAndTheBookButtonsAreOn ()
	{
		// With the platform left as set outside this test, the extractor, the downloader and the
		// popup remove themselves. The book buttons turn on, and the selector disables itself.
		Load(ARScene, Android);
		UnityHost.Frames(1);
		Assert.Null(GameObject.Find("Extracteur"));
		Assert.Null(GameObject.Find("Telechargeur"));
		Assert.Null(GameObject.Find("OBB"));
		Assert.True(GameObject.Find("Cyclopass").GetComponent<Button>().interactable);
		Assert.False(GameObject.Find("Livres").GetComponent<ARBookSelectionEnabler>().enabled);
	}

	[Fact]
	public void OnAndroidTheDatasetsAreCopiedForANewVersionAndTheBooksOpen ()
	{
		Application.platform = RuntimePlatform.Android;
		string root = Path.Combine(saveFolder, "device");
		// dataPath points at a main.13 expansion file named after the package. The QCAR folder
		// under streamingAssetsPath holds a .dat and a .xml file for each of four books.
		Application.dataPath = Path.Combine(root, "main.13.com.tetrok.obb");
		Application.streamingAssetsPath = Path.Combine(root, "assets");
		Directory.CreateDirectory(Path.Combine(root, "assets", "QCAR"));
		foreach (string book in new[] { "cyclopass", "narborok", "kryzelif", "covers" })
		{
			File.WriteAllText(Path.Combine(root, "assets", "QCAR", "db_tetrok_" + book + ".dat"), book + " v13");
			File.WriteAllText(Path.Combine(root, "assets", "QCAR", "db_tetrok_" + book + ".xml"), "<" + book + "/>");
		}
		string obb = Path.Combine(saveFolder, "obb");
		Directory.CreateDirectory(obb);
		// Two main expansion files, versions 12 and 13. The test expects only the one for the
		// current version to remain.
		File.WriteAllText(Path.Combine(obb, "main.12.com.tetrok.obb"), "old");
		File.WriteAllText(Path.Combine(obb, "main.13.com.tetrok.obb"), "new");
		AndroidJavaObject.values["getPackageName"] = "com.tetrok";
		AndroidJavaObject.values["versionCode"] = 13;
		// The saved version code 12 is lower than the package's 13, and that triggers the copy.
		PlayerPrefs.SetInt("bundleVersionCode", 12);

		Load(ARScene, Android);
		Assert.False(GameObject.Find("Cyclopass").GetComponent<Button>().interactable);
		// The book buttons stay off until the copy is done. Three frames are enough for the copy
		// to finish: 4 books times 2 files gives 8 files in saveFolder/QCAR. The saved version
		// then becomes 13, and the buttons turn on.
		UnityHost.Frames(3);
		Assert.Equal("narborok v13", File.ReadAllText(Path.Combine(saveFolder, "QCAR", "db_tetrok_narborok.dat")));
		Assert.Equal(8, Directory.GetFiles(Path.Combine(saveFolder, "QCAR")).Length);
		Assert.Equal(13, PlayerPrefs.GetInt("bundleVersionCode"));
		Assert.Equal(new[] { "main.13.com.tetrok.obb" }, Directory.GetFiles(obb).Select(Path.GetFileName));
		Assert.True(GameObject.Find("Cyclopass").GetComponent<Button>().interactable);
		// After the copy, the popup asks whether to fetch the expansion files, and yes requests
		// the download.
		Assert.True(GameObject.Find("OBB").GetComponent<Animator>().GetBool("show"));

		GameObject.Find("Oui").GetComponent<Button>().Press();
		Assert.True(GooglePlayDownloader.fetchRequested);
		// Once a patch file for the current version exists, loading the scene again removes the
		// popup.
		File.WriteAllText(Path.Combine(obb, "patch.13.com.tetrok.obb"), "patch");
		Load(ARScene, Android);
		UnityHost.Frames(1);
		Assert.Null(GameObject.Find("OBB"));
	}
}
