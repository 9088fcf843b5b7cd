/*
 * Handles the buttons on the game's pop-up messages: closing a message by fading it out, the
 * recall action, starting a fight, and answering yes or no to planting in the garden. The large
 * message is found by the name "TextMessage(Clone)", which is the clone name of the prefab that
 * TextesManager instantiates. The clickable flag lets each one-shot action run at most once per
 * button. The planting answers also require SceneJardin.afficheText to be false, and they set it
 * back to true.
 */
using UnityEngine;
using System.Collections;

public class BoutonFenetre : MonoBehaviour {

    public InventoryItemPresets objet;
    public GameObject selected;

	CanvasGroup message;

    bool clickable;


    void Awake()
    {
        // Placeholders that keep selected and objet non-null until other code assigns them.
        selected = new GameObject();
        objet = new InventoryItemPresets();
    }

	// Use this for initialization
	void Start () {
        clickable = true;
	}

    public void fermerMessage ()
	{
		GameObject bulleMini = GameObject.Find ("mini");
		if(bulleMini != null)
		{
			// When a mini bubble exists, the CanvasGroup above this button is faded instead of the
			// large message, and the bubble is not destroyed.
			message = GetComponentInParent<CanvasGroup>();
			if (message != null) {
				StartCoroutine(fadeoutMini ());
			}
		}
		else
		{
			message = GameObject.Find ("TextMessage(Clone)").GetComponent<CanvasGroup>();
			if (message != null) {
				StartCoroutine(fadeout ());
			}

			GameObject potager = GameObject.Find("potager");

			if (potager != null) {
				potager.GetComponent<SceneJardin> ().afficheText = true;
			}
		}
	}

	public void RappelerTetrok()
	{
		if ((!scene.rappel) && (clickable))
		{
			scene.rappel = true;
			clickable = false;
			message = GameObject.Find ("TextMessage(Clone)").GetComponent<CanvasGroup>();
			if (message != null) {
				StartCoroutine(fadeout ());
			}
		}
	}

    public void Affronter()
    {
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
		// The combat object is looked up before the 0.1 s wait, so it must already exist when the
		// button is pressed.
		GameObject sceneDeCombat = GameObject.FindGameObjectWithTag("combat");
        yield return new WaitForSeconds(.1f);
        sceneDeCombat.GetComponent<SceneExplorations>().Affronter();
		Destroy(GameObject.Find("TextMessage(Clone)"));
    }

    public void OuiPlanter()
    {   
		GameObject potager = GameObject.Find("potager");
		if ((!potager.GetComponent<SceneJardin>().afficheText) && (clickable))
        {
			potager.GetComponent<SceneJardin>().planter();
			potager.GetComponent<SceneJardin>().afficheText = true;
            clickable = false;
            Transform t = selected.transform.parent;

            // On enlève l'item du jeu
            bool removed = GameObject.Find("_InventoryManager").transform.GetComponent<InventoryManager>().RemoveFromInventory(objet.id, 1);

            // The slot still counts the selected entry because Destroy only takes effect at the
            // end of the frame, so two children are subtracted; for example, 3 children show 1
            // remaining.
            int tot = t.childCount - 2;
            t.GetComponentInChildren<UnityEngine.UI.Text>().text = tot.ToString();

            // Two children means the entry being removed was the last one, so the whole slot is
            // destroyed.
            if (t.childCount == 2)
            {
                Object.Destroy(t.gameObject);
            }

            Object.Destroy(selected.gameObject);

            fermerMessage();
        }

    }

    public void NonPlanter()
    {
		GameObject potager = GameObject.Find("potager");
		if ((!potager.GetComponent<SceneJardin> ().afficheText) && (clickable)) {
			potager.GetComponent<SceneJardin> ().pasPlanter ();
			potager.GetComponent<SceneJardin> ().afficheText = true;
			clickable = false;
			fermerMessage ();
		}
	}

	IEnumerator fadeout()
	{
		int j = 0;
		while (j < 25)
		{
			// 25 steps of 0.04 take alpha from 1 to 0, and each step lasts at least one frame; the
			// message object is destroyed after the last step.
			yield return new WaitForSeconds(.01f);
			message.alpha -= 0.04f;
			j++;
		}
		Destroy (GameObject.Find ("TextMessage(Clone)"));
	}



	public void fermerMessageMini ()
	{
		message = GetComponentInParent<CanvasGroup>();
		if (message != null) {
			StartCoroutine(fadeoutMini ());
		}
	}
	IEnumerator fadeoutMini()
	{
		// Stops the fading bubble from catching clicks; unlike fadeout, the bubble stays in the
		// scene at zero alpha.
		GetComponentInParent<CanvasGroup>().blocksRaycasts = false;
		int j = 0;
		while (j < 25)
		{
			yield return new WaitForSeconds(.01f);
			message.alpha -= 0.04f;
			j++;
		}
	}

}
