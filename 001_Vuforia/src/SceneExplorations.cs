/*
 * Sets up an exploration spot named after this object's transform. Start takes an uncaptured
 * character stationed here as the enemy, collects the characters that can take part, then shows
 * one of three messages. Characters at stage 0, away or sick are left out, as is the kryzelyf
 * within 12 hours of the time stored under KryzelyfCocon. With companions but no enemy, they are
 * laid out as non-combat buttons. With an enemy, a combat button is shown; Affronter then lays out
 * the companions as combat buttons aimed at that enemy after one second.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class SceneExplorations : MonoBehaviour
{
    private static List<CharactersItem> s_characters;
    /// <summary>
    /// Holds the enemy match; an id of null means no enemy is here.
    /// </summary>
    private static CharactersItem enemy = new CharactersItem();
    private static List<CharactersItem> e_characters = new List<CharactersItem>();
    /// <summary>
    /// Instance copies of the picks that Update does not reset; Wait reads them.
    /// </summary>
    private List<CharactersItem> nse_characters = new List<CharactersItem>();
    private CharactersItem nse_enemy = new CharactersItem();
    private DateTime cocon;
    private bool isCocon;

    void Start()
    {
        GameObject.Find("Score0").GetComponent<Text>().text = "Score : " + PlayerPrefs.GetFloat("Score");
        s_characters = CharactersManager.curCharactersItems;
        foreach (CharactersItem e_item in s_characters)
        {
            // If several characters are stationed here, the last one becomes the enemy.
            if (e_item.CurrentPosition == this.transform.name && e_item.isCapture == false)
            {
                enemy = e_item;
                nse_enemy = e_item;
            }
            if (e_item.evolution != 0 && e_item.isExcurtion == false && e_item.sick == false)
            {
                if (PlayerPrefs.HasKey("KryzelyfCocon") == true && e_item.id == "kryzelyf")
                {
                    // The cocoon lasts 12 hours from the stored time.
                    cocon = Convert.ToDateTime(PlayerPrefs.GetString("KryzelyfCocon")).AddHours(12);
                    if (DateTime.Compare(DateTime.Now, cocon) < 0)
                        isCocon = true;
                }
                if (isCocon == false)
                {
                    e_characters.Add(e_item);
                    nse_characters.Add(e_item);
                }
                else
                {
                    // Reset so the next character is judged on its own.
                    isCocon = false;
                }
            }
        }

        if(enemy.id != null)
        {
            var character = Instantiate(Resources.Load(enemy.id, typeof(GameObject))) as GameObject;
            GameObject.Find("Barre-de-sante").GetComponent<Scrollbar>().size = 1f;
        }

        if(e_characters.Count == 0)
        {
            TextesManager.AfficheTexte(TextesManager.LoadTexte("exploration001"));
        }
        else if(enemy.id == null)
        {
            TextesManager.AfficheTexte(TextesManager.LoadTexte("exploration002"));
            // Buttons are 123 units apart: one sits at 0, two at -76 and 47, and three at -123, 0
            // and 123. Four or more start at -152.
            float positionx = -152f;
            if (e_characters.Count == 1)
            {
                 positionx = 0;
            }
            if (e_characters.Count == 2)
            {
                positionx = -76;
            }
            if (e_characters.Count == 3)
            {
                positionx = -123;
            }

            foreach (CharactersItem dispo in e_characters)
            {
                // The prefab name is the id followed by the stage number.
                GameObject instance = Instantiate(Resources.Load(dispo.id + dispo.evolution, typeof(GameObject))) as GameObject;
                instance.transform.parent = GameObject.Find("TextMessage(Clone)").transform;
                instance.transform.localPosition = new Vector3(positionx, -105f, 0);
                instance.GetComponent<CharactersAsButton>().combat = false;

                positionx += 123;
            }
        }
        else
        {
            TextesManager.AfficheTexte(TextesManager.LoadTexte("exploration003").Replace("[enemy.id]", enemy.itemName));
            float positionx = -123f;
            GameObject instance = Instantiate(Resources.Load("Charcters/combat/ButtonCombat", typeof(GameObject))) as GameObject;
            instance.transform.parent = GameObject.Find("TextMessage(Clone)").transform;
            instance.transform.localPosition = new Vector3(0, 0, 0);
            Destroy(GameObject.Find("Fermer"));
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Resets enemy every frame; nse_characters and nse_enemy keep the picks for Affronter.
        enemy = new CharactersItem();
        e_characters = new List<CharactersItem>();
    }

    public void Affronter()
    {
        TextesManager.AfficheTexte("Avec quel Tétrok veux tu combattre?");
        Destroy(GameObject.Find("Fermer"));

        // Wait lays out the buttons one second later, under the message shown here.
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1f);
        float positionx = -152f;
        if (nse_characters.Count == 1)
        {
            positionx = 0f;
        }
        if (nse_characters.Count == 2)
        {
            positionx = -76f;
        }
        if (nse_characters.Count == 3)
        {
            positionx = -123f;
        }

        foreach (CharactersItem dispo in nse_characters)
        {
            GameObject instance = Instantiate(Resources.Load(dispo.id + dispo.evolution, typeof(GameObject))) as GameObject;
            instance.transform.parent = GameObject.Find("TextMessage(Clone)").transform;
            instance.transform.localPosition = new Vector3(positionx, -85f, 0f);
            instance.GetComponent<CharactersAsButton>().combat = true;
            // Each button carries the enemy kept in nse_enemy, which Update does not clear.
            instance.GetComponent<CharactersAsButton>().enemy = nse_enemy;
            positionx += 123;
        }
    }
}
