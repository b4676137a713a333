/*
 * BepInEx entry point that sets up the shared logger, applies every Harmony patch in the assembly,
 * then logs the banner.
 */
namespace MoreDashes;

using BepInEx;
using BepInEx.Logging;
using HarmonyLib;

[BepInPlugin(Constants.ModId, Constants.ModName, Constants.ModVersion)]
public class Plugin : BaseUnityPlugin
{
    internal static ManualLogSource Log;

    private void Awake()
    {
        // Set before patching, since the patches log through Plugin.Log.
        Log = Logger;

        new Harmony(Constants.ModId).PatchAll();

        Logger.LogInfo("\n" + Constants.Banner);
    }
}
