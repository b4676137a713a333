/*
 * Turns an embedded PNG into a sprite, falling back to the template sprite when the resource is
 * missing or can't be decoded.
 */
namespace MoreDashes;

using System.IO;
using System.Reflection;
using UnityEngine;

internal static class IconLoader
{
    public static Sprite Load(string resourceName, Sprite fallback)
    {
        using Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
        if (stream == null) { Plugin.Log.LogError($"No embedded resource called {resourceName}"); return fallback; }

        byte[] data = new byte[stream.Length];
        stream.Read(data, 0, data.Length);
        Texture2D texture = new(2, 2);
        if (!ImageConversion.LoadImage(texture, data)) { Plugin.Log.LogError($"{resourceName} isn't a valid PNG"); return fallback; }

        // Keep the new icon the same apparent size as the others
        float pixelsPerUnit = fallback.pixelsPerUnit * texture.width / fallback.rect.width;
        // With a fallback at 100 pixels per unit and 64 px wide, a 128 px icon gets 100×128/64 =
        // 200, so it spans the same 0.64 units.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), pixelsPerUnit);
    }
}
