// Stand-in for the game's own types: the ability grid, its list of abilities, the Dash and
// Ability components and the game's fixed-point math. The game's logic is not rebuilt.
using System.Collections.Generic;
using System.Globalization;
using BoplFixedMath;
using UnityEngine;

namespace BoplFixedMath
{
    /// <summary>
    /// A plain number in place of the game's fixed-point type.
    /// </summary>
    public readonly struct Fix(double value)
    {
        private readonly double _value = value;

        public static explicit operator Fix(float value) => new(value);

        public static Fix operator *(Fix a, Fix b) => new(a._value * b._value);

        public override string ToString() => _value.ToString(CultureInfo.InvariantCulture);
    }
}

public struct Vec2(Fix x, Fix y)
{
    public static readonly Vec2 up = new((Fix)0f, (Fix)1f);

    public Fix x = x, y = y;
}

public class NamedSprite(string name, Sprite sprite, GameObject associatedGameObject, bool isOffensiveAbility)
{
    public string name = name;
    public Sprite sprite = sprite;
    public GameObject associatedGameObject = associatedGameObject;
    public bool isOffensiveAbility = isOffensiveAbility;
}

public class NamedSpriteList
{
    public List<NamedSprite> sprites = [];
}

public class AbilityGrid : MonoBehaviour
{
    public NamedSpriteList abilityIcons;

    // The game lays out its grid here.
    private void Awake() { }
}

public class Ability : MonoBehaviour
{
    public Fix Cooldown;
}

public class Dash : MonoBehaviour
{
    public Fix dashLength;
    public Fix leaveSpeed;
#pragma warning disable CS0169 // Set by the game's input, read by the game's dash.
    private Vec2 inputVector;
#pragma warning restore CS0169

    // The game moves the player along inputVector here.
    private void performDash() { }
}
