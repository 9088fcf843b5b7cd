/*
 * Serializable template that seeds a new `CharactersItem` through its preset constructor. Mood,
 * hunger and health default to 0.5.
 */
using System;
using UnityEngine;

[Serializable]
public class CharactersItemPresets
{
	public string id, bookId, itemName, category;
	public int quantity = 1;
	public int maxQuantity = 1;
	public float mood = 0.5f, hunger = 0.5f, health = 0.5f, level;
	public int evolution;
	public string catchable, uiTexturePath, CurrentPosition;
	/// <summary>
	/// Excluded from serialization, so only `uiTexturePath` is stored; the texture has to be
	/// assigned at runtime.
	/// </summary>
	[NonSerialized]
	public Texture2D uiTexture;

	public CharactersItemPresets() { }

    /// <summary>
    /// Copies each argument into its field; `uiTexture` is left null.
    /// </summary>
    public CharactersItemPresets(string id, string bookId, string itemName, string category, int quantity, int maxQuantity, float mood,
        float hunger, float health, float level, int evolution, string catchable, string uiTexturePath, string CurrentPosition)
    {
        this.id = id;
        this.bookId = bookId;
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
        this.uiTexturePath = uiTexturePath;
        this.CurrentPosition = CurrentPosition;
    }
}
