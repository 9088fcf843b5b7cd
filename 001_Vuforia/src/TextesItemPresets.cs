using UnityEngine;
using System;

// Serializable : Peut être converti et stocké dans un fichier.
// Conversion en binaire : Send to chain of bytes //
// Défaire sérialisation : binary file -> fichier fonctionnel
[Serializable]
public class TextesItemPresets
{
    #region Champs

    /// <summary>
    /// BinaryFormatter stores these field names, so renaming them breaks loading the presets file.
    /// LoadTexte matches id exactly and returns contenu.
    /// </summary>
    public string id;
    public string description;
    public string contenu;

    #endregion Champs

    #region Constructeurs

    public TextesItemPresets()
    {
    }

    public TextesItemPresets(string id, string description, string contenu)
    {
        this.id = id;
        this.description = description;
        this.contenu = contenu;
    }

    // Object mapper
    public TextesItemPresets(TextesItemPresets presets)
    {
        this.id = presets.id;
        this.description = presets.description;
        this.contenu = presets.contenu;
    }

    #endregion Constructeurs
	
}
