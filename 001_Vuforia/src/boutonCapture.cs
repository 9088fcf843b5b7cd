/*
 * Capturer marks enemy captured, replaces matching saved entries, saves, spends one of each of
 * three inventory items and loads level. Without capture, it loads level 1.
 */
using UnityEngine;

public class boutonCapture : MonoBehaviour {
	public bool capture;

	public int level;
	public CharactersItem enemy = new CharactersItem ();

	public long Objetc1;
	public long Objetc2;
	public long Objetc3;

	public void Capturer(){
		if (capture) {
			enemy.isCapture = true;
			
			// If no entry matches, the list is left unchanged. Every entry sharing the id is
			// replaced.
			for (int i = 0; i < CharactersManager.curCharactersItems.Count; i++)
			{
				if (CharactersManager.curCharactersItems[i].id == enemy.id)
				{
					CharactersManager.curCharactersItems[i] = enemy;
				}
			}
			
			CharactersManager.SaveCharacters();
			
			InventoryManager.Instance.RemoveFromInventory (Objetc1, 1);
			InventoryManager.Instance.RemoveFromInventory (Objetc2, 1);
			InventoryManager.Instance.RemoveFromInventory (Objetc3, 1);
			
			GameObject.Find ("_LoadingManager").GetComponent<LoadingManager>().LoadLevel (level);
		} else {
			GameObject.Find ("_LoadingManager").GetComponent<LoadingManager>().LoadLevel (1);
		}
	}
}
