/*
 * Serializable record of one character's saved state: identity, stats, capture, excursion and
 * timestamps. It can be built from every value, from only an id (and a quantity), or from a
 * preset. `ToString` dumps every field as readable text for logging. `CharactersAsButton` reads
 * this record and sets its excursion fields before saving it.
 */
using System;
using UnityEngine;

[Serializable]
public class CharactersItem
{
	public string id, bookId, itemName, category;
	public int quantity = 1;
	public int maxQuantity = 1;
	/// <summary>
	/// A new character built from a preset starts with mood, hunger and health at 0.5.
	/// </summary>
	public float mood, hunger, health, level;
	public int evolution;
	public string catchable;
	public bool isCapture;
	public string uiTexture;
	public DateTime lastWashing;

	public bool isExcurtion;
	public DateTime lastExcurtion;
	public string CurrentPosition;
	public DateTime lastPositionMovement;
	public DateTime lastHeatTime;
	public bool sick;

    /// <summary>
    /// Copies each argument into its field; `bookId` is not a parameter, so it stays null. The
    /// `capture` argument sets `isCapture`.
    /// </summary>
    public CharactersItem(string id, string itemName, string category, int quantity, int maxQuantity, float mood, float hunger, float health, float level, int evolution, string catchable, bool capture, string uiTexture, DateTime lastWashing,
        bool isExcurtion, DateTime lastExcurtion, string CurrentPosition, DateTime lastPositionMovement, DateTime lastHeatTime, bool sick)
            {
        this.id = id;
        this.itemName = itemName;
        this.category = category;
        this.quantity = quantity;
        this.maxQuantity = maxQuantity;

        this.mood = mood;
        this.hunger = hunger;
        this.health = health;
        this.level = level;
        this.evolution = evolution;
        this.catchable = catchable;
        this.isCapture = capture;
        this.uiTexture = uiTexture;
        this.lastWashing = lastWashing;

        this.isExcurtion = isExcurtion;
        this.lastExcurtion = lastExcurtion;
        this.CurrentPosition = CurrentPosition;
        this.lastPositionMovement = lastPositionMovement;
        this.lastHeatTime = lastHeatTime;
        this.sick = sick;
    }

    // Used on reseting the player's folder
    public CharactersItem(string id, int quantity )
    {
        this.id = id;
        this.quantity = quantity;
    }

    // Used on reseting the player's folder
    public CharactersItem(string id)
    {
        // Every other field keeps its default: quantity and maxQuantity 1, numbers 0, strings
        // null, dates DateTime.MinValue.
        this.id = id;
    }

    /// <summary>
    /// Seeds a fresh character from a preset. The preset's quantity, mood, hunger, health and level
    /// are not used.
    /// </summary>
    public CharactersItem(CharactersItemPresets presets)
    {
        this.id = presets.id;
        itemName = presets.itemName;
        bookId = presets.bookId;
        category = presets.category;
        // Characters whose catchable mode is "AR" start with none owned (quantity 0); all others
        // start with one.
        if (presets.catchable == "AR")
        {
            quantity = 0;
        }
        else
        { quantity = 1; }
        maxQuantity = presets.maxQuantity;

        mood = 0.5f;
        hunger = 0.5f;
        health = 0.5f;
        level = 0;
        evolution = presets.evolution;
        catchable = presets.catchable;
        isCapture = false;
        uiTexture = presets.uiTexturePath;
        // DateTime.MinValue marks events that have not happened yet: washing, excursion, movement
        // and heat.
        lastWashing = DateTime.MinValue;

        isExcurtion = false;
        lastExcurtion = DateTime.MinValue;
        CurrentPosition = presets.CurrentPosition;
        lastPositionMovement = DateTime.MinValue;
        lastHeatTime = DateTime.MinValue;
        sick = false; 
    }

    public override string ToString()
    {
        string msg = "\nITEM: " + itemName +
            "\n  id: " + id +
            "\n  category: " + category +

            "\n  quantity: " + quantity +
            "\n  mood: " + mood +
            "\n  hunger: " + hunger +
            "\n  health: " + health +
            "\n  level: " + level +
            "\n  evolution: " + evolution +
            "\n  catchable: " + catchable +
            "\n  capture: " + (isCapture ? "true" : "false") +
            "\n  UI texture: " + uiTexture +
            "\n  lastWashing: " + lastWashing +

            "\n  isExcurtion: " + (isExcurtion ? "true" : "false") +
            "\n  last Excurtion: " + lastExcurtion +
            "\n  Current Position: " + CurrentPosition +
            "\n  Last position Movement: " + lastPositionMovement +
            "\n  Last heat time : " + lastHeatTime +
            "\n  Is sick : " + (sick ? "true" : "false") + "\n";

        return msg;
    }
    /// <summary>
    /// Leaves the field initialisers in place, so quantity and maxQuantity are 1.
    /// </summary>
    public CharactersItem() { }
}
