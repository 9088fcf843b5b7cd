/*
 * Tests of the memory and jump mini-games, each loaded by scene number with a builder that makes
 * its camera, texts and return prefab. Memory tests go through Start, which saves narborok's
 * evolution and a mood of 0.2, loads the memory scene, shows the intro text and presses Jouer.
 * Cards are then clicked through the mouse and ClickController, one frame per click, with 1.1 s of
 * play after each pair of clicks. The jump tests check which body stays and how the scrolling
 * parts move.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Jobs 18 and 19: the memory and jump mini-games.
public class MiniGameTests : GameTest
{
	/// <summary>
	/// Build indices of the two mini-game scenes.
	/// </summary>
	private const int MemoryScene = 26, JumpScene = 27;

	private static void Memory ()
	{
		Managers();
		TextMessagePrefab();
		Make("CanvasPrincipal", null);
		Make("essais", null, typeof(Text));
		Make("son-combat", null, typeof(AudioSource));
		Make("son-combat-gagne", null, typeof(AudioSource));
		// The camera carries Shuffle, Logic and ClickController, and Logic's decors is set by
		// hand.
		GameObject camera = Tagged("Main Camera", null, "MainCamera", typeof(Camera), typeof(AudioSource), typeof(Shuffle), typeof(Logic), typeof(ClickController));
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.GetComponent<Logic>().decors = Make("decors", null);
		Make("Jouer", null, typeof(Button), typeof(JouerMemory));
		UnityHost.Prefab("retourNarborok", go => Make("Retour", go, typeof(Button), typeof(BoutonRetourMiniJeux)));
	}

	private static void Start (int evolution)
	{
		Load(0, Managers);
		UnityHost.Frames(1);
		CharactersManager.RecupCharacter("narborok").evolution = evolution;
		CharactersManager.RecupCharacter("narborok").mood = 0.2f;
		CharactersManager.SaveCharacters();
		Load(MemoryScene, Memory);
		UnityHost.Frames(1);
		// The intro text is put up by hand; the first test expects it to be gone once Jouer is
		// pressed.
		TextesManager.AfficheTexte("Intro");
		GameObject.Find("Jouer").GetComponent<JouerMemory>().Jouer();
		UnityHost.Frames(1);
	}

	private static MemoryCard[] Cards ()
	{
		return Object.FindObjectsOfType<MemoryCard>();
	}

	/// <summary>A mouse click on a card, through ClickController's raycast from the camera.</summary>
	private static void Click (MemoryCard card)
	{
		// The mouse button is held down for exactly one frame at the card's screen point, then
		// released.
		Input.mousePosition = Camera.main.WorldToScreenPoint(card.transform.position);
		Input.SetMouseButton(0, true);
		UnityHost.Frame();
		Input.SetMouseButton(0, false);
	}

	private static void ClearBoard ()
	{
		// One click on each card of every pair, with 1.1 s of play after each pair.
		foreach (var pair in Cards().GroupBy(c => c.cardnumber).ToList())
		{
			Click(pair.First());
			Click(pair.Last());
			UnityHost.Run(1.1f);
		}
	}

	private static void Miss ()
	{
		MemoryCard[] cards = Cards();
		Click(cards[0]);
		// The second card has a different number, so the two never match.
		Click(cards.First(c => c.cardnumber != cards[0].cardnumber));
		UnityHost.Run(1.1f);
	}

	private static string Tries ()
	{
		return GameObject.Find("essais").GetComponent<Text>().text;
	}

	[Fact]
	public void PairsGoAwayMissesTurnBackAndAClearedBoardDealsTheNext ()
	{
		// Board 1 has 16 cards: eight numbers, each twice.
		Start(2);
		Assert.Null(GameObject.Find("TextMessage(Clone)"));
		MemoryCard[] cards = Cards();
		Assert.Equal(16, cards.Length);
		Assert.All(cards.GroupBy(c => c.cardnumber), pair => Assert.Equal(2, pair.Count()));

		// A miss takes tries from 20 to 19, turns both cards back and leaves Shuffle's returnCard
		// at 0.
		Miss();
		Assert.Equal("Essais : 19", Tries());
		Assert.All(Cards(), c => Assert.False(c.selected));
		Assert.Equal(0, Camera.main.GetComponent<Shuffle>().returnCard);

		MemoryCard[] pair = Cards().GroupBy(c => c.cardnumber).First().ToArray();
		Click(pair[0]);
		Click(pair[1]);
		// A third click while a pair is showing selects nothing more. The matched pair goes after
		// 1.1 s and gives the try back, from 19 to 20.
		Click(Cards().First(c => !c.selected));
		Assert.Equal(2, Cards().Count(c => c.selected));
		UnityHost.Run(1.1f);
		Assert.Equal(14, Cards().Length);
		Assert.Equal("Essais : 20", Tries());

		ClearBoard();
		Assert.Empty(Cards());
		float mood = CharactersManager.RecupCharacter("narborok").mood;
		// The last pair's try comes back after the score is counted: 5 * 2 + 26 tries.
		Assert.Equal(0.2f + (5 * 2 + 26) / 100f, mood, 3);
		// Three seconds after clearing, board 2 deals 24 cards: 5 * 5 / 2 * 2.
		UnityHost.Run(3f);
		Assert.Equal(24, Cards().Length);
		// Board 2 lies beyond the near clip plane of the camera that came closer, where it is drawn and clicked.
		Assert.All(Cards(), c => Assert.True(c.transform.position.z - Camera.main.transform.position.z > Camera.main.nearClipPlane));
		pair = Cards().GroupBy(c => c.cardnumber).First().ToArray();
		Click(pair[0]);
		Click(pair[1]);
		UnityHost.Run(1.1f);
		Assert.Equal(22, Cards().Length);
	}

	[Fact]
	public void RunningOutOfTriesEndsTheGameWithTheReturnToTheForestAndKeepsTheBestScore ()
	{
		// With no miss, clearing board 1 gives back 8 tries, from 20 to 28, and all 28 are lost to
		// misses on board 2. The best score kept is 5 * 2 + 27 = 37.
		Start(3);
		ClearBoard();
		UnityHost.Run(3f);
		for (int i = 0; i < 28; i++) Miss();
		Assert.Equal("Essais : 0", Tries());
		Assert.Equal(TextesManager.LoadTexte("memory001"), GameObject.Find("TextMessage(Clone)").GetComponentInChildren<Text>().text);
		// The return points at FOREST3: narborok's first level, FOREST0, plus evolution 3.
		Assert.Equal(LoadingManager.Level.FOREST3, GameObject.Find("retourNarborok(Clone)").GetComponentInChildren<BoutonRetourMiniJeux>().Level);
		Assert.Equal(5 * 2 + 27, PlayerPrefs.GetInt("bestMemory"));
		Assert.Equal(1f, GameObject.Find("son-combat-gagne").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void ClearingTheSeventhBoardEndsTheGameWithFullMood ()
	{
		Start(1);
		for (int board = 4; board <= 7; board++)
		{
			// Integer division drops the odd card, so boards 4 to 7 deal 16, 24, 36 and 48 cards.
			Assert.Equal(board * board / 2 * 2, Cards().Length);
			ClearBoard();
			UnityHost.Run(3f);
		}
		Assert.Equal(TextesManager.LoadTexte("memory002"), GameObject.Find("TextMessage(Clone)").GetComponentInChildren<Text>().text);
		// Clearing board 7 shows memory002, and mood reaches 1.
		Assert.Equal(1f, CharactersManager.RecupCharacter("narborok").mood);
		Assert.NotNull(GameObject.Find("retourNarborok(Clone)"));
		Assert.True(PlayerPrefs.GetInt("bestMemory") > 0);
	}

	private static void Jump ()
	{
		Managers();
		TextMessagePrefab();
		Make("CanvasPrincipal", null);
		// One body per evolution; only the body for cyclopass's evolution is expected to remain.
		for (int e = 1; e <= 4; e++) Make("cyclopass" + e, null, typeof(SpriteRenderer));
		Make("Jeu", null, typeof(jump));
		UnityHost.Prefab("ButtonJump", go => Make("Retour", go, typeof(Button), typeof(BoutonRetourMiniJeux)));
	}

	[Fact]
	public void JumpKeepsTheCyclopassOfItsEvolutionAndPointsItsReturnAtItsBedroom ()
	{
		Load(0, Managers);
		UnityHost.Frames(1);
		CharactersManager.RecupCharacter("cyclopass").evolution = 3;
		CharactersManager.SaveCharacters();
		Load(JumpScene, Jump);
		UnityHost.Frames(1);
		// At evolution 3 only cyclopass3 is left, text jump000 shows, there is no Fermer object
		// and the return points at BEDROOM3.
		Assert.Equal(new[] { "cyclopass3" }, Object.FindObjectsOfType<SpriteRenderer>().Select(r => r.name));
		Assert.Equal(TextesManager.LoadTexte("jump000"), GameObject.Find("TextMessage(Clone)").GetComponentInChildren<Text>().text);
		Assert.Null(GameObject.Find("Fermer"));
		Assert.Equal(LoadingManager.Level.BEDROOM3, GameObject.Find("ButtonJump(Clone)").GetComponentInChildren<BoutonRetourMiniJeux>().Level);
	}

	[Fact]
	public void ScrollingMovesItsPartsAndSendsTheLowestPartPastTheCameraToTheTop ()
	{
		// A scene of three ScrollingScriptJump objects. Parcours has three parts 4 apart; Fond's
		// parts hold their image as a child; both of these loop. Nuages does not loop.
		Load(JumpScene, () =>
		{
			Tagged("Main Camera", null, "MainCamera", typeof(Camera));
			var scrolling = Make("Parcours", null, typeof(ScrollingScriptJump)).GetComponent<ScrollingScriptJump>();
			scrolling.isLooping = true;
			for (int i = 0; i < 3; i++) Make("Fruit", scrolling.gameObject, typeof(SpriteRenderer), typeof(BoxCollider)).transform.position = new Vector3(0f, 4f * i, 0f);
			var background = Make("Fond", null, typeof(ScrollingScriptJump)).GetComponent<ScrollingScriptJump>();
			background.isLooping = true;
			for (int i = 0; i < 3; i++) Make("Image", Make("motif", background.gameObject), typeof(SpriteRenderer)).transform.position = new Vector3(0f, 4f * i, 0f);
			Make("Nuages", null, typeof(ScrollingScriptJump));
		});
		Transform parts = GameObject.Find("Parcours").transform;
		UnityHost.Frames(2);
		// Two frames move Parcours to the left.
		Assert.True(parts.position.x < 0f);

		Transform lowest = parts.GetChild(0);
		// With the camera at y 16, the lowest part, at y 0, is sent above the top one and reset as
		// a jump collectible with its collider on.
		Camera.main.transform.position = new Vector3(0f, 16f, 0f);
		UnityHost.Frames(1);
		Assert.True(lowest.position.y > parts.GetChild(2).position.y - 1f);
		Assert.StartsWith("jump", lowest.tag);
		Assert.StartsWith("Collectibles/", lowest.GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(lowest.GetComponent<BoxCollider>().enabled);
		// A part whose image is its child goes to the top too.
		Transform motifs = GameObject.Find("Fond").transform;
		Assert.True(motifs.GetChild(0).position.y > motifs.GetChild(2).position.y);
		// Without looping, a part moves by the camera's moves only.
		float y = GameObject.Find("Nuages").transform.position.y;
		UnityHost.Frames(2);
		Assert.Equal(y, GameObject.Find("Nuages").transform.position.y, 4);
	}
}
