/*
 * Plays the garden, the well and the lake through their own scripts: dragging seeds into holes,
 * drawing water with the can and fishing with the rod and bobber. Enter loads the managers, lets a
 * test change characters or inventory, saves both, then loads the level through a scene builder;
 * Outdoor gives every builder the same canvas, camera, inventory lists and wild tetrok prefabs.
 * Tests read the on-screen texts through Messages and clear them with CloseMessages, then check
 * holes, inventory quantities, prefs and animator flags.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Jobs 15 to 17: garden, well, lake.
public class OutdoorTests : GameTest
{
	/// <summary>
	/// The score argument names the Text each scene uses (Score0, Score2, Score3); the camera sits
	/// at z -10, in front of the z 0 holes, so WorldToScreenPoint can aim drags.
	/// </summary>
	private static void Outdoor (string score)
	{
		Managers();
		TextMessagePrefab();
		Make("CanvasPrincipal", null);
		Make("MainPanel", null, typeof(RectTransform));
		Make(score, null, typeof(Text));
		Make("Barre-de-sante", null, typeof(Scrollbar));
		Tagged("Main Camera", null, "MainCamera", typeof(Camera)).transform.position = new Vector3(0f, 0f, -10f);
		FruitPrefabs();
		InventoryList("ScrollRectFood", InventoryItemConstants.CAT_FOOD);
		InventoryList("ScrollRectGraine", InventoryItemConstants.CAT_SEED);
		foreach (string wild in new[] { "epouvante", "bubbledrok" }) UnityHost.Prefab(wild, go => go.AddComponent<SpriteRenderer>());
	}

	/// <summary>
	/// Four holes at y -2 and x = -6 + 3i for i = 1 to 4, that is -3, 0, 3 and 6, each with a plant
	/// child holding a collider, plus a clock text per hole.
	/// </summary>
	private static void Garden ()
	{
		Outdoor("Score0");
		Make("Scores", null);
		for (int i = 1; i <= 4; i++)
		{
			GameObject hole = Make("Troue-" + i, null, typeof(SpriteRenderer));
			hole.transform.position = new Vector3(-6f + 3f * i, -2f, 0f);
			Make("plantes" + i, hole, typeof(SpriteRenderer), typeof(BoxCollider));
			Make("horloge" + i, null, typeof(TextMesh));
		}
		Make("potager", null, typeof(SceneJardin));
		foreach (string answer in new[] { "ouiPlanter", "nonPlanter" }) UnityHost.Prefab(answer, go => go.AddComponent<BoutonFenetre>());
	}

	/// <summary>
	/// What setUp changes is saved before LoadLevel, so the level reads it from the save.
	/// </summary>
	private static void Enter (int level, Action scene, Action setUp = null)
	{
		Load(0, Managers);
		UnityHost.Frames(1);
		if (setUp != null) setUp();
		CharactersManager.SaveCharacters();
		InventoryManager.Instance.PersistInventory();
		LoadLevel((LoadingManager.Level)level, scene);
	}

	/// <summary>
	/// Texts of every TextMessage clone present, in FindObjectsOfType order.
	/// </summary>
	private static string[] Messages ()
	{
		return UnityEngine.Object.FindObjectsOfType<CanvasGroup>().Where(g => g.name == "TextMessage(Clone)").Select(g => g.GetComponentInChildren<Text>().text).ToArray();
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so one frame runs before anything is looked up
	/// again.
	/// </summary>
	private static void CloseMessages ()
	{
		foreach (CanvasGroup message in UnityEngine.Object.FindObjectsOfType<CanvasGroup>().Where(g => g.name == "TextMessage(Clone)")) UnityEngine.Object.Destroy(message.gameObject);
		UnityHost.Frames(1);
	}

	/// <summary>
	/// Drags the first slot's second child to a point 10 px right of and 10 px below the hole's
	/// screen position.
	/// </summary>
	private static void DragSeedTo (string hole)
	{
		GameObject seed = GameObject.Find("ScrollRectGraine/Liste").transform.GetChild(0).GetChild(1).gameObject;
		Vector2 target = Camera.main.WorldToScreenPoint(GameObject.Find(hole).transform.position);
		EventSystem.Drag(seed, seed.transform.position, target + new Vector2(10f, -10f), null);
	}

	[Fact]
	public void PlantingASeedFromTheInventoryGrowsItAndItsHarvestGivesFruit ()
	{
		// With two of item 8100 in stock, the first visit shows only jardin001 and removes the
		// Scores object.
		Enter(6, Garden, () => InventoryManager.Instance.AddToInventory(8100, 2));
		Assert.Equal(TextesManager.LoadTexte("jardin001"), Messages().Single());
		Assert.Null(GameObject.Find("Scores"));
		CloseMessages();

		// Answering yes plants: the hole is taken, one of the two seeds is used, the sprite is
		// stage 1 and the clock starts at 59 minutes.
		DragSeedTo("Troue-2");
		Assert.Equal("Veux-tu planter Graine de banane ici ?", Messages().Single());
		UnityHost.Run(1f);
		GameObject.Find("ouiPlanter(Clone)").GetComponent<BoutonFenetre>().OuiPlanter();
		UnityHost.Run(1f);
		Assert.Empty(Messages());
		holesItems hole = holesManager.curHolesItems.Single(h => h.id == "Troue-2");
		Assert.False(hole.libre);
		Assert.Equal("Graine de banane", hole.plante);
		Assert.Equal(1, InventoryManager.Instance.GetItemQuantity(8100));
		Assert.Equal("Jardin/Graine de banane_stade1", GameObject.Find("Troue-2").GetComponent<SpriteRenderer>().sprite.name);
		Assert.StartsWith("59min", GameObject.Find("horloge2").GetComponent<TextMesh>().text);

		// A planting date 40 minutes back gives stage 2; 61 minutes back gives stage 3 and the
		// harvest text.
		hole.plantationDate = DateTime.Now.AddMinutes(-40);
		UnityHost.Frames(1);
		Assert.Equal("Jardin/Graine de banane_stade2", GameObject.Find("Troue-2").GetComponent<SpriteRenderer>().sprite.name);
		hole.plantationDate = DateTime.Now.AddMinutes(-61);
		UnityHost.Frames(1);
		Assert.Equal("Jardin/Graine de banane_stade3", GameObject.Find("Troue-2").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("tu peux\r\n récolter", GameObject.Find("horloge2").GetComponent<TextMesh>().text);

		// Clicking the ripe plant gives one of item 104, frees the hole, removes the plantes
		// component, blanks the clock and adds a Bananes slot to the food list.
		UnityHost.Click(GameObject.Find("plantes2"));
		UnityHost.Run(1f);
		Assert.Equal(1, InventoryManager.Instance.GetItemQuantity(104));
		Assert.True(holesManager.curHolesItems.Single(h => h.id == "Troue-2").libre);
		Assert.Null(GameObject.Find("plantes2").GetComponent<plantes>());
		Assert.Equal(" ", GameObject.Find("horloge2").GetComponent<TextMesh>().text);
		Assert.NotNull(GameObject.Find("ScrollRectFood/Liste/Slot(Clone)/Bananes"));
	}

	[Fact]
	public void ATakenHoleSaysSoAndNoKeepsTheSeed ()
	{
		// Hole 1 is taken before entering, so a drag there shows jardin003 instead of asking.
		Enter(6, Garden, () =>
		{
			InventoryManager.Instance.AddToInventory(8500, 2);
			holesManager.LoadHoles();
			holesManager.curHolesItems[0].libre = false;
			holesManager.curHolesItems[0].plante = "Graine d'orange";
			holesManager.curHolesItems[0].plantationDate = DateTime.Now;
			holesManager.SaveHoles();
		});
		CloseMessages();
		DragSeedTo("Troue-1");
		Assert.Equal(TextesManager.LoadTexte("jardin003"), Messages().Single());
		CloseMessages();
		// afficheText is set to true before the drag onto hole 3, which then shows the yes/no
		// prefabs.
		GameObject.Find("potager").GetComponent<SceneJardin>().afficheText = true;

		DragSeedTo("Troue-3");
		UnityHost.Frames(1);
		// No leaves hole 3 free, keeps both seeds and empties the scene's Graine.
		GameObject.Find("nonPlanter(Clone)").GetComponent<BoutonFenetre>().NonPlanter();
		UnityHost.Run(1f);
		Assert.Empty(Messages());
		Assert.True(holesManager.curHolesItems[2].libre);
		Assert.Equal(2, InventoryManager.Instance.GetItemQuantity(8500));
		Assert.Empty(GameObject.Find("potager").GetComponent<SceneJardin>().Graine);
	}

	[Fact]
	public void CapturedEpouvanteStandsInTheGardenAndDoublesTheHarvest ()
	{
		// Hole 4 was planted two hours back, past the hour of growth, so its plant is ripe when
		// the garden opens.
		Enter(6, Garden, () =>
		{
			CharactersManager.RecupCharacter("epouvante").isCapture = true;
			holesManager.LoadHoles();
			holesManager.curHolesItems[3].libre = false;
			holesManager.curHolesItems[3].plante = "Graine de pomme";
			holesManager.curHolesItems[3].plantationDate = DateTime.Now.AddHours(-2);
			holesManager.SaveHoles();
		});
		// The captured epouvante is spawned, the health bar is removed and jardin006 is the only
		// message.
		Assert.NotNull(GameObject.Find("epouvante(Clone)"));
		Assert.Null(GameObject.Find("Barre-de-sante"));
		Assert.Equal(new[] { TextesManager.LoadTexte("jardin006") }, Messages());
		Assert.StartsWith("Epouvante garde ton jardin", Messages()[0]);
		UnityHost.Frames(1);

		// With epouvante present, one harvest gives 2 or 3 of item 1204.
		UnityHost.Click(GameObject.Find("plantes4"));
		Assert.InRange(InventoryManager.Instance.GetItemQuantity(1204), 2, 3);

		// After two more visits jardin006 is no longer shown.
		for (int visit = 0; visit < 2; visit++)
		{
			Load(6, Garden);
			UnityHost.Frames(1);
		}
		Assert.DoesNotContain(TextesManager.LoadTexte("jardin006"), Messages());
	}

	private static void Well ()
	{
		Outdoor("Score2");
		Make("Puits", null, typeof(ScenePuits));
		GameObject can = Make("Arrosoir", null, typeof(Animator), typeof(BoxCollider), typeof(arrosoir));
		can.GetComponent<Animator>().AddBehaviour("arrose", ScriptableObject.CreateInstance<WateringCanWellBehaviour>());
	}

	/// <summary>A tap on the watering can; its animation plays and ends as its animator would.</summary>
	private static bool Water ()
	{
		GameObject can = GameObject.Find("Arrosoir");
		Animator animator = can.GetComponent<Animator>();
		UnityHost.Click(can);
		// No start trigger means the can refused the tap; nothing plays and the tap counts as
		// refused.
		if (!animator.IsTriggerSet("start")) return false;
		// arrose, then attente, are played for a frame each so the behaviour on arrose sees its
		// state begin and end.
		animator.Play("arrose");
		UnityHost.Frames(1);
		animator.Play("attente");
		UnityHost.Frames(1);
		return true;
	}

	[Fact]
	public void WellShowsItsIntrosOnceAndTheCanDrawsWaterThreeTimesAnHour ()
	{
		// The two intros come one at a time: puits001 appears only after puits000 is closed and a
		// frame has run.
		Enter(7, Well, () => InventoryManager.Instance.AddToInventory(8100, 1));
		Assert.Equal(new[] { TextesManager.LoadTexte("puits000") }, Messages());
		CloseMessages();
		UnityHost.Frames(1);
		Assert.Equal(new[] { TextesManager.LoadTexte("puits001") }, Messages());
		CloseMessages();
		// A seed dragged here, with no garden holes, goes back to its slot.
		GameObject seed = GameObject.Find("ScrollRectGraine/Liste").transform.GetChild(0).GetChild(1).gameObject;
		EventSystem.Drag(seed, seed.transform.position, new Vector2(300f, 200f), null);
		UnityHost.Run(1f);
		Assert.Equal(1, InventoryManager.Instance.GetItemQuantity(8100));

		// Three taps draw water and the fourth is refused, each draw adding one of item 7700; the
		// refusal reads 59 minutes.
		Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => Water()).ToArray());
		Assert.Equal(3, InventoryManager.Instance.GetItemQuantity(7700));
		Assert.Contains("Tu as puisé 1 eau !", Messages());
		Assert.Contains(Messages(), m => m.StartsWith("Revient dans 59min"));

		// Loading the well again shows neither intro.
		Load(7, Well);
		UnityHost.Frames(2);
		Assert.Empty(Messages());
	}

	[Fact]
	public void CapturedBubbledrokStandsAtTheWellAndDrawsTwoOrThreeWaters ()
	{
		Enter(7, Well, () => CharactersManager.RecupCharacter("bubbledrok").isCapture = true);
		Assert.NotNull(GameObject.Find("bubbledrok(Clone)"));
		CloseMessages();
		UnityHost.Frames(1);
		CloseMessages();
		// The first draws of these seeds are 5 and 6, on each side of the share, then 0: the hour's three draws.
		foreach (int seed in new[] { 13, 17, 14 })
		{
			// Each seed fixes the random draw, so each of the three draws is checked on a known
			// value.
			UnityEngine.Random.InitState(seed);
			int before = InventoryManager.Instance.GetItemQuantity(7700);
			Water();
			// With bubbledrok present, each draw adds two or three waters instead of one.
			Assert.InRange(InventoryManager.Instance.GetItemQuantity(7700) - before, 2, 3);
		}
		Assert.Contains(Messages(), m => m.StartsWith("Bubbledrok t'aide"));
	}

	private static void Lake ()
	{
		Outdoor("Score3");
		Make("Canne", null, typeof(Animator), typeof(BoxCollider), typeof(Canne)).GetComponent<Animator>().Play("attente0");
		Make("TexteDec", null, typeof(TextMesh));
		Make("poissons", null);
		Make("Bouchon", null, typeof(Animator), typeof(BoxCollider), typeof(Bouchon));
	}

	[Fact]
	public void RodCastsFiveTimesAnHourAndTheBobberGivesThreeFishAfterItsCountdown ()
	{
		Enter(8, Lake);
		GameObject rod = GameObject.Find("Canne");
		// Five casts are counted in LacNbLancer; a sixth leaves it at 5 and shows the 59-minute
		// message.
		for (int cast = 0; cast < 5; cast++) UnityHost.Click(rod);
		Assert.Equal(5, PlayerPrefs.GetInt("LacNbLancer"));
		UnityHost.Click(rod);
		Assert.Equal(5, PlayerPrefs.GetInt("LacNbLancer"));
		Assert.Equal("Les poissons se cachent. Reviens pêcher dans 59 minutes.", Messages().Single());

		// The end of the cast animation starts the bobber's countdown, as the lake's animation does.
		var bobber = GameObject.Find("Bouchon").GetComponent<Bouchon>();
		bobber.decompter = true;
		// At 30 s the countdown text shows 3 and the bobber is not ready; at 63 s it is ready, the
		// rod's pret flag is set and the text asks to reel in.
		UnityHost.Run(30f);
		Assert.StartsWith("Un peu de\r\npatience\r\n3", GameObject.Find("TexteDec").GetComponent<TextMesh>().text);
		Assert.False(bobber.pretb);
		UnityHost.Run(33f);
		Assert.True(bobber.pretb);
		Assert.True(rod.GetComponent<Animator>().GetBool("pret"));
		Assert.Equal("Tu peux\r\nremonter\r\nta ligne.", GameObject.Find("TexteDec").GetComponent<TextMesh>().text);

		// Clicking the ready bobber spawns three fish under poissons, adds three items drawn from
		// the five fish ids, and clears both ready flags.
		UnityHost.Click(bobber.gameObject);
		Assert.Equal(3, GameObject.Find("poissons").transform.childCount);
		Assert.Equal(3, InventoryManager.Instance.GetItems().Values.Sum(i => i.quantity));
		Assert.All(InventoryManager.Instance.GetItems().Values, i => Assert.Contains(i.id, new long[] { 405, 1301, 1802, 3707, 3404 }));
		Assert.False(bobber.pretb);
		Assert.False(rod.GetComponent<Animator>().GetBool("pret"));
	}

	[Fact]
	public void TappingTheBobberDuringItsCountdownStartsItOver ()
	{
		Enter(8, Lake);
		var bobber = GameObject.Find("Bouchon").GetComponent<Bouchon>();
		bobber.decompter = true;
		UnityHost.Run(30f);
		// A tap 30 s in restarts the countdown, so 40 s later the bobber is still not ready and
		// the text shows 2.
		UnityHost.Click(bobber.gameObject);
		UnityHost.Run(40f);
		Assert.False(bobber.pretb);
		Assert.StartsWith("Un peu de\r\npatience\r\n2", GameObject.Find("TexteDec").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void FishStayUnderTenEach ()
	{
		// With each of the five fish already at 10, a catch still spawns three fish, but every
		// quantity stays at 10.
		Enter(8, Lake, () => { foreach (long fish in new long[] { 405, 1301, 1802, 3707, 3404 }) InventoryManager.Instance.AddToInventory(fish, 10); });
		UnityHost.Click(GameObject.Find("Bouchon"));
		Assert.All(InventoryManager.Instance.GetItems().Values, i => Assert.Equal(10, i.quantity));
		Assert.Equal(3, GameObject.Find("poissons").transform.childCount);
	}
}
