/*
 * Checks starting the game: a first start builds tetroks and inventory from presets and writes the
 * save files, and later starts through StartPlayer read those saves back. Time away since
 * lastHeatTime lowers hunger once per start, not again on the next.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartBuildsTheTetroksAndTheInventoryFromThePresetsAndSavesThem ()
	{
		Load(0, Scenes.Menu);
		UnityHost.Run(1f);

		Assert.Equal(new[] { "aquapass", "bubbledrok", "epouvante", "poussifere", "chauvesotrouille", "cyclopass", "kryzelyf", "narborok" },
			CharactersManager.curCharactersItems.Select(c => c.id));
		Assert.True(File.Exists(Path.Combine(saveFolder, "charactersInfo.dat")));
		Assert.True(File.Exists(Path.Combine(saveFolder, "holesInfo.dat")));
		Assert.Equal("Clé", InventoryManager.Instance.GetItemPresets(InventoryItemConstants.KEY_ID).itemName);
		Assert.StartsWith("Bienvenue", GameObject.Find("WelcomePanel").GetComponentInChildren<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void HoursAwayAreTakenOffOnceAndANewTetrokIsNotAway ()
	{
		Load(0, Scenes.Menu);
		UnityHost.Frames(1);
		// Fresh tetroks start at their preset hunger, so none is counted as away.
		foreach (string id in new[] { "cyclopass", "narborok", "kryzelyf" })
		{
			Assert.Equal(CharactersManager.RecupCharacterPreset(id).hunger, CharactersManager.RecupCharacter(id).hunger);
		}
		CharactersItem narborok = CharactersManager.RecupCharacter("narborok");
		narborok.hunger = 0.9f;
		// narborok, away 3 hours 1 minute, drops from 0.9 to 0.6; kryzelyf, away a day, drops to
		// 0.01. The second pass of the loop shows the same values, so the hours are not taken off
		// again.
		narborok.lastHeatTime = System.DateTime.Now.AddHours(-3).AddMinutes(-1);
		CharactersItem kryzelyf = CharactersManager.RecupCharacter("kryzelyf");
		kryzelyf.hunger = 0.9f;
		kryzelyf.lastHeatTime = System.DateTime.Now.AddDays(-1);
		CharactersManager.SaveCharacters();

		for (int start = 0; start < 2; start++)
		{
			StartPlayer();
			Load(0, Scenes.Menu);
			UnityHost.Frames(1);
			Assert.Equal(0.6f, CharactersManager.RecupCharacter("narborok").hunger, 3);
			Assert.Equal(0.01f, CharactersManager.RecupCharacter("kryzelyf").hunger, 3);
		}
	}

	[Fact]
	public void SecondStartReadsTheSavesBack ()
	{
		Load(0, Scenes.Menu);
		InventoryManager.Instance.AddToInventory(InventoryItemConstants.KEY_ID, 3);
		InventoryManager.Instance.PersistInventory();
		CharactersManager.EvolCharacter("narborok");
		CharactersManager.SaveCharacters();
		UnityHost.Quit();

		// After quitting and restarting, the 3 keys, narborok's evolution 1 and its narborok1
		// clone in CaseCompagnie0 all come back from the saves.
		StartPlayer();
		Load(0, Scenes.Menu);
		UnityHost.Frames(2);

		Assert.Equal(3, InventoryManager.Instance.GetItemQuantity(InventoryItemConstants.KEY_ID));
		Assert.Equal(1, CharactersManager.RecupCharacter("narborok").evolution);
		Assert.Equal("narborok1(Clone)", GameObject.Find("CaseCompagnie0").transform.GetChild(0).name);
	}
}
