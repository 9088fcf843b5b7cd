using UnityEngine;

using System;
using System.Collections.Generic;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Keeps the garden holes in a static list shared by every instance, saved in full to
/// persistentDataPath.
/// </summary>
public class holesManager : MonoBehaviour
{
    // Evite de créer plusieurs fois le manager en passant d'un niveau à l'autre
    static holesManager instance;

    // Nom du fichier dans le Persistent Data Path
    static string HOLES_DATA_FILE = "/holesInfo.dat";

    // Liste des trous du potager
    public static List<holesItems> curHolesItems = new List<holesItems>();


    /***************
     * Unity Scripts
     ***************/

    void Awake()
    {
        if (instance == null)
        {
            // S'applique aussi aux objets enfants
            DontDestroyOnLoad(gameObject);

            // Mise à jour de l'instance globale
            instance = this;
        }
        else if (instance != this)
        {
            // Supprime l'objet courant, pas le Singleton !
            Destroy(gameObject);
        }
    }

    void Start()
    {
        LoadHoles();
    }

    void Update()
    {
    }

    // Charge les objets des trous
    public static void LoadHoles()
    {
        string destination = Application.persistentDataPath + HOLES_DATA_FILE;
        FileStream file = null;

        // Anciens joueurs
        if (File.Exists(destination))
        {
            BinaryFormatter bf = new BinaryFormatter();
            file = File.Open(destination, FileMode.Open);
            try
            {
                curHolesItems = bf.Deserialize(file) as List<holesItems>;
            }
            finally
            {
                file.Close();
            }
        }
        // Nouveaux arrivants
        else
        {
            // plantes looks holes up by its parent's name, so the scene objects must carry exactly
            // these ids.
            holesItems hole1 = new holesItems("Troue-1", DateTime.MinValue, string.Empty, true);
            holesItems hole2 = new holesItems("Troue-2", DateTime.MinValue, string.Empty, true);
            holesItems hole3 = new holesItems("Troue-3", DateTime.MinValue, string.Empty, true);
            holesItems hole4 = new holesItems("Troue-4", DateTime.MinValue, string.Empty, true);

            curHolesItems = new List<holesItems>();
            curHolesItems.Add(hole1);
            curHolesItems.Add(hole2);
            curHolesItems.Add(hole3);
            curHolesItems.Add(hole4);

            //Sauvegarde
            SaveHoles();
        }
    }

    //Planter dans le potager
    public void PlanteInHole(string identifiant, string plante)
    {
        // Every hole with a matching id is updated. An unknown id changes nothing but still
        // rewrites the file.
        for (int i = 0; i < curHolesItems.Count; i++)
        {
            if (curHolesItems[i].id == identifiant)
            {
                curHolesItems[i].plantationDate = System.DateTime.Now;
                curHolesItems[i].plante = plante;
                curHolesItems[i].libre = false;
            }
        }
        SaveHoles();
    }

    //Recolter dans le potager
    public void RecolteInHole(string identifiant)
    {
        for (int i = 0; i < curHolesItems.Count; i++)
        {
            if (curHolesItems[i].id == identifiant)
            {
                // plantationDate is kept when harvesting. Only plante and libre are reset.
                curHolesItems[i].plante = String.Empty;
                curHolesItems[i].libre = true;
            }
        }
        SaveHoles();
    }


    //Récupère trou en fonction d'un identifiant
    public holesItems RecupHoles(string identifiant)
    {
        foreach (holesItems itm in curHolesItems)
        {
            if (itm.id == identifiant)
            {
                return itm;
            }
        }
        // On retourne un objet vide si pas trouvé
        return new holesItems();
    }


    // Sauvegarde des trous
    public static void SaveHoles()
    {
        // Enregistre dans le Persistent Data Path
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates any existing file, and the whole list is written again.
        FileStream file = File.Create(Application.persistentDataPath + HOLES_DATA_FILE);

        bf.Serialize(file, curHolesItems);
        file.Close();
    }
}
