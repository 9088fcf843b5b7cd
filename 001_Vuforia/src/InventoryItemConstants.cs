/*
 * Shared item ids and category strings: a key id, three pet ids per species, category names
 * compared with InventoryItemPresets.category, such as "Graine", which the drag code tests for
 * seeds, and the three species names that the drag code also looks for in pet object names.
 */
using UnityEngine;

public static class InventoryItemConstants {
    public static readonly long KEY_ID = 1500;
    public static readonly long[] CYCLO_PET_IDS = { 6800, 6900, 7000 },
    NARBO_PET_IDS = { 7100, 7200, 7300 },
    KRYZEL_PET_IDS = { 7400, 7500, 7600 };

    public static readonly string CAT_NONE = string.Empty,
    CAT_FOOD = "food", CAT_TOOLS = "tools", CAT_ACTIONS = "actions", CAT_MUSHROOM = "mushroom",
    CAT_SEED = "Graine", CAT_TROPHY_PART_CYCLOPASS = "trophee-cyclopass",
    CAT_TROPHY_PART_NARBOROK = "trophee-narborok", CAT_TROPHY_PART_KRYZELIF = "trophee-kryzelif",
    CAT_TROPHY_CYCLOPASS = "trophee-cyclopass-final", CAT_TROPHY_NARBOROK = "trophee-narborok-final",
    CAT_TROPHY_KRYZELIF = "trophee-kryzelif-final",
    CAT_PET_PREFIX = "familier",
    CYCLO_PET = "familier-cyclopass", NARBO_PET = "familier-narborok", KRYZEL_PET = "familier-kryzelyf";

    public static readonly string CYCLOPASS = "cyclopass",
    NARBOROK = "narborok",
    KRYZELYF = "kryzelyf";
}
