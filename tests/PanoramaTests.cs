/*
 * Drives the panorama map, habitat and lock-area scenes with simulated touches, clicks and frames,
 * then checks what each scene shows and which level it loads. Panorama builds a map with three
 * areas on a wide strip. Open loads that map, stubs the level scenes and records every
 * onLevelLocked event into locked. Touch and Tap feed single touches through Input.touchList one
 * frame at a time. Each test sets characters, inventory or saved prefs before loading, because
 * that state decides which areas open, which padlocks and sprites show and which texts appear.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Job 7: the panorama map.
public class PanoramaTests : GameTest
{
	/// <summary>
	/// Each entry pairs a level with the occupied flag passed to
	/// PanoramaCameraController.onLevelLocked; tests read locked.Last() to see the latest refusal.
	/// </summary>
	private readonly List<KeyValuePair<LoadingManager.Level, bool>> locked = new List<KeyValuePair<LoadingManager.Level, bool>>();

	/// <summary>
	/// Builds one map area at world x; null tetroks or objects become empty arrays, so an area
	/// built without them has no requirements. The Texte child gets a 2 by 2 BoxCollider, which
	/// gives taps on the area something to hit.
	/// </summary>
	private static GameObject Area (string name, LoadingManager.Level level, float x, string[] tetroks = null, long[] objects = null)
	{
		GameObject area = Make(name, null, typeof(PanoramaLevelSelector));
		area.transform.position = new Vector3(x, 0f, 0f);
		var selector = area.GetComponent<PanoramaLevelSelector>();
		Set(selector, "level", level);
		Set(selector, "requiredTetroks", tetroks ?? new string[0]);
		Set(selector, "requiredObjects", objects ?? new long[0]);
		Set(selector, "padlockRenderer", Make("Cadenas", area, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
		Make("Texte", area, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
		return area;
	}

	/// <summary>
	/// The camera sits at z = -10 facing a 30 by 10 strip, and that strip, given as mainRenderers,
	/// bounds the panning checked in the swipe test. JARDIN at x = 5 needs cyclopass and object
	/// 3100, GROTTE at -5 needs nothing, and LAC at 2 needs object 700. The panel goes to
	/// UIPanoramaManager as msgPanel, so texts raised by taps land in Panel_Message.
	/// </summary>
	private static void Panorama ()
	{
		Scenes.Managers();
		TextMessagePrefab();
		Make("CanvasPrincipal", null);
		Make("EventSystem", null, typeof(EventSystem));
		GameObject camera = Tagged("Main Camera", null, "MainCamera", typeof(Camera));
		camera.transform.position = new Vector3(0f, 0f, -10f);
		GameObject strip = Make("Fond", null, typeof(SpriteRenderer));
		strip.transform.localScale = new Vector3(30f, 10f, 1f);
		Set(camera.AddComponent<PanoramaCameraController>(), "mainRenderers", new[] { strip.GetComponent<SpriteRenderer>() });
		Area("JARDIN_LEVEL", LoadingManager.Level.JARDIN, 5f, new[] { "cyclopass" }, new long[] { 3100 });
		Area("GROTTE_LEVEL", LoadingManager.Level.GROTTE, -5f);
		Area("LAC_LEVEL", LoadingManager.Level.LAC, 2f, null, new long[] { 700 });
		GameObject panel = Make("Panel_Message", null, typeof(Animator), typeof(UIMessagePanel));
		Make("Text", panel, typeof(Text));
		Set(Make("UIPanoramaManager", null, typeof(UIPanoramaManager)).GetComponent<UIPanoramaManager>(), "msgPanel", panel.GetComponent<UIMessagePanel>());
	}

	/// <summary>
	/// Holds the touch at y = 360 for exactly one frame and then clears the list, so the following
	/// frame sees no touch; dx becomes deltaPosition.x.
	/// </summary>
	private static void Touch (TouchPhase phase, float x, float dx = 0f, int taps = 1)
	{
		Input.touchList.Clear();
		Input.touchList.Add(new UnityEngine.Touch { phase = phase, position = new Vector2(x, 360f), deltaPosition = new Vector2(dx, 0f), tapCount = taps });
		UnityHost.Frame();
		Input.touchList.Clear();
	}

	/// <summary>Screen x of a world x, for the panorama camera at x = 0.</summary>
	private static float ScreenX (float worldX)
	{
		return Camera.main.WorldToScreenPoint(new Vector3(worldX, 0f, 0f)).x;
	}

	/// <summary>
	/// Began then Ended at the same screen x with no delta reads as a tap rather than a swipe; the
	/// extra frame runs with no touch before the caller checks.
	/// </summary>
	private void Tap (float worldX)
	{
		float x = ScreenX(worldX);
		Touch(TouchPhase.Began, x);
		Touch(TouchPhase.Ended, x);
		UnityHost.Frame();
	}

	private void Open ()
	{
		// Replacing build indices 2, 6, 8 and 25 with empty scenes lets a level load from the map
		// switch the active build index without building a real level.
		foreach (int i in new[] { 2, 6, 8, 25 }) UnityHost.scenes[i] = () => { };
		Load(1, Panorama);
		PanoramaCameraController.onLevelLocked += (level, occupied) => locked.Add(new KeyValuePair<LoadingManager.Level, bool>(level, occupied));
		// Two seconds let the loaded map settle before any tap or swipe.
		UnityHost.Run(2f);
	}

	[Fact]
	public void TapOnAnOpenAreaLoadsItsLevelAndTheCameraTweensOntoIt ()
	{
		// Item 700 is LAC's only requirement, so the tap at x = 2 opens it. After 0.3 s the camera
		// has zoomed below size 5 and moved toward x = 2, and no lock event has fired; after 2
		// more seconds LAC is current and build index 8 is active.
		InventoryManager.Instance.AddToInventory(700, 1);
		Open();

		Tap(2f);
		UnityHost.Run(0.3f);
		Assert.True(Camera.main.orthographicSize < 5f);
		Assert.InRange(Camera.main.transform.position.x, 0.5f, 2f);
		Assert.Empty(locked);
		UnityHost.Run(2f);
		Assert.Equal(LoadingManager.Level.LAC, LoadingManager.Instance.currentLevel);
		Assert.Equal(8, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void TapOnALockedOrOccupiedAreaRaisesLevelLockedAndShowsItsText ()
	{
		Open();
		// JARDIN lacks cyclopass and item 3100, so it raises (JARDIN, false) with panorama002.
		Tap(5f);
		UnityHost.Run(1f);
		Assert.Equal(new KeyValuePair<LoadingManager.Level, bool>(LoadingManager.Level.JARDIN, false), locked.Last());
		Assert.Equal(TextesManager.LoadTexte("panorama002"), GameObject.Find("Panel_Message").GetComponentInChildren<Text>().text);

		// GROTTE has no requirements, but narborok evolved and placed at GROTTE_LEVEL makes it
		// occupied: the event carries true, panorama005 shows and the map's build index 1 stays
		// active.
		CharactersManager.EvolCharacter("narborok");
		CharactersManager.RecupCharacter("narborok").CurrentPosition = "GROTTE_LEVEL";
		CharactersManager.SaveCharacters();
		Tap(-5f);
		UnityHost.Run(1f);
		Assert.Equal(new KeyValuePair<LoadingManager.Level, bool>(LoadingManager.Level.GROTTE, true), locked.Last());
		Assert.Equal(TextesManager.LoadTexte("panorama005"), GameObject.Find("Panel_Message").GetComponentInChildren<Text>().text);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void SwipePansWithInertiaWithinTheStrip ()
	{
		Open();
		// Dragging the finger left moves the camera right, so it is past x = 0 at release and
		// keeps drifting after it.
		float start = ScreenX(0f);
		Touch(TouchPhase.Began, start);
		Touch(TouchPhase.Moved, start - 20f, -20f);
		for (int i = 1; i <= 5; i++) Touch(TouchPhase.Moved, start - 20f - 40f * i, -40f);
		Touch(TouchPhase.Ended, start - 220f, -40f);
		float released = Camera.main.transform.position.x;
		Assert.True(released > 0f);
		UnityHost.Run(0.5f);
		Assert.True(Camera.main.transform.position.x > released);

		// The right bound is the strip's half width 15 minus the camera's half width 5 times the
		// aspect; on a 16:9 screen that is 15 - 8.889 = 6.111. Five long swipes overshoot it, and
		// after 2 s the camera must rest exactly there.
		float max = 15f - 5f * Screen.width / Screen.height;
		for (int swipe = 0; swipe < 5; swipe++)
		{
			Touch(TouchPhase.Began, start);
			Touch(TouchPhase.Moved, start - 20f, -20f);
			Touch(TouchPhase.Moved, start - 600f, -580f);
			Touch(TouchPhase.Ended, start - 600f);
		}
		UnityHost.Run(2f);
		Assert.Equal(max, Camera.main.transform.position.x, 3);
	}

	[Fact]
	public void PadlockShowsOnlyWhileConditionsFail ()
	{
		Load(1, Panorama);
		// JARDIN's padlock is on while its conditions fail; GROTTE, with none, has lost its
		// Cadenas after one frame.
		Assert.True(GameObject.Find("JARDIN_LEVEL/Cadenas").GetComponent<SpriteRenderer>().enabled);
		UnityHost.Frames(1);
		Assert.Null(GameObject.Find("GROTTE_LEVEL/Cadenas"));

		// Meeting both of JARDIN's conditions and reloading turns its padlock off.
		CharactersManager.EvolCharacter("cyclopass");
		CharactersManager.SaveCharacters();
		InventoryManager.Instance.AddToInventory(3100, 1);
		Load(1, Panorama);
		Assert.False(GameObject.Find("JARDIN_LEVEL/Cadenas").GetComponent<SpriteRenderer>().enabled);
	}

	/// <summary>
	/// Five numbered variants per habitat plus CHAMP_LEVEL_COCON; after a frame the test expects
	/// loadEvol on Carte to leave one variant per habitat found.
	/// </summary>
	private static void Habitats ()
	{
		foreach (string habitat in new[] { "BEDROOM", "FOREST", "CHAMP" })
		{
			for (int i = 0; i <= 4; i++) Make(habitat + "_LEVEL_" + i, null, typeof(SpriteRenderer));
		}
		Make("CHAMP_LEVEL_COCON", null, typeof(SpriteRenderer));
		Make("Carte", null, typeof(loadEvol));
	}

	private static string[] Shown ()
	{
		// Sorting makes the result independent of the order FindObjectsOfType returns.
		return UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Select(r => r.name).Where(n => n.Contains("_LEVEL_")).OrderBy(n => n).ToArray();
	}

	[Fact]
	public void EachHabitatShowsTheVariantOfItsTetroksEvolutionAndMarksAnExcursion ()
	{
		Load(0, Scenes.Menu);
		// cyclopass evolved twice and away shows BEDROOM_LEVEL_2 with the picto_niveau sprite;
		// unevolved FOREST stays at variant 0 with no sprite. kryzelyf at evolution 3 shows COCON
		// at level 500 and CHAMP_LEVEL_3 at level 300.
		CharactersManager.EvolCharacter("cyclopass");
		CharactersManager.EvolCharacter("cyclopass");
		CharactersManager.RecupCharacter("cyclopass").isExcurtion = true;
		CharactersItem kryzelyf = CharactersManager.RecupCharacter("kryzelyf");
		kryzelyf.evolution = 3;
		kryzelyf.level = 500;
		Load(1, Habitats);
		UnityHost.Frames(1);
		Assert.Equal(new[] { "BEDROOM_LEVEL_2", "CHAMP_LEVEL_COCON", "FOREST_LEVEL_0" }, Shown());
		Assert.Equal("Charcters/picto_niveau", GameObject.Find("BEDROOM_LEVEL_2").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Null(GameObject.Find("FOREST_LEVEL_0").GetComponent<SpriteRenderer>().sprite);

		kryzelyf.level = 300;
		Load(1, Habitats);
		UnityHost.Frames(1);
		Assert.Equal(new[] { "BEDROOM_LEVEL_2", "CHAMP_LEVEL_3", "FOREST_LEVEL_0" }, Shown());
	}

	[Fact]
	public void TetrokSpriteStandsWhereTheTetrokIs ()
	{
		Load(0, Scenes.Menu);
		UnityHost.Frames(1);
		// narborok evolved once and placed at ARBRE_LEVEL gives that area the narborok1 sprite,
		// while ILE_LEVEL gets none.
		CharactersManager.EvolCharacter("narborok");
		CharactersManager.RecupCharacter("narborok").CurrentPosition = "ARBRE_LEVEL";
		CharactersManager.SaveCharacters();
		Load(1, () =>
		{
			foreach (string name in new[] { "ARBRE_LEVEL", "ILE_LEVEL" })
			{
				GameObject area = Make(name, null, typeof(SpriteRenderer), typeof(CharactersPosition));
				Set(area.GetComponent<CharactersPosition>(), "mSpriteRenderer", area.GetComponent<SpriteRenderer>());
			}
		});
		UnityHost.Frames(1);
		Assert.Equal("Charcters/narborok1", GameObject.Find("ARBRE_LEVEL").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Null(GameObject.Find("ILE_LEVEL").GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void GardenWellAndLakeStayLockedWithoutTheEvolutionAndTheItemAndSaySoOnAClick ()
	{
		Load(0, Scenes.Menu);
		// These two evolutions and item 3500 open the well only: JARDIN and LAC lose the Level tag
		// and JARDIN shows its closed sprite. Clicking LAC's Verrou shows panorama004, and the
		// single CanvasGroup afterwards shows the open well's click added no message.
		CharactersManager.EvolCharacter("cyclopass");
		CharactersManager.EvolCharacter("narborok");
		InventoryManager.Instance.AddToInventory(3500, 1);
		Load(1, () =>
		{
			TextMessagePrefab();
			Make("CanvasPrincipal", null);
			foreach (var area in new[] { ("JARDIN_LEVEL", typeof(verouillageJardin)), ("PUITS_LEVEL", typeof(verouillagePuits)), ("LAC_LEVEL", typeof(verouillageLac)) })
			{
				GameObject go = Make(area.Item1, null, area.Item2);
				go.tag = "Level";
				Make("Forme", go, typeof(SpriteRenderer));
				Make("Verrou", go, typeof(BoxCollider), typeof(texteVerouillage));
			}
		});
		UnityHost.Frames(1);
		Assert.Equal("Untagged", GameObject.Find("JARDIN_LEVEL").tag);
		Assert.Equal("panorama/jardin-close", GameObject.Find("JARDIN_LEVEL/Forme").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Level", GameObject.Find("PUITS_LEVEL").tag);
		Assert.Equal("Untagged", GameObject.Find("LAC_LEVEL").tag);

		UnityHost.Click(GameObject.Find("LAC_LEVEL/Verrou"));
		Assert.Equal(TextesManager.LoadTexte("panorama004"), GameObject.Find("TextMessage(Clone)").GetComponentInChildren<Text>().text);
		UnityHost.Click(GameObject.Find("PUITS_LEVEL/Verrou"));
		Assert.Single(UnityEngine.Object.FindObjectsOfType<CanvasGroup>());
	}

	[Fact]
	public void PanoramaTextsShowTheirAllowedNumberOfTimes ()
	{
		// Across three loads the stored score shows as Points : 7 each time, Panel_Message shows
		// only on the first load, and the TextMessage clone appears on the first two.
		PlayerPrefs.SetFloat("Score", 7f);
		for (int start = 0; start < 3; start++)
		{
			Load(1, () =>
			{
				Panorama();
				Make("Score0", null, typeof(Text));
				Make("Scene", null, typeof(ScenePanorama), typeof(texte123));
			});
			UnityHost.Run(1f);
			Assert.Equal("Points : 7", GameObject.Find("Score0").GetComponent<Text>().text);
			Assert.Equal(start == 0, GameObject.Find("Panel_Message").GetComponent<UIMessagePanel>().isShown);
			Assert.Equal(start < 2, GameObject.Find("TextMessage(Clone)") != null);
		}
	}
}
