// Each test gets a fresh player: a new world on the host stand-in, empty preferences, its own
// persistent data folder, and the game's static state as it is when the program starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "tetrok-tests", Guid.NewGuid().ToString("N"));

	private static readonly List<KeyValuePair<FieldInfo, object>> initialStatics = new List<KeyValuePair<FieldInfo, object>>();

	static GameTest ()
	{
		foreach (Type type in typeof(LoadingManager).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly) initialStatics.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
			}
		}
	}

	protected GameTest ()
	{
		StartPlayer();
	}

	/// <summary>A new start of the program on the same persistent data folder.</summary>
	protected void StartPlayer ()
	{
		UnityHost.Reset(saveFolder);
		// Static fields go back to their first values; the game's lists and items start empty.
		foreach (var pair in initialStatics)
		{
			object value = pair.Value;
			if (value is Array array) value = array.Clone();
			else if (value != null && !(value is string) && !value.GetType().IsValueType) value = Activator.CreateInstance(value.GetType());
			pair.Key.SetValue(null, value);
		}
	}

	/// <summary>The host logs exceptions as Unity does; a test fails on any it did not expect.</summary>
	public void Dispose ()
	{
		Assert.DoesNotContain(UnityHost.log, line => line.StartsWith("Exception"));
		if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
	}

	/// <summary>A scene object with a tag.</summary>
	protected static GameObject Tagged (string name, GameObject parent, string tag, params Type[] components)
	{
		GameObject go = Scenes.Make(name, parent, components);
		go.tag = tag;
		return go;
	}

	/// <summary>The prefabs of a reward: "fruit1" to "fruit3", each an image.</summary>
	protected static void FruitPrefabs ()
	{
		for (int i = 1; i <= 3; i++) UnityHost.Prefab("fruit" + i, go => Scenes.Make("Image", go, typeof(SpriteRenderer)));
	}

	/// <summary>An inventory list of one category under the named scroll view, with its slot and item prefabs.</summary>
	protected static InventorySlot InventoryList (string scrollView, string category)
	{
		GameObject slot = UnityHost.Prefab("Slot", go => { go.AddComponent<RectTransform>(); go.AddComponent<InventorySlot>(); Scenes.Make("Nombre", go, typeof(UnityEngine.UI.Text)); });
		GameObject item = UnityHost.Prefab("Item", go => { go.AddComponent<RectTransform>(); go.AddComponent<CanvasGroup>(); go.AddComponent<UIItem>(); Scenes.Make("Image", go, typeof(UnityEngine.UI.Image)); });
		var loader = Scenes.Make("Liste", Scenes.Make(scrollView, null), typeof(InventoryUILoader)).GetComponent<InventoryUILoader>();
		loader.slotPrefab = slot.GetComponent<InventorySlot>();
		loader.uiItemPrefab = item.transform;
		loader.ItemCategorie = category;
		return loader.slotPrefab;
	}

	/// <summary>Registers a level's builder and loads it as the game does, through LoadingManager and
	/// EMPTY, then runs the level's first frame.</summary>
	protected static void LoadLevel (LoadingManager.Level level, Action build)
	{
		UnityHost.scenes[(int)level] = build;
		if (!UnityHost.scenes.ContainsKey((int)LoadingManager.Level.EMPTY)) UnityHost.scenes[(int)LoadingManager.Level.EMPTY] = () => { };
		LoadingManager.Instance.LoadLevel(level);
		for (int i = 0; i < 100 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != (int)level; i++) UnityHost.Frame();
		UnityHost.Frame();
	}

	/// <summary>Registers a scene's builder and loads it, as the player does.</summary>
	protected static void Load (int index, Action build)
	{
		UnityHost.scenes[index] = build;
		UnityHost.LoadScene(index);
	}
}
