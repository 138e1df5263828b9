/*
 * Runs PushAd against a local AdServer, with its own temporary data folder, call list and captured
 * log for each test. Start mimics a fresh launch on the same folder, so files saved by one start
 * are seen by the next. Downloads and choices finish in the background, so tests poll with
 * WaitUntil before asserting. Game callbacks are recorded as "kind name iosAppID", where the name
 * is the package.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PushAdTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets a fresh server, data folder,
    /// call list and log, and Dispose runs after it.
    /// </summary>
    readonly AdServer m_Server = new AdServer();

    readonly string m_Data = Directory.CreateTempSubdirectory("pushad-test-").FullName;

    readonly List<string> m_Calls = new List<string>();

    readonly StringWriter m_Log = Host.CaptureLog();

    public void Dispose()
    {
        m_Server.Dispose();
        Directory.Delete(m_Data, true);
    }

    // The game's part: a new start of the game, with its callbacks, on the same data folder.
    PushAd Start(params string[] installed)
    {
        // Clearing the private static instance makes GetInstance build a new PushAd, as a relaunch
        // would.
        typeof(PushAd).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Screen.width = 1080;
        Screen.height = 1920;
        Application.persistentDataPath = m_Data;
        PushAd ad = PushAd.GetInstance();
        ad.strHttpUrl = m_Server.Url;
        ad.gameClick = (name, iosAppID) => m_Calls.Add("click " + name + " " + iosAppID);
        ad.gameClose = (name, iosAppID) => m_Calls.Add("close " + name + " " + iosAppID);
        ad.gamePrivacy = (name, iosAppID) => m_Calls.Add("privacy " + name + " " + iosAppID);
        ad.windowGameClick = (name, iosAppID) => m_Calls.Add("window " + name + " " + iosAppID);
        // Reports 1 for packages listed in installed, and 0 for all others.
        ad.gameIsInstallApp = package => installed.Contains(package) ? 1 : 0;
        ad.Init(false);
        return ad;
    }

    static void WaitUntil(Func<bool> condition)
    {
        // Polls up to 300 times, 50 ms apart, for about 15 s. On timeout it returns silently, so
        // the caller's own assert is what fails.
        for (int i = 0; i < 300 && !condition(); i++)
        {
            Thread.Sleep(50);
        }
    }

    PushAd StartReady(params string[] installed)
    {
        PushAd ad = Start(installed);
        WaitUntil(ad.IsCanShow);
        Assert.True(ad.IsCanShow());
        return ad;
    }

    static Transform Canvas(PushAd ad)
    {
        // pushadObj is the private root of the ad's UI.
        return Host.GetField<GameObject>(ad, "pushadObj").transform;
    }

    static Transform ScrollContent(PushAd ad)
    {
        return Canvas(ad).Find("PushAdScroll").Find("ViewPort").Find("Content");
    }

    /// <summary>
    /// Tells which asset a Spine graphic shows by the name of its material's main texture, such as
    /// "SpaceRunner_small".
    /// </summary>
    static string SpineName(Transform obj)
    {
        return obj.GetComponent<SkeletonGraphic>().material.mainTexture.name;
    }

    [Fact]
    public void DownloadsOnlyNewOrChangedGamesAndKeepsTheConfigForAFailedRequest()
    {
        // The served list has SpaceRunner, CandyJump and TankBattle at indexes 0 to 2. TankBattle
        // is held back so the first start fetches only two zips.
        JsonArray games = m_Server.Config["data"].AsArray();
        JsonNode tankBattle = games[2];
        games.RemoveAt(2);
        StartReady();
        Assert.Equal(new[] { "CandyJump.zip", "SpaceRunner.zip", "config.json" }, m_Server.TakeRequests());
        // Each zip is unpacked into a folder named after its game, and config.json is saved
        // exactly as served.
        Assert.True(File.Exists(Path.Combine(m_Data, "CandyJump", "CandyJump_small.atlas")));
        Assert.Equal(m_Server.Config.ToJsonString(), File.ReadAllText(Path.Combine(m_Data, "config.json")));

        // With TankBattle added back, only its zip is fetched; the other two are reused from disk.
        games.Add(tankBattle);
        StartReady();
        Assert.Equal(new[] { "TankBattle.zip", "config.json" }, m_Server.TakeRequests());

        // Raising CandyJump's version to 2 downloads only that game again. An unchanged config, as
        // on the next start, fetches nothing but config.json.
        games[1]["version"] = 2;
        StartReady();
        Assert.Equal(new[] { "CandyJump.zip", "config.json" }, m_Server.TakeRequests());

        StartReady();
        Assert.Equal(new[] { "config.json" }, m_Server.TakeRequests());

        // With the server gone, the start logs a failed download, yet StartReady still passes,
        // using the saved config and files.
        m_Server.Dispose();
        StartReady();
        Assert.Contains("download failed!", m_Log.ToString());
    }

    [Fact]
    public void AGameZipTheServerLacksFailsTheDownloadAtOnce()
    {
        // The clone is renamed Missing, so the server has no folder for it and its zip gets a 404.
        JsonNode missing = m_Server.Config["data"][2].DeepClone();
        missing["name"] = "Missing";
        m_Server.Config["data"].AsArray().Add(missing);
        PushAd ad = Start();
        WaitUntil(() => m_Log.ToString().Contains("save zip failed!"));
        Assert.Contains("save zip failed!", m_Log.ToString());
        // After the failed zip, no config.json is saved and nothing can be shown.
        Assert.False(File.Exists(Path.Combine(m_Data, "config.json")));
        Assert.False(ad.IsCanShow());
    }

    [Fact]
    public void ShowNumberAtOrAboveTheCountShowsAllButInstalledGames()
    {
        // With the shipped showNumber at or above the game count, every game that is not installed
        // is shown in config order. Here CandyJump, at index 1, is left out.
        PushAd ad = StartReady("com.example.candyjump");
        Assert.Equal(new[] { 0, 2 }, Host.GetField<List<int>>(ad, "listShowIndex"));
    }

    [Fact]
    public void FewerAwaysShowGamesThanShowNumberAreFilledAtRandom()
    {
        // Two slots and CandyJump no longer awaysShow: index 0 stays first, and the other slot is
        // filled at random without a repeat.
        m_Server.Config["baseConfig"]["showNumber"] = 2;
        m_Server.Config["data"][1]["awaysShow"] = 0;
        List<int> shown = Host.GetField<List<int>>(StartReady(), "listShowIndex");
        Assert.Equal(0, shown[0]);
        Assert.Equal(2, shown.Distinct().Count());
    }

    [Theory]
    [InlineData(1, "awaysshow.txt", "loopshow.txt")]
    [InlineData(3, "loopshow.txt", "awaysshow.txt")]
    public void AwaysShowRotationIsKeptBetweenStarts(int showNumber, string indexFile, string otherFile)
    {
        // Three starts share one data folder. The current game goes SpaceRunner, CandyJump,
        // SpaceRunner while the saved file reads 1, 2, 1, so the rotation survives restarts.
        // showNumber 1 keeps it in awaysshow.txt and 3 in loopshow.txt, and the other file is
        // never written.
        m_Server.Config["baseConfig"]["showNumber"] = showNumber;
        List<string> current = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            current.Add(StartReady().GetCurrentGameName() + " " + File.ReadAllText(Path.Combine(m_Data, indexFile)));
        }
        Assert.Equal(new[] { "SpaceRunner 1", "CandyJump 2", "SpaceRunner 1" }, current);
        Assert.False(File.Exists(Path.Combine(m_Data, otherFile)));
    }

    [Fact]
    public void ShowNumberZeroLeavesNothingToShow()
    {
        // With no slots, the choice logs an error, the ad is marked as not showable, and IsCanShow
        // stays false.
        m_Server.Config["baseConfig"]["showNumber"] = 0;
        PushAd ad = Start();
        WaitUntil(() => m_Log.ToString().Contains("gen rand show error!"));
        Assert.Contains("set not show", m_Log.ToString());
        Assert.False(ad.IsCanShow());
    }

    [Fact]
    public void ShowBuildsTheAdWhoseButtonsCallBackWithTheCurrentGame()
    {
        PushAd ad = StartReady();
        // Show activates the canvas, sets the background sprite, and puts the current game in the
        // big Spine view. The others go into the scroll as _small items in config order.
        ad.Show();
        Transform canvas = Canvas(ad);
        Assert.True(canvas.gameObject.activeSelf);
        Assert.NotNull(canvas.Find("Background").GetComponent<Image>().sprite);
        Assert.Equal("SpaceRunner", SpineName(canvas.Find("PushAd")));
        Assert.Equal(new[] { "CandyJump_small", "TankBattle_small" }, ScrollContent(ad).Cast<Transform>().Select(SpineName));
        GameObject play = canvas.Find("Play").gameObject;
        // The Play button stays hidden for the first 0.9 s and appears by 1.5 s, along with the
        // current game's _play animation.
        Host.Frames(0.9f);
        Assert.False(play.activeSelf);
        Host.Frames(0.6f);
        Assert.True(play.activeSelf);
        Assert.Equal("SpaceRunner_play", SpineName(canvas.Find("PlayAnim")));

        // Every button reports the current game: Play and the big view as click, Close as close,
        // and Privacy as privacy.
        foreach (string button in new[] { "Play", "Close", "Privacy", "PushAd" })
        {
            Host.Click(canvas.Find(button).gameObject);
        }
        string game = "com.example.spacerunner 1000000001";
        Assert.Equal(new[] { "click " + game, "close " + game, "privacy " + game, "click " + game }, m_Calls);
    }

    [Fact]
    public void PopupsAndScrollItemsEnableTheirButtonsAtTheEnd()
    {
        // Close is still disabled at 0.3 s and enabled at full scale by 0.6 s. At 1.16 s every
        // scroll item is disabled and the first is still moving while the second no longer
        // changes, and by 1.36 s all are enabled.
        PushAd ad = StartReady();
        ad.Show();
        Button close = Canvas(ad).Find("Close").GetComponent<Button>();
        Button[] items = ScrollContent(ad).Cast<Transform>().Select(item => item.GetComponent<Button>()).ToArray();
        Host.Frames(0.3f);
        Assert.False(close.enabled);
        Host.Frames(0.3f);
        Assert.True(close.enabled);
        Assert.Equal(Vector3.one, close.transform.localScale);

        Host.Frames(0.4f);
        EngineLoop.Frame(0.16f);
        Vector3[] between = items.Select(item => item.transform.localPosition).ToArray();
        Assert.All(items, item => Assert.False(item.enabled));
        Host.Frames(0.2f);
        Assert.NotEqual(between[0], items[0].transform.localPosition);
        Assert.Equal(between[1], items[1].transform.localPosition);
        Assert.All(items, item => Assert.True(item.enabled));
    }

    [Fact]
    public void ClickingASmallGameMakesItTheCurrentOne()
    {
        PushAd ad = StartReady();
        ad.Show();
        Host.Frames(2);
        // After 2 s the intro animations are over. Clicking the first scroll item, CandyJump,
        // makes it current and moves it into the big view.
        Host.Click(ScrollContent(ad).GetChild(0).gameObject);
        Assert.Equal("CandyJump", ad.GetCurrentGameName());
        Assert.Equal("CandyJump", SpineName(Canvas(ad).Find("PushAd")));
        Assert.Equal(new[] { "SpaceRunner_small", "TankBattle_small" }, ScrollContent(ad).Cast<Transform>().Select(SpineName));
        // SpaceRunner takes CandyJump's place in the scroll. Items are named by config index, so
        // the scroll reads 0, 2.
        Assert.Equal(new[] { "0", "2" }, ScrollContent(ad).Cast<Transform>().Select(item => item.name));
        Host.Frames(2);
        Host.Click(Canvas(ad).Find("Play").gameObject);
        Assert.Equal(new[] { "click com.example.candyjump 1000000002" }, m_Calls);
    }

    [Fact]
    public void ClosedConfigRefusesShowAndWindow()
    {
        // With both Android switches at 0, Show leaves the canvas hidden, GetWindowGame gives
        // null, and the refusal is logged.
        m_Server.Config["baseConfig"]["openFullScreenAndroid"] = 0;
        m_Server.Config["baseConfig"]["openSmallAndroid"] = 0;
        PushAd ad = StartReady();
        ad.Show();
        Assert.False(Canvas(ad).gameObject.activeSelf);
        Assert.Null(ad.GetWindowGame());
        Assert.Contains("close config show!", m_Log.ToString());
    }

    [Fact]
    public void HideAndRefreshChoosesAgainForTheNextShow()
    {
        PushAd ad = StartReady();
        ad.Show();
        ad.Hide();
        Assert.False(Canvas(ad).gameObject.activeSelf);

        ad.Show();
        // Hide only hides the ad, but HideAndRefresh also chooses again. After waiting for
        // IsCanShow, the next Show has CandyJump as the current game.
        ad.HideAndRefresh();
        Assert.False(Canvas(ad).gameObject.activeSelf);
        WaitUntil(ad.IsCanShow);
        ad.Show();
        Assert.True(Canvas(ad).gameObject.activeSelf);
        Assert.Equal("CandyJump", ad.GetCurrentGameName());
        Assert.Equal("CandyJump", SpineName(Canvas(ad).Find("PushAd")));
    }

    [Fact]
    public void WindowGameIsTheSpineOrTheVideoOfTheCurrentGame()
    {
        // For SpaceRunner the window is a "window" object showing its _small Spine. Clicking it
        // reports a window event.
        PushAd ad = StartReady();
        GameObject window = ad.GetWindowGame();
        Assert.Equal("window", window.name);
        Assert.Equal("SpaceRunner_small", SpineName(window.transform));
        Host.Click(window);

        ad.Show();
        Host.Frames(2);
        Host.Click(ScrollContent(ad).GetChild(0).gameObject);
        window = ad.GetWindowGame();
        Assert.Equal("windowEx", window.name);
        // Once CandyJump is current, the window is "windowEx", a VideoPlayer playing promo.mp4
        // from that game's folder under the data path.
        Assert.Equal("file://" + m_Data + "/CandyJump/promo.mp4", window.GetComponent<UnityEngine.Video.VideoPlayer>().url);
        Host.Click(window);
        Assert.Equal(new[] { "window com.example.spacerunner 1000000001", "window com.example.candyjump 1000000002" }, m_Calls);
    }

    [Fact]
    public void ForceClickGameClicksTheCurrentGame()
    {
        // ForceClickGame reports a click for the current game without any Show and leaves the
        // current game unchanged.
        PushAd ad = StartReady();
        ad.ForceClickGame();
        Assert.Equal("SpaceRunner", ad.GetCurrentGameName());
        Assert.Equal(new[] { "click com.example.spacerunner 1000000001" }, m_Calls);
    }
}
