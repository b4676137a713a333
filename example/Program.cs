// Plays the loader's and the game's part: starts the plugin, wakes an ability grid that holds
// the game's Dash, then prints the grid's abilities and dashes each of them to the right.
using BoplFixedMath;
using HarmonyLib;
using MoreDashes;
using UnityEngine;

// The loader creates the plugin and wakes it.
new GameObject("BepInEx_Manager").AddComponent<Plugin>().gameObject.SendMessage("Awake");

GameObject dashObject = new("Dash");
Dash dash = dashObject.AddComponent<Dash>();
dash.dashLength = (Fix)4f;
dash.leaveSpeed = (Fix)2f;
dashObject.AddComponent<Ability>().Cooldown = (Fix)1f;
Sprite dashIcon = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100);

AbilityGrid grid = new GameObject("AbilityGrid").AddComponent<AbilityGrid>();
grid.abilityIcons = new NamedSpriteList { sprites = [new NamedSprite("Dash", dashIcon, dashObject, false)] };
grid.gameObject.SendMessage("Awake");

foreach (NamedSprite entry in grid.abilityIcons.sprites)
{
    Dash entryDash = entry.associatedGameObject.GetComponent<Dash>();
    Traverse inputVector = Traverse.Create(entryDash).Field("inputVector");
    inputVector.SetValue(new Vec2((Fix)1f, (Fix)0f));
    entry.associatedGameObject.SendMessage("performDash");
    Vec2 direction = inputVector.GetValue<Vec2>();

    System.Console.WriteLine($"{entry.name}: dashLength {entryDash.dashLength}, leaveSpeed {entryDash.leaveSpeed}, " +
        $"Cooldown {entry.associatedGameObject.GetComponent<Ability>().Cooldown}, isOffensiveAbility {entry.isOffensiveAbility}, " +
        $"icon {entry.sprite.rect.width} wide at {entry.sprite.pixelsPerUnit} pixels per unit, dashes ({direction.x}, {direction.y})");
}
