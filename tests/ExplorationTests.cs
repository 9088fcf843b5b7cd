/*
 * Tests for the exploration places, the fight and the capture, run frame by frame through
 * UnityHost. Explore loads the managers and moves every wild tetrok to "forest". It then applies
 * the test's setup, saves the characters, and loads a level built by Place, which registers the
 * prefabs the fight instantiates. Fight follows the player's own path: Affronter, then the
 * fighter's button. It then sets both health bars before a strike. Strike holds and releases the
 * fight button, and the tests check the damage, the capture screen, the spent items and the scene
 * loaded next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Jobs 12 to 14: exploration, combat, capture.
public class ExplorationTests : GameTest
{
	/// <summary>An exploration scene (the tree, the grotte...), with the prefabs that the fight instantiates.</summary>
	private static void Place (string place)
	{
		Managers();
		TextMessagePrefab();
		Make("CanvasPrincipal", null);
		Make("MainPanel", null, typeof(RectTransform));
		// The place object is named after the level in lower case and tagged "combat". This name
		// is the position that a wild tetrok must hold to be found here.
		Tagged(place, null, "combat", typeof(SceneExplorations));
		Make("Score0", null, typeof(Text));
		Make("Barre-de-sante", null, typeof(Scrollbar));
		for (int e = 1; e <= 4; e++) Make("Barre-de-sante-" + e, null, typeof(Scrollbar));
		// Sound objects that the fight looks up by name.
		foreach (string sound in new[] { "son-combat", "son-combat-gagne", "avant combat", "combat perdu" }) Make(sound, null, typeof(AudioSource));
		foreach (string wild in new[] { "aquapass", "bubbledrok", "epouvante", "poussifere", "chauvesotrouille" })
		{
			UnityHost.Prefab(wild, go => { go.tag = "enemy"; go.AddComponent<SpriteRenderer>(); });
		}
		// Each tetrok gets a button prefab for each of the levels 1 to 4, plus a fight sprite for
		// each level, under the Charcters/combat path.
		foreach (string id in new[] { "cyclopass", "narborok", "kryzelyf" })
		{
			for (int e = 1; e <= 4; e++)
			{
				UnityHost.Prefab(id + e, go => go.AddComponent<CharactersAsButton>());
				UnityHost.Prefab("Charcters/combat/" + id + "-combat-level-" + e, go => go.AddComponent<SpriteRenderer>());
			}
		}
		UnityHost.Prefab("Charcters/combat/ButtonCombat", go => { go.AddComponent<Button>(); go.AddComponent<BoutonFenetre>(); });
		var mixer = new AudioMixer();
		// The fight prefab: the button carrying combat, the "puissance" gauge, attack animators
		// for both sides, and the damage texts that the tests read.
		UnityHost.Prefab("combat", go =>
		{
			go.AddComponent<CanvasGroup>();
			GameObject button = Make("Bouton", go, typeof(Image), typeof(AudioSource), typeof(combat));
			button.GetComponent<combat>().masterMixer = mixer;
			Make("puissance", go);
			Make("Animator", Make("attaqueplayer", go), typeof(Animator));
			Make("Animator", Make("attaqueenemy", go), typeof(Animator));
			Make("text-point-e", go, typeof(TextMesh), typeof(Animator));
			Make("text-point", go, typeof(TextMesh), typeof(Animator));
		});
		// The capture panel: the Capturer button, a text, and three item images, each with a
		// "non-dispo" marker.
		UnityHost.Prefab("Objects", go =>
		{
			Make("Capturer", go, typeof(Button), typeof(boutonCapture));
			Make("Texte", go, typeof(Text));
			for (int i = 1; i <= 3; i++) { Make("Object" + i, go, typeof(Image)); Make("non-dispo" + i, go); }
		});
		UnityHost.Prefab("retour", go => go.AddComponent<BoutonRetour>());
	}

	private static void Explore (System.Action setUp, LoadingManager.Level level = LoadingManager.Level.ARBRE)
	{
		Load(0, Managers);
		UnityHost.Frames(1);
		// Only tetroks with the category "tetrok_sauvage" move to "forest". None is at the
		// explored place unless setUp moves one there.
		foreach (CharactersItem wild in CharactersManager.curCharactersItems.Where(c => c.category == "tetrok_sauvage")) wild.CurrentPosition = "forest";
		setUp();
		// The setup is saved before the level loads, so the place reads it back. For example,
		// Level.ARBRE becomes "arbre", which matches the position set at the start of the first
		// test.
		CharactersManager.SaveCharacters();
		LoadLevel(level, () => Place(level.ToString().ToLower()));
	}

	private static string Message ()
	{
		// Reads the first Text of the message clone. Where several message clones exist, this is
		// the first one Find returns.
		return GameObject.Find("TextMessage(Clone)").GetComponentInChildren<Text>().text;
	}

	[Fact]
	public void WildTetrokHereOffersTheFightAndAffronterListsTheFighters ()
	{
		Explore(() =>
		{
			CharactersManager.RecupCharacter("aquapass").CurrentPosition = "arbre";
			CharactersManager.EvolCharacter("narborok");
		});
		// A wild aquapass at the place is announced, shown as a clone, and has full health.
		Assert.Equal("Un Aquapass sauvage se cache ici ! Choisis un tétrok pour l'affronter.", Message());
		Assert.NotNull(GameObject.Find("aquapass(Clone)"));
		Assert.Equal(1f, GameObject.Find("Barre-de-sante").GetComponent<Scrollbar>().size);

		GameObject.Find("ButtonCombat(Clone)").GetComponent<BoutonFenetre>().Affronter();
		UnityHost.Run(0.5f);
		Assert.Equal("Avec quel Tétrok veux tu combattre?", Message());
		// The fighter buttons are not there after 0.5 seconds, but are after 1.5 seconds. They are
		// parented to the message, in fight mode, and point at the aquapass.
		Assert.Null(GameObject.Find("narborok1(Clone)"));
		UnityHost.Run(1f);
		var fighter = GameObject.Find("narborok1(Clone)").GetComponent<CharactersAsButton>();
		Assert.True(fighter.combat);
		Assert.Equal("aquapass", fighter.enemy.id);
		Assert.Equal(GameObject.Find("TextMessage(Clone)").transform, fighter.transform.parent);
	}

	[Fact]
	public void WithoutAWildTetrokTheAvailableTetroksAreOffered ()
	{
		Explore(() =>
		{
			foreach (string id in new[] { "cyclopass", "narborok", "kryzelyf" }) CharactersManager.EvolCharacter(id);
			CharactersManager.RecupCharacter("cyclopass").isExcurtion = true;
			CharactersManager.RecupCharacter("narborok").sick = true;
		});
		Assert.Equal(TextesManager.LoadTexte("exploration002"), Message());
		var offered = Object.FindObjectsOfType<CharactersAsButton>();
		// The cyclopass is on an excursion and the narborok is sick, so only the kryzelyf is
		// offered, and not for a fight.
		Assert.Equal("kryzelyf1(Clone)", Assert.Single(offered).name);
		Assert.False(offered[0].combat);
	}

	[Fact]
	public void SendingATetrokExploringMarksItAwayAndLoadsThePanorama ()
	{
		Explore(() => CharactersManager.EvolCharacter("narborok"));
		UnityHost.scenes[1] = () => { };
		// Sending the narborok exploring from the tree marks it away at "ARBRE_LEVEL". Scene 1 is
		// then loaded after about two seconds.
		GameObject.Find("narborok1(Clone)").GetComponent<CharactersAsButton>().Click("narborok");
		UnityHost.Run(2f);
		CharactersItem narborok = CharactersManager.RecupCharacter("narborok");
		Assert.True(narborok.isExcurtion);
		Assert.Equal("ARBRE_LEVEL", narborok.CurrentPosition);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void WithNoTetrokAvailableExplorationSaysSo ()
	{
		// Only a wild tetrok is present and no owned tetrok is evolved, so the no-tetrok text is
		// shown.
		Explore(() => CharactersManager.RecupCharacter("aquapass").CurrentPosition = "arbre");
		Assert.Equal(TextesManager.LoadTexte("exploration001"), Message());
	}

	/// <summary>A fight picked from the buttons that the scene lists after Affronter.</summary>
	private static combat Fight (string player, string enemy, float enemyHealth = 1f, float playerHealth = 1f, LoadingManager.Level level = LoadingManager.Level.ARBRE)
	{
		Explore(() =>
		{
			CharactersManager.RecupCharacter(enemy).CurrentPosition = level.ToString().ToLower();
			CharactersManager.EvolCharacter(player);
		}, level);
		GameObject.Find("ButtonCombat(Clone)").GetComponent<BoutonFenetre>().Affronter();
		// 1.5 seconds, the delay after which the fighter buttons appear.
		UnityHost.Run(1.5f);
		GameObject.Find(player + "1(Clone)").GetComponent<CharactersAsButton>().Click(player);
		UnityHost.Frames(2);
		// Both health bars are overridden after two frames. A low enemyHealth, such as 0.05, lets
		// one strike win. A low playerHealth lets the enemy's answer win.
		GameObject.Find("Barre-de-sante").GetComponent<Scrollbar>().size = enemyHealth;
		GameObject.Find("Barre-de-sante-1").GetComponent<Scrollbar>().size = playerHealth;
		return Object.FindObjectOfType<combat>();
	}

	private static void Strike (combat button, int frames)
	{
		// Presses the fight button, holds it for the given number of frames, then releases it.
		var data = new PointerEventData(EventSystem.current);
		button.OnPointerDown(data);
		UnityHost.Frames(frames);
		button.OnPointerUp(data);
	}

	[Fact]
	public void HoldingChargesTheGaugeAndReleasingStrikesThenTheEnemyAnswers ()
	{
		combat button = Fight("narborok", "aquapass");
		var data = new PointerEventData(EventSystem.current);
		button.OnPointerDown(data);
		UnityHost.Frames(12);
		// Holding charges the gauge: 0.6 after 12 frames and 0.4 after 32 frames.
		Assert.Equal(0.6f, GameObject.Find("puissance").transform.localScale.y, 3);
		UnityHost.Frames(20);
		Assert.Equal(0.4f, GameObject.Find("puissance").transform.localScale.y, 3);
		button.OnPointerUp(data);
		// A strike worth 40 takes 40 / 150 × 0.25 ≈ 0.0667 off the enemy's bar, leaving about
		// 0.9333. The player's bar only drops after the enemy answers, within 2.1 seconds.
		Assert.Equal(1f - 40f / 150f * 0.25f, GameObject.Find("Barre-de-sante").GetComponent<Scrollbar>().size, 4);
		Assert.Equal("-40", GameObject.Find("text-point-e").GetComponent<TextMesh>().text);
		Assert.Equal(1f, GameObject.Find("Barre-de-sante-1").GetComponent<Scrollbar>().size);
		UnityHost.Run(2.1f);
		Assert.True(GameObject.Find("Barre-de-sante-1").GetComponent<Scrollbar>().size < 1f);

		UnityHost.Run(1f);
		Strike(button, 16);
		// A 16-frame hold deals 0.
		Assert.Equal("-0", GameObject.Find("text-point-e").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void WinningOverACatchableEnemyOpensTheCaptureWithItsThreeItems ()
	{
		Load(0, Managers);
		// The seed fixes the items the capture asks for, so the expected third item and the level
		// are repeatable.
		UnityEngine.Random.InitState(3);
		combat button = Fight("kryzelyf", "aquapass", 0.05f);
		Strike(button, 10);
		UnityHost.Frames(1);
		var capture = GameObject.Find("Objects(Clone)").GetComponentInChildren<boutonCapture>();
		Assert.Equal("aquapass", capture.enemy.id);
		Assert.Equal(29, capture.Objetc3);
		Assert.Equal(1, capture.level);
		Assert.False(capture.capture);
		Assert.Equal("RETOUR", GameObject.Find("Objects(Clone)").GetComponentInChildren<Text>().text);
		Assert.NotNull(GameObject.Find("non-dispo3"));
		Assert.True(CharactersManager.RecupCharacter("kryzelyf").isExcurtion);
		Assert.Equal(0f, GameObject.Find("combat(Clone)").GetComponent<CanvasGroup>().alpha);
	}

	[Fact]
	public void CaptureIsOfferedWhenAllThreeItemsAreOwnedAndTheLevelIsOpen ()
	{
		Load(0, Managers);
		UnityEngine.Random.InitState(3);
		// Seed 3 gives two draws from 0 to 5. These index the two tables to find the first and
		// second items the capture will ask for, which are bought here together with 29 and 700.
		// The seed is reset before the fight and before the strike, so the capture draws the same
		// indices.
		int first = UnityEngine.Random.Range(0, 6), second = UnityEngine.Random.Range(0, 6);
		long[] table1 = { 405, 1301, 1802, 37, 11, 21 }, table2 = { 4, 13, 18, 37, 11, 21 };
		foreach (long id in new[] { table1[first], table2[second], 29L, 700L }) InventoryManager.Instance.AddToInventory(id, 1);
		UnityEngine.Random.InitState(3);
		combat button = Fight("kryzelyf", "aquapass", 0.05f);
		UnityEngine.Random.InitState(3);
		Strike(button, 10);
		var capture = GameObject.Find("Objects(Clone)").GetComponentInChildren<boutonCapture>();
		Assert.True(capture.capture);
		Assert.Equal(8, capture.level);
		// Owned items hide their "non-dispo" markers and open the capture. Capturing takes the
		// aquapass, spends item 29, and loads scene 8.
		Assert.Null(GameObject.Find("non-dispo1"));
		Assert.Null(GameObject.Find("non-dispo3"));

		UnityHost.scenes[8] = () => { };
		UnityHost.scenes[25] = () => { };
		capture.Capturer();
		UnityHost.Run(2f);
		Assert.True(CharactersManager.RecupCharacter("aquapass").isCapture);
		Assert.Equal(0, InventoryManager.Instance.GetItemQuantity(29));
		Assert.Equal(8, SceneManager.GetActiveScene().buildIndex);
		Assert.Single(CharactersManager.OwnSavages());
	}

	[Fact]
	public void TheCaptureCountsAndSpendsTheFoodsByTheIdsItAsksFor ()
	{
		Load(0, Managers);
		// In each pair the long id is added and then removed, so the inventory holds none of it,
		// while the short id holds 2. The check below expects only short ids to be spent: an id
		// asked for by Objetc1 or Objetc2 ends at 1, and all the others stay at 2.
		foreach (long[] twins in new[] { new long[] { 208, 2 }, new long[] { 809, 8 }, new long[] { 1105, 11 }, new long[] { 1604, 16 }, new long[] { 2104, 21 }, new long[] { 7700, 77 } })
		{
			InventoryManager.Instance.AddToInventory(twins[0], 1);
			InventoryManager.Instance.RemoveFromInventory(twins[0], 1);
			InventoryManager.Instance.AddToInventory(twins[1], 2);
		}
		foreach (long id in new[] { 29L, 700L }) InventoryManager.Instance.AddToInventory(id, 1);
		combat button = Fight("narborok", "aquapass", 0.05f);
		Strike(button, 10);
		var capture = GameObject.Find("Objects(Clone)").GetComponentInChildren<boutonCapture>();
		Assert.True(capture.capture);
		UnityHost.scenes[8] = () => { };
		capture.Capturer();
		UnityHost.Run(2f);
		Assert.True(CharactersManager.RecupCharacter("aquapass").isCapture);
		foreach (long id in new long[] { 2, 8, 11, 16, 21, 77 })
		{
			Assert.Equal(2 - new[] { capture.Objetc1, capture.Objetc2 }.Count(o => o == id), InventoryManager.Instance.GetItemQuantity(id));
		}
	}

	[Fact]
	public void AFightButtonStartsTheFightInTheGrotteToo ()
	{
		// In the grotte, a poussifere is fought with the narborok's level-1 fight sprite.
		combat button = Fight("narborok", "poussifere", level: LoadingManager.Level.GROTTE);
		Assert.Equal("poussifere", button.enemy.id);
		Assert.NotNull(GameObject.Find("narborok-combat-level-1(Clone)"));
	}

	[Fact]
	public void WinningOverANonCatchableEnemyReturnsToThePanorama ()
	{
		combat button = Fight("narborok", "poussifere", 0.05f);
		Strike(button, 10);
		UnityHost.Frames(1);
		// Beating the poussifere, which cannot be caught, points the return at the panorama and
		// removes the fight. Several messages may exist, so the win text is searched among all
		// message clones.
		Assert.Equal(LoadingManager.Level.PANORAMA, GameObject.Find("retour(Clone)").GetComponent<BoutonRetour>().Level);
		Assert.Null(GameObject.Find("combat(Clone)"));
		Assert.Contains("Bravo ! narborok a battu poussifere !", Object.FindObjectsOfType<CanvasGroup>().Where(g => g.name == "TextMessage(Clone)").Select(g => g.GetComponentInChildren<Text>().text));
	}

	[Fact]
	public void LosingEmptiesThePlayersStatsAndPointsTheReturnAtItsHabitat ()
	{
		// The player starts at 0.01 health, so the enemy's answer to a short 2-frame strike wins.
		// The test expects the cyclopass's hunger and health at 0, the return to BEDROOM1 and the
		// losing sound at full volume.
		combat button = Fight("cyclopass", "epouvante", 1f, 0.01f);
		Strike(button, 2);
		UnityHost.Run(3.5f);
		CharactersItem cyclopass = CharactersManager.RecupCharacter("cyclopass");
		Assert.Equal(0f, cyclopass.hunger);
		Assert.Equal(0f, cyclopass.health);
		Assert.Equal(LoadingManager.Level.BEDROOM1, GameObject.Find("retour(Clone)").GetComponent<BoutonRetour>().Level);
		Assert.Equal(1f, GameObject.Find("combat perdu").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void AttackAnimationResetsOnceItEnds ()
	{
		GameObject hit = Make("Coup", null, typeof(Animator), typeof(SpriteRenderer), typeof(attaque));
		hit.GetComponent<Animator>().SetBool("attaque", true);
		UnityHost.Frames(1);
		// When fin is set, the next frame clears both fin and the "attaque" bool.
		hit.GetComponent<attaque>().fin = true;
		UnityHost.Frames(1);
		Assert.False(hit.GetComponent<Animator>().GetBool("attaque"));
		Assert.False(hit.GetComponent<attaque>().fin);
	}

	[Fact]
	public void FailedCaptureGoesBackToThePanorama ()
	{
		Load(0, Managers);
		UnityHost.scenes[1] = () => { };
		UnityHost.scenes[25] = () => { };
		// A capture button with no enemy or items set: Capturer falls back to the panorama, scene
		// 1, within two seconds.
		var capture = Make("Capturer", null, typeof(boutonCapture)).GetComponent<boutonCapture>();
		capture.Capturer();
		UnityHost.Run(2f);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}
}
