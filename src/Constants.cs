/*
 * Holds the mod's identity strings and startup banner. The id, name and version feed the BepInEx
 * plugin attribute, and the id also names the Harmony instance that applies the patches.
 */
namespace MoreDashes;

internal static class Constants
{
    public const string ModVersion = "1.1.0";
    public const string ModAuthor = "Bravirel";
    public const string ModName = "MoreDashes";
    /// <summary>
    /// BepInEx identifies the plugin by this id, and Harmony groups its patches under it, so it has
    /// to stay unique and stable.
    /// </summary>
    public const string ModId = "com.Bravirel.MoreDashes";
    /// <summary>
    /// Logged once at startup after a leading newline, so its top border starts on a fresh line.
    /// </summary>
    public const string Banner = "+-----------------------------------------------------------------------------------------------------------+\n" +
"|                                                                                                           |\n" +
"|  ______________  _______________ __    __  _____________  __   ______  _________________________________  |\n" +
"|  ___  ____/_  / / /_  ____/__  //_/    _ \\/ /_  __ \\_  / / /   ___   |/  /__    |__  __ \\__  /___  ____/  |\n" +
"|  __  /_   _  / / /_  /    __  ,<       __  /_  / / /  / / /    __  /|_/ /__  /| |_  /_/ /_  / __  __/     |\n" +
"|  _  __/   / /_/ / / /___  _  /| |      _  / / /_/ // /_/ /     _  /  / / _  ___ |  ____/_  /___  /___     |\n" +
"|  /_/      \\____/  \\____/  /_/ |_|      /_/  \\____/ \\____/      /_/  /_/  /_/  |_/_/     /_____/_____/     |\n" +
"|                                                                                                           |\n" +
"+-----------------------------------------------------------------------------------------------------------+";
}
