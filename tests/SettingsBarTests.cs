/*
 * Builds HomeFunctionBtns and GameOverFuntionBtns bars with a child object for each button, after
 * setting the GameDataManager switches they read. It checks which buttons Refresh shows. It also
 * checks that Setting's tween opens them in a row to the left of Setting, 85 units apart, and
 * closes them back onto it.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Toolkit;
using UnityEngine;
using Xunit;

public class SettingsBarTests
{
    /// <summary>
    /// Setting's position is the origin the open offsets are measured from.
    /// </summary>
    static readonly Vector3 s_SettingPosition = new Vector3(400, -800, 0);

    static Dictionary<string, GameObject> Build<T>(out T bar, bool audio, bool shake, bool ad, params string[] names) where T : MonoBehaviour
    {
        // The switches are set before the bar is built so that Refresh reads these values.
        MonoSingleton<GameDataManager>.Instance.Audio = audio;
        MonoSingleton<GameDataManager>.Instance.PhoneShake = shake;
        MonoSingleton<GameDataManager>.Instance.AD = ad;
        GameObject barObj = new GameObject(typeof(T).Name);
        bar = barObj.AddComponent<T>();
        Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();
        // Each name becomes a child object and is assigned to the bar's field "m_" plus the name.
        // Names must include Setting, or the lookup below throws.
        foreach (string name in names)
        {
            buttons[name] = new GameObject(name);
            buttons[name].transform.SetParent(barObj.transform);
            Host.SetField(bar, "m_" + name, buttons[name]);
        }
        buttons["Setting"].transform.localPosition = s_SettingPosition;
        return buttons;
    }

    static void AssertOpenAt(GameObject button, float offset)
    {
        Assert.True(button.activeSelf);
        // For example, an offset of 170 expects (230, -800, 0).
        Assert.Equal(s_SettingPosition - Vector3.right * offset, button.transform.localPosition);
        Assert.Equal(Vector3.one, button.transform.localScale);
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(false, false)]
    public void HomeSettingOpensSoundAndVibrationThenCloses(bool audio, bool shake)
    {
        Dictionary<string, GameObject> buttons = Build(out HomeFunctionBtns bar, audio, shake, true, "NOAD", "NOShake", "Shake", "Audio", "NOAudio", "Restore", "Setting");
        // Refresh(true) closes the bar: with AD on, NOAD is the only button shown.
        bar.Refresh(true);
        Assert.True(buttons["NOAD"].activeSelf);
        Assert.All(new[] { "NOShake", "Shake", "Audio", "NOAudio", "Restore" }, name => Assert.False(buttons[name].activeSelf));

        var log = Host.CaptureLog();
        // A second press while the bar is opening is ignored. By 0.55 s in total the bar is open,
        // and GameMenu is logged once.
        bar.Setting();
        Host.Frames(0.25f);
        bar.Setting();
        Host.Frames(0.3f);
        GameObject sound = buttons[audio ? "Audio" : "NOAudio"];
        GameObject vibration = buttons[shake ? "Shake" : "NOShake"];
        // Sound sits 170 left and vibration 85 left. Only the variant matching each switch is
        // shown, and Setting is turned to 45°.
        AssertOpenAt(sound, 170);
        AssertOpenAt(vibration, 85);
        Assert.False(buttons[audio ? "NOAudio" : "Audio"].activeSelf);
        Assert.False(buttons[shake ? "NOShake" : "Shake"].activeSelf);
        Assert.Equal(45, buttons["Setting"].transform.localEulerAngles.z);
        Assert.Single(Regex.Matches(log.ToString(), "GameMenu"));

        // The third press closes the bar within 0.6 s: sound is back on Setting's position,
        // vibration is scaled to zero, and Setting's rotation is back at 0.
        bar.Setting();
        Host.Frames(0.6f);
        Assert.Equal(s_SettingPosition, sound.transform.localPosition);
        Assert.Equal(Vector3.zero, vibration.transform.localScale);
        Assert.Equal(0, buttons["Setting"].transform.localEulerAngles.z);
    }

    [Fact]
    public void HomeRefreshInitClosesTheBarAndFollowsAd()
    {
        Dictionary<string, GameObject> buttons = Build(out HomeFunctionBtns bar, true, true, false, "NOAD", "NOShake", "Shake", "Audio", "NOAudio", "Restore", "Setting");
        // With AD off, the bar is opened and then closed again by Refresh(true), which also hides
        // NOAD.
        bar.Setting();
        Host.Frames(0.6f);
        bar.Refresh(true);
        Assert.All(new[] { "NOAD", "Shake", "Audio" }, name => Assert.False(buttons[name].activeSelf));

        bar.Setting();
        Host.Frames(0.6f);
        AssertOpenAt(buttons["Audio"], 170);
    }

    [Fact]
    public void GameOverSettingOpensRankVibrationSoundRefreshFollowsAndRefreshInitResets()
    {
        // On the game-over bar the order from Setting is Rank at 85, Shake at 170 and Audio at
        // 255, and opening logs End_Menu.
        Dictionary<string, GameObject> buttons = Build(out GameOverFuntionBtns bar, true, true, true, "NOAD", "NOShake", "Shake", "Audio", "NOAudio", "Restore", "Rank", "Setting");
        bar.Refresh(true);
        var log = Host.CaptureLog();
        bar.Setting();
        Host.Frames(0.6f);
        AssertOpenAt(buttons["Rank"], 85);
        AssertOpenAt(buttons["Shake"], 170);
        AssertOpenAt(buttons["Audio"], 255);
        Assert.Contains("End_Menu", log.ToString());

        // Refresh without true keeps the open bar and swaps Audio for NOAudio to follow the
        // switch.
        MonoSingleton<GameDataManager>.Instance.Audio = false;
        bar.Refresh();
        Assert.All(new[] { "Rank", "Shake", "NOAudio" }, name => Assert.True(buttons[name].activeSelf));
        Assert.False(buttons["Audio"].activeSelf);

        // Refresh(true) with AD off hides every button. Reopening puts Rank at 85 again.
        MonoSingleton<GameDataManager>.Instance.AD = false;
        bar.Refresh(true);
        Assert.All(new[] { "NOAD", "Rank", "Shake", "Audio", "NOShake", "NOAudio", "Restore" }, name => Assert.False(buttons[name].activeSelf));

        bar.Setting();
        Host.Frames(0.6f);
        AssertOpenAt(buttons["Rank"], 85);
    }
}
