/*
 * Drives a BasePanel with one moved child and one faded Image through Init, Show and Hide, using
 * simulated frames. It checks that the tween callbacks run only once, and that a Show overrides a
 * Hide still in progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    [Fact]
    public void ShowTweensInOnceAndHideTweensOutUnlessShownAgain()
    {
        GameObject panelObj = new GameObject("Panel");
        GameObject content = new GameObject("Content");
        content.transform.SetParent(panelObj.transform);
        Image shade = new GameObject("Shade").AddComponent<Image>();
        shade.transform.SetParent(panelObj.transform);
        BasePanel panel = panelObj.AddComponent<BasePanel>();
        // The tween lists are non-public fields, so reflection fills them. Their end values of y
        // -1500 and alpha 0 form the hidden pose.
        Host.SetField(panel, "m_TweenerMoveList", new List<BasePanel.TweenerMoveObject> { new BasePanel.TweenerMoveObject { m_Object = content, m_EndValue = new Vector3(0, -1500, 0) } });
        Host.SetField(panel, "m_TweenerAphlaList", new List<BasePanel.TweenerAphlaObject> { new BasePanel.TweenerAphlaObject { m_Object = shade, m_EndColor = new Color(1, 1, 1, 0) } });

        // Init deactivates the panel and snaps every target to its end value, so it starts in the
        // hidden pose.
        panel.Init();
        Assert.False(panelObj.activeSelf);
        Assert.Equal(new Vector3(0, -1500, 0), content.transform.localPosition);
        Assert.Equal(0, shade.color.a);

        int shown = 0, secondShown = 0, hidden = 0;
        // Show activates the panel at once and tweens toward zero position and white. After 0.25 s
        // the content is part way.
        panel.Show(() => shown++);
        Assert.True(panelObj.activeSelf);
        Host.Frames(0.25f);
        Assert.InRange(content.transform.localPosition.y, -1499, -1);
        // A Show during the running show is ignored and its callback never runs. The first
        // callback runs exactly once by 0.55 s in total.
        panel.Show(() => secondShown++);
        Host.Frames(0.3f);
        Assert.Equal(Vector3.zero, content.transform.localPosition);
        Assert.Equal(Color.white, shade.color);
        Assert.Equal(1, shown);
        Assert.Equal(0, secondShown);

        // Hide tweens back to the end values, then deactivates the panel and calls back once
        // within 0.55 s.
        panel.Hide(() => hidden++);
        Host.Frames(0.55f);
        Assert.Equal(1, hidden);
        Assert.False(panelObj.activeSelf);
        Assert.Equal(new Vector3(0, -1500, 0), content.transform.localPosition);
        Assert.Equal(0, shade.color.a);

        panel.Show();
        Host.Frames(0.55f);
        // This Hide is cut off by a Show after 0.25 s. The panel stays active, ends shown, and the
        // new callback still runs, so shown reaches 2.
        panel.Hide();
        Host.Frames(0.25f);
        panel.Show(() => shown++);
        Host.Frames(0.55f);
        Assert.True(panelObj.activeSelf);
        Assert.Equal(Vector3.zero, content.transform.localPosition);
        Assert.Equal(2, shown);
    }
}
