/*
 * Serializable record of one garden hole: its id, planting time, plant name and whether it is
 * free. holesManager saves a list of these with BinaryFormatter, which needs the Serializable
 * attribute.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class holesItems
{
    // Identifiant de l'objet :
    public string id;
    // Date de plantation :
    public DateTime plantationDate = DateTime.MinValue;
    public int evolution;
    // Plante de l'objet :
    public string plante = string.Empty;
    //  Trou libre ?
    public bool libre = true;


    public holesItems(string id, DateTime plantationDate, string plante, bool libre)
    {
        this.id = id;
        this.plantationDate = plantationDate;
        this.plante = plante;
        this.evolution = evolution;
        this.libre = libre;
    }

    /// <summary>
    /// The other fields keep their initializers: a MinValue date, an empty plant and a free hole.
    /// </summary>
    public holesItems(string id)
    {
        this.id = id;
    }

    // Contructeur vide
    public holesItems()
    {
    }

    // To string
    public override string ToString()
    {
        return "  id : " + id +
            "\n  Date de plantation : " + plantationDate +
            "\n  Plante : " + plante +
            "\n  Evolution : " + evolution +
            "\n  Libre: " + (libre ? "true" : "false") +
            "\n";
    }
}
