// The host's view of a level in play in the screen print: each character with where it stands (to a tenth), the one
// in play, and its skill when it is on.
using System.Globalization;
using UnityEngine;

public static class PlayScreen
{
    static PlayScreen()
    {
        ScreenText.Describers.Add(Describe);
    }

    /// <summary>Adds the describer to the screen (the static constructor does it, once).</summary>
    public static void Register()
    {
    }

    private static string Describe(GameObject go)
    {
        CharacterBase character = go.GetComponent<CharacterBase>();
        if (character == null)
        {
            return null;
        }
        Vector3 p = go.transform.position;
        string at = string.Format(CultureInfo.InvariantCulture, "({0:0.0},{1:0.0})", p.x, p.y).Replace("-0.0", "0.0");
        return "[character " + character.UID + "] " + at + (CharacterManager.Instance.currentPlayer == character ? " in play" : "")
            + (character.skillStatus == SkillStatus.SwitchON ? " skill on" : "");
    }
}
