/*
 * Adds three scaled copies of the game's dash ability to the ability icon list before each
 * AbilityGrid wakes. Each copy clones the dash entry's prefab, scales its dash length, leave speed
 * and cooldown, and pairs it with an embedded icon and the template's offensive flag. Static flags
 * stop further adds once an add succeeds, and a failed add is retried on the next Awake.
 */
using BoplFixedMath;
using HarmonyLib;
using System;
using UnityEngine;

namespace MoreDashes;

[HarmonyPatch(typeof(AbilityGrid), "Awake")]
static class AbilityGrid_Awake_Patch
{
    /// <summary>
    /// Set once the matching TryAddClone returns true, including when the entry already exists, and
    /// left false after a failure.
    /// </summary>
    private static bool _addedSuperDash = false;
    private static bool _addedMegaDash = false;
    private static bool _addedUpDash = false;

    /// <summary>
    /// Name matching ignores case and skips entries with a null name. A missing name is logged and
    /// returns false with ability left at its default.
    /// </summary>
    private static bool TryGetAbility(NamedSpriteList abilityIcons, string abilityName, out NamedSprite ability)
    {
        ability = default;
        if (abilityIcons == null || abilityIcons.sprites == null) return false;

        int index = abilityIcons.sprites.FindIndex(sprite => sprite.name != null && sprite.name.ToLower() == abilityName.ToLower());
        if (index < 0) { Plugin.Log.LogError($"Couldn't find {abilityName} in the ability list"); return false; }

        ability = abilityIcons.sprites[index];
        return true;
    }

    private static bool TryAddClone(NamedSpriteList abilityIcons, string templateName, string newName, string iconResourceName, Action<GameObject> modifyClone)
    {
        if (abilityIcons == null || abilityIcons.sprites == null) return false;
        if (abilityIcons.sprites.Exists(sprite => sprite.name != null && sprite.name.ToLower() == newName.ToLower()))
        {
            Plugin.Log.LogInfo($"{newName} is already in the list, skipping");
            return true;
        }
        if (!TryGetAbility(abilityIcons, templateName, out NamedSprite template)) return false;

        // Clone the prefab so the new ability behaves exactly like the original
        GameObject clone = UnityEngine.Object.Instantiate(template.associatedGameObject);
        // The clone survives scene loads because the list entry keeps pointing at it after the
        // flags stop further adds.
        UnityEngine.Object.DontDestroyOnLoad(clone);
        // The performDash patch finds UpDash by checking whether the object name contains
        // "UpDash", so this name matters.
        clone.name = newName;
        modifyClone?.Invoke(clone);

        Sprite icon = IconLoader.Load(iconResourceName, template.sprite);
        abilityIcons.sprites.Add(new NamedSprite(newName, icon, clone, template.isOffensiveAbility));
        Plugin.Log.LogInfo($"Added {newName} (copied from {template.name})");
        return true;
    }

    /// <summary>
    /// Doubles reach and cooldown, so a cooldown of 1 becomes 2. A missing component is left alone.
    /// </summary>
    private static void AddSuperDash(NamedSpriteList abilityIcons) => _addedSuperDash |= TryAddClone(abilityIcons, "dash", "SuperDash", "MoreDashes.SuperDashIcon.png", abilityClone =>
    {
        Dash dash = abilityClone.GetComponent<Dash>();
        if (dash != null) { dash.dashLength *= (Fix)2; dash.leaveSpeed *= (Fix)2; }

        Ability ability = abilityClone.GetComponent<Ability>();
        if (ability != null) ability.Cooldown *= (Fix)2;
    });

    private static void AddMegaDash(NamedSpriteList abilityIcons) => _addedMegaDash |= TryAddClone(abilityIcons, "dash", "MegaDash", "MoreDashes.MegaDashIcon.png", abilityClone =>
    {
        Dash dash = abilityClone.GetComponent<Dash>();
        if (dash != null) { dash.dashLength *= (Fix)3; dash.leaveSpeed *= (Fix)3; }

        Ability ability = abilityClone.GetComponent<Ability>();
        if (ability != null) ability.Cooldown *= (Fix)3;
    });

    // Dashes upwards and at half length
    private static void AddUpDash(NamedSpriteList abilityIcons) => _addedUpDash |= TryAddClone(abilityIcons, "dash", "UpDash", "MoreDashes.UpDashIcon.png", abilityClone =>
    {
        Dash dash = abilityClone.GetComponent<Dash>();
        // Halving also halves the cooldown, so 1 becomes 0.5. The upward direction comes from the
        // performDash patch.
        if (dash != null) { dash.dashLength *= (Fix)0.5f; dash.leaveSpeed *= (Fix)0.5f; }

        Ability ability = abilityClone.GetComponent<Ability>();
        if (ability != null) ability.Cooldown *= (Fix)0.5f;
    });

    /// <summary>
    /// Runs before every AbilityGrid.Awake, so the new entries are in the list before the original
    /// method runs.
    /// </summary>
    public static void Prefix(AbilityGrid __instance)
    {
        if (!_addedSuperDash) AddSuperDash(__instance.abilityIcons);
        if (!_addedMegaDash) AddMegaDash(__instance.abilityIcons);
        if (!_addedUpDash) AddUpDash(__instance.abilityIcons);
    }
}
