// The host's view of skeletons in the screen print: each character of a level in play with where it stands (to a
// tenth), the one in play, and its skill when it is on; another skeleton by the skin it wears, once one is set.
using System.Globalization;
using Spine.Unity;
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
            SkeletonAnimation skeleton = go.GetComponent<SkeletonAnimation>();
            return skeleton != null && skeleton.skeleton.Skin != null ? "[skeleton] skin " + skeleton.skeleton.Skin : null;
        }
        Vector3 p = go.transform.position;
        string at = string.Format(CultureInfo.InvariantCulture, "({0:0.0},{1:0.0})", p.x, p.y).Replace("-0.0", "0.0");
        return "[character " + character.UID + "] " + at + (CharacterManager.Instance.currentPlayer == character ? " in play" : "")
            + (character.skillStatus == SkillStatus.SwitchON ? " skill on" : "");
    }
}
