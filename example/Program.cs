// The start: runs the first scene on the host stand-in for two seconds of play and prints what the
// player sees. Saves and preferences are kept in the "save" folder beside the program, so a second
// run reads them back.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main (string[] args)
	{
		string save = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save");
		UnityHost.Reset(save);
		UnityHost.scenes[0] = Scenes.Menu;
		UnityHost.LoadScene(0);
		UnityHost.Run(2f);

		Console.WriteLine("Tétroks:");
		foreach (CharactersItem c in CharactersManager.curCharactersItems)
		{
			Console.WriteLine("  {0,-17} {1,-15} evolution {2}  at {3}", c.itemName, c.category, c.evolution, c.CurrentPosition);
		}
		for (int i = 0; i < 3; i++)
		{
			Transform slot = GameObject.Find("CaseCompagnie" + i).transform;
			Console.WriteLine("Menu slot {0}: {1}", i, slot.childCount > 0 ? slot.GetChild(0).name : "(empty)");
		}
		var panel = GameObject.Find("WelcomePanel");
		Console.WriteLine("Welcome panel: {0}", panel.GetComponent<Animator>().GetBool("show") ? panel.GetComponentInChildren<Text>().text : "(not shown)");
		Console.WriteLine("Items in the inventory: {0}", InventoryManager.Instance.GetItems().Count);
		UnityHost.Quit();
	}
}
