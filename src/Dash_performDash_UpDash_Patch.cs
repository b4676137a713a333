using HarmonyLib;
using UnityEngine;

namespace MoreDashes;

// UpDash always dashes upwards it completely ignores the players inputs

[HarmonyPatch(typeof(Dash), "performDash")]
static class Dash_performDash_UpDash_Patch
{
    public static void Prefix(Dash __instance, ref Vec2 ___inputVector)
    {
        // A substring test, so names with a suffix such as "(Clone)" still match.
        if (!__instance.gameObject.name.Contains("UpDash")) return;

        ___inputVector = Vec2.up;
    }
}
