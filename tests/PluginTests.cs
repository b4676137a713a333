/*
 * Tests the MoreDashes plugin by starting it once through its Awake message while console output
 * is captured, then waking ability grids built from known dash entries so the patched AbilityGrid
 * Awake runs. The static constructor records the startup log. Each test's constructor clears the
 * shared writer and resets the patch's static added flags, so every test starts from the same
 * state. Helpers give each dash a fixed length, speed and cooldown, so the appended entries'
 * scaled values can be compared as text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BoplFixedMath;
using HarmonyLib;
using UnityEngine;
using Xunit;

namespace MoreDashes.Tests;

/// <summary>
/// Starts the plugin once as the loader does, then wakes ability grids and dashes as the game does.
/// </summary>
public class PluginTests
{
    private static readonly StringWriter Output = new();
    private static readonly string StartLog;
    private static readonly Type AwakePatch = AccessTools.TypeByName("MoreDashes.AbilityGrid_Awake_Patch");

    static PluginTests()
    {
        // Output is redirected before the plugin starts so the log lines the tests match, such as
        // the banner, can be read back from Output.
        Console.SetOut(Output);
        new GameObject("BepInEx_Manager").AddComponent<Plugin>().gameObject.SendMessage("Awake");
        StartLog = Output.ToString();
    }

    public PluginTests()
    {
        // The added flags are static fields of the patch type and outlive a test, so without this
        // an earlier test's run would leave them set for the next.
        Output.GetStringBuilder().Clear();
        foreach (string flag in new[] { "_addedSuperDash", "_addedMegaDash", "_addedUpDash" })
            AccessTools.Field(AwakePatch, flag).SetValue(null, false);
    }

    /// <summary>
    /// The texture is 100 wide at 50 pixels per unit, while appended entries are expected at 64 and
    /// 32, so an entry still reporting 100 and 50 is using this icon.
    /// </summary>
    private static readonly Sprite DashIcon = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 50);

    private static NamedSprite DashEntry(string name)
    {
        GameObject ability = new(name);
        Dash dash = ability.AddComponent<Dash>();
        // Base values 4, 2 and 1 make scaling visible: SuperDash is expected at 8 4 2, MegaDash at
        // 12 6 3 and UpDash at 2 1 0.5.
        dash.dashLength = (Fix)4f;
        dash.leaveSpeed = (Fix)2f;
        ability.AddComponent<Ability>().Cooldown = (Fix)1f;
        return new NamedSprite(name, DashIcon, ability, true);
    }

    private static AbilityGrid Grid(params string[] names)
    {
        AbilityGrid grid = new GameObject("AbilityGrid").AddComponent<AbilityGrid>();
        grid.abilityIcons = new NamedSpriteList { sprites = names.Select(DashEntry).ToList() };
        return grid;
    }

    private static List<NamedSprite> Awake(AbilityGrid grid)
    {
        grid.gameObject.SendMessage("Awake");
        return grid.abilityIcons.sprites;
    }

    /// <summary>
    /// Joins dash length, leave speed and cooldown with spaces, using Fix's text form, so one
    /// string compares all three.
    /// </summary>
    private static string Values(NamedSprite entry) => $"{entry.associatedGameObject.GetComponent<Dash>().dashLength} " +
        $"{entry.associatedGameObject.GetComponent<Dash>().leaveSpeed} {entry.associatedGameObject.GetComponent<Ability>().Cooldown}";

    [Fact]
    public void StartLogsTheBannerAndPatchesTheGame()
    {
        Assert.StartsWith("[Info   : MoreDashes] \n+-----", StartLog);
        Assert.Equal(2, Harmony.GetAllPatchedMethods().Count(method => Harmony.GetPatchInfo(method).Owners.Contains("com.Bravirel.MoreDashes")));
    }

    [Fact]
    public void AwakeAppendsScaledCopiesOfTheDash()
    {
        List<NamedSprite> sprites = Awake(Grid("Dash"));

        Assert.Equal(["Dash", "SuperDash", "MegaDash", "UpDash"], sprites.Select(entry => entry.name));
        Assert.Equal(["4 2 1", "8 4 2", "12 6 3", "2 1 0.5"], sprites.Select(Values));
        Assert.All(sprites, entry => Assert.True(entry.isOffensiveAbility));
        Assert.Equal([100f, 64, 64, 64], sprites.Select(entry => entry.sprite.rect.width));
        Assert.Equal([50f, 32, 32, 32], sprites.Select(entry => entry.sprite.pixelsPerUnit));
    }

    [Fact]
    public void OnlyUpDashIgnoresTheInput()
    {
        // performDash rewrites the private inputVector in place; only the fourth entry, UpDash, is
        // expected to turn (-1, 0.5) into (0, 1).
        Vec2 input = new((Fix)(-1f), (Fix)0.5f);
        IEnumerable<string> directions = Awake(Grid("Dash")).Select(entry =>
        {
            Traverse inputVector = Traverse.Create(entry.associatedGameObject.GetComponent<Dash>()).Field("inputVector");
            inputVector.SetValue(input);
            entry.associatedGameObject.SendMessage("performDash");
            Vec2 direction = inputVector.GetValue<Vec2>();
            return $"{direction.x} {direction.y}";
        });

        Assert.Equal(["-1 0.5", "-1 0.5", "-1 0.5", "0 1"], directions);
    }

    [Fact]
    public void WithoutADashNothingIsAddedUntilOneIsListed()
    {
        AbilityGrid grid = Grid("Spike");
        Assert.Single(Awake(grid));
        Assert.Contains("[Error  : MoreDashes] Couldn't find dash in the ability list", Output.ToString());

        // The dash is matched regardless of case, and the earlier failed Awake does not stop this
        // second one from appending.
        grid.abilityIcons.sprites.Add(DashEntry("DASH"));
        Assert.Equal(["Spike", "DASH", "SuperDash", "MegaDash", "UpDash"], Awake(grid).Select(entry => entry.name));
    }

    [Fact]
    public void ListedNamesAreSkippedAndNothingIsAddedTwice()
    {
        // "superdash" counts as SuperDash, so only MegaDash and UpDash are appended; a second
        // Awake then adds nothing and logs nothing.
        AbilityGrid grid = Grid("Dash", "superdash");
        Assert.Equal(["Dash", "superdash", "MegaDash", "UpDash"], Awake(grid).Select(entry => entry.name));
        Assert.Contains("SuperDash is already in the list, skipping", Output.ToString());

        Output.GetStringBuilder().Clear();
        Assert.Equal(4, Awake(grid).Count);
        Assert.Empty(Output.ToString());
    }

    /// <summary>
    /// Harmony prefix that replaces IconLoader.Load's resourceName argument with a name that has no
    /// embedded resource.
    /// </summary>
    private static void MissingIcon(ref string resourceName) => resourceName = "MoreDashes.Missing.png";

    [Fact]
    public void AMissingIconFallsBackToTheDashIcon()
    {
        Harmony harmony = new("MoreDashes.Tests");
        // The patch uses its own id so the finally block removes only it, leaving the plugin's two
        // patches for the other tests.
        harmony.Patch(AccessTools.Method(AccessTools.TypeByName("MoreDashes.IconLoader"), "Load"), prefix: new HarmonyMethod(typeof(PluginTests), nameof(MissingIcon)));
        try
        {
            Assert.All(Awake(Grid("Dash")), entry => Assert.Same(DashIcon, entry.sprite));
            Assert.Contains("[Error  : MoreDashes] No embedded resource called MoreDashes.Missing.png", Output.ToString());
        }
        finally { harmony.UnpatchAll("MoreDashes.Tests"); }
    }
}
