/*
 * Drives the SDK-facing parts of the game through Host: scenes are loaded, frames or seconds are
 * advanced, and assertions read the lines Host collects in its output list, which carry prefixes
 * such as "log: ", "sound: " and "url: ". The After helper snapshots the output length, runs an
 * action and returns only the new lines with a chosen prefix, so each assertion sees just what
 * that action produced. Tests that check two setups in one run call Host.Reset and then
 * Scenes.Install before loading again. Some tests add more-app entries or PlayerPrefs values
 * before the first load, so the scenes start from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SDK.Api;
using SDK.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SdkTests : Play
{
    /// <summary>
    /// Output lines already present are skipped by their count. For example, with 40 earlier lines
    /// and "sound: Jump" and "log: x" appended, prefix "sound: " yields just "Jump". An empty
    /// prefix keeps whole lines, which the RateGame check uses.
    /// </summary>
    static string[] After(Action action, string prefix)
    {
        int n = Host.output.Count;
        action();
        return Host.output.Skip(n).Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length)).ToArray();
    }

    /// <summary>
    /// Invokes the onClick listeners directly, so no pointer input or frame step is involved; Obj
    /// must find an object that has a Button component.
    /// </summary>
    static void Button(string name)
    {
        Obj(name).GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Reaches the Demo scene by way of the menu start path, then advances one frame so the scene's
    /// start-up code has run before a test inspects it.
    /// </summary>
    static void ToDemo()
    {
        ToMenu();
        Host.Load("Demo");
        Host.Frames(1);
    }

    [Fact]
    public void StartUpLoadsTheStartAdThenOpensTheMenuAndShowsIt()
    {
        // SDK init starts as soon as the splash loads, but the finish line and the scene change
        // each need a further frame, which the steps below check in order.
        Host.Load("splpage");
        Assert.Contains("log: SDK init", Host.output);
        Assert.False(Shown("NetworkPopup"));
        Host.Frames(1);
        Assert.Contains("log: Finish init sdk 1  success", Host.output);
        Assert.Equal("splpage", Host.sceneName);
        Host.Frames(1);
        Assert.Equal("Menu", Host.sceneName);
        Assert.Contains("log: Interstitial ad shown: start_app", Host.output);
        // Eight more seconds show that the game stays on the menu once the start ad has been
        // shown.
        Host.Seconds(8);
        Assert.Equal("Menu", Host.sceneName);

        // The start ad fails to load: the menu opens all the same.
        Assert.DoesNotContain(Host.output, l => l.StartsWith("error"));
        // The second run starts from Host.Reset followed by Scenes.Install, the same order used by
        // the other two-part test in this file.
        Host.Reset();
        Scenes.Install();
        Host.Load("splpage");
        Host.Frames(1);
        // Going offline and then reporting a load error through the listener interface gives the
        // failure case, and one frame later the menu must still be open.
        Host.online = false;
        ((IAdListener)AdsControl.Instance.interAdControl).onError("start_app", "no fill");
        Host.Frames(1);
        Assert.Equal("Menu", Host.sceneName);
    }

    [Fact]
    public void WithoutAStartAdTheNetworkPopupOpensAfterSevenSecondsAndStartsTheMenu()
    {
        // With removeads set there is no start ad, so the splash waits on its timer: at 6.9 s the
        // popup is still hidden, and 0.2 s later, past seven seconds, it appears.
        PlayerPrefs.SetInt("removeads", 1);
        Host.Load("splpage");
        Host.Seconds(6.9f);
        Assert.False(Shown("NetworkPopup"));
        Host.Seconds(0.2f);
        Assert.True(Shown("NetworkPopup"));
        Assert.Equal("splpage", Host.sceneName);
        // The popup's start button is what opens the menu, and the last check proves that no
        // interstitial was shown on the way.
        Button("BtnStart");
        Host.Frames(1);
        Assert.Equal("Menu", Host.sceneName);
        Assert.DoesNotContain(Host.output, l => l.StartsWith("log: Interstitial ad shown"));
    }

    [Fact]
    public void EachGameEventPlaysItsOwnClip()
    {
        ToLevel(0);
        Host.Seconds(0.5f);
        UIControl ui = Find<UIControl>();
        // Each After call isolates the sounds of one event, so an extra or repeated clip makes its
        // array longer and fails the check. Jump needs a press, one frame and a release. The other
        // events are direct calls or simulated contacts, and "above" is the contact that expects
        // KillEnemy rather than Hit.
        Assert.Equal(new[] { "Jump" }, After(() => { Host.Press(KeyCode.UpArrow); Host.Frames(1); Host.Release(KeyCode.UpArrow); }, "sound: "));
        Assert.Equal(new[] { "Coin" }, After(() => HostPhysics.Meet("coin"), "sound: "));
        Assert.Equal(new[] { "FireBall" }, After(ui.CallFire, "sound: "));
        Assert.Equal(new[] { "KillEnemy" }, After(() => HostPhysics.Meet("E1", "above"), "sound: "));
        Assert.Equal(new[] { "Hit" }, After(() => HostPhysics.Meet("Spikes"), "sound: "));
        Assert.Equal(new[] { "Win" }, After(() => HostPhysics.Meet("WinBox"), "sound: "));
        // These two calls run after the win and each still expects exactly one clip.
        Assert.Equal(new[] { "Button" }, After(ui.RePlayWin, "sound: "));
        Assert.Equal(new[] { "Lose" }, After(ui.CloseHs, "sound: "));
    }

    [Fact]
    public void RateDialogsOpenCloseRateAndSwitchToFeedback()
    {
        ToMenu();
        // Types 1 and 2 spawn the horizontal and the vertical dialog as clones, so both are open
        // at once and are found by their clone names.
        RateGameCallColtrol.Instance.CallRate(1);
        RateGameCallColtrol.Instance.CallRate(2);
        GameObject horizontal = Obj("RateHorizontal(Clone)");
        GameObject vertical = Obj("RateVertical(Clone)");
        Assert.NotNull(horizontal);
        Assert.NotNull(vertical);

        horizontal.GetComponent<RateControl>().Close();
        Host.Frames(1);
        // Unity's overloaded == reports a destroyed object as null, which is why this check uses
        // == and runs only after the frame step.
        Assert.True(horizontal == null);
        Assert.Equal(1, PlayerPrefs.GetInt("rate"));

        // Setting rate back to 0 makes the feedback path prove that it stores 1 itself.
        PlayerPrefs.SetInt("rate", 0);
        RateControl rate = vertical.GetComponent<RateControl>();
        rate.FeedBVack();
        Assert.False(rate.rateObj.activeSelf);
        Assert.True(rate.feedBack.activeSelf);
        rate.Oke();
        Host.Frames(1);
        Assert.True(vertical == null);
        Assert.Equal(1, PlayerPrefs.GetInt("rate"));

        RateGameCallColtrol.Instance.CallRate(1);
        // Rate emits exactly one url line, and after a frame the dialog is gone.
        Assert.Equal(new[] { "market://details?id=APP_PACKAGE_ID" }, After(() => Obj("RateHorizontal(Clone)").GetComponent<RateControl>().Rate(), "url: "));
        Host.Frames(1);
        Assert.Null(Obj("RateHorizontal(Clone)"));
    }

    [Fact]
    public void DemoMoreGameButtonsUseTheSdkListOrTheFixedTargets()
    {
        // Three entries are queued before loading. The Demo scene then shows three entries in
        // AdsControl.listMoreApp, the MoreGame2 image carries the second icon as its texture name,
        // and the buttons open the urls in list order.
        jg.b.AdConfig.moreApps.Add(("http://icons/a.png", "market://a"));
        jg.b.AdConfig.moreApps.Add(("http://icons/b.png", "market://b"));
        jg.b.AdConfig.moreApps.Add(("http://icons/c.png", "market://c"));
        ToDemo();
        Assert.Contains("log: Không ép rate", Host.output);
        Assert.Equal(3, AdsControl.listMoreApp.Count);
        // One more frame is needed before MoreGame2 shows the loaded texture.
        Host.Frames(1);
        Assert.Equal("http://icons/b.png", Obj("MoreGame2").GetComponent<Image>().sprite.texture.name);
        Assert.Equal(new[] { "market://a", "market://b", "market://c" },
            After(() => { Button("MoreGame1"); Button("MoreGame2"); Button("MoreGame3"); }, "url: "));

        Assert.DoesNotContain(Host.output, l => l.StartsWith("error"));
        // With no configured entries the list stays empty, and the three buttons open their fixed
        // targets instead.
        Host.Reset();
        Scenes.Install();
        ToDemo();
        Assert.Empty(AdsControl.listMoreApp);
        Assert.Equal(new[] { "market://details?id=com.jalrelor.fireboy.watergirl.icegirl.maze", "market://details?id=com.ben.refclass.hero.alien.india.transform",
                "market://details?id=ice.fire.water.boy.girl.maze.light.crystal.temp.forest" },
            After(() => { Button("MoreGame1"); Button("MoreGame2"); Button("MoreGame3"); }, "url: "));
    }

    [Fact]
    public void DemoEscapeQuitsOrShowsTheLoadedExitAd()
    {
        ToDemo();
        // While the exit ad is available, Escape shows it and the app does not quit; once offline,
        // the same key quits.
        Assert.Equal(new[] { "Exit ad shown" }, After(() => { Host.Press(KeyCode.Escape); Host.Frames(1); }, "log: "));
        Assert.False(Host.quit);

        Host.online = false;
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.True(Host.quit);
    }

    [Fact]
    public void DemoButtonsLogRateShowAdsAndBanner()
    {
        ToDemo();
        DemoScript demo = Find<DemoScript>();
        Assert.Equal(new[] { "Event logged: Level_10 Play_game" }, After(demo.LogEventTest, "log: "));
        // The empty prefix keeps both the log line and the url line, so their order is checked as
        // well.
        Assert.Equal(new[] { "log: Event logged: Rate_button Click_button", "url: market://details?id=com.example.mainapp" },
            After(demo.RateGame, ""));
        // Both lines appear only after two frames. The show names game_over, while ShowTimeAds
        // below logs an empty name after the colon.
        Assert.Equal(new[] { "Load ads completed ", "Interstitial ad shown: game_over" },
            After(() => { demo.gamePlayOnclick(); Host.Frames(2); }, "log: "));
        Assert.Equal(new[] { "Interstitial ad shown: " }, After(demo.ShowTimeAds, "log: "));
        // Two calls log positions 1 and then 2, so the position advances on each call.
        Assert.Equal(new[] { "Banner shown at position 1", "Banner shown at position 2" },
            After(() => { demo.ShowBanner(); demo.ShowBanner(); }, "log: "));
    }

    [Fact]
    public void RewardedDemoStatusFollowsTheSdkAnswers()
    {
        ToDemo();
        RewardedScript rewarded = Find<RewardedScript>();
        // The status shows its scene default text before any SDK answer arrives.
        Assert.Equal("AAAAAAAAA", Text("Status"));
        rewarded.LoadRewarded();
        Host.Frames(2);
        // The load and show answers arrive after frame steps, and the status text follows the
        // latest answer.
        Assert.Equal("Load Admob video completed", Text("Status"));
        rewarded.ShowRewarded();
        Assert.Contains("log: Rewarded video shown", Host.output);
        Host.Frames(2);
        Assert.Equal("XEM xong Video Ads ", Text("Status"));

        ((RAdListener)AdsControl.rewardAds).onVideoCloseWithOutRewarded();
        // The close-without-reward call above changes the status at once, without a frame step.
        Assert.Equal("Closed Video ads.", Text("Status"));
        rewarded.LoadAndShowRewarded();
        Host.Frames(2);
        Assert.Equal("XEM xong Video Ads ", Text("Status"));
        // A total of two shown lines confirms that LoadAndShowRewarded showed the video one more
        // time.
        Assert.Equal(2, Host.output.Count(l => l == "log: Rewarded video shown"));

        Host.online = false;
        rewarded.LoadRewarded();
        Host.Frames(2);
        // When offline, the failure status has extra detail after the fail text, hence StartsWith.
        Assert.StartsWith("Load Admob video fail", Text("Status"));
    }

    [Fact]
    public void DebugOverlayShowsFrameRateAndTimesEachFrame()
    {
        ToDemo();
        // The overlay has seven lines. By default they read -1, 0.02, three values of 1/60, 1 and
        // 1/60, with each float formatted through ToString so the culture matches.
        string[] lines = Text("DebugText").Split('\n');
        Assert.Equal(new[] { "-1", 0.02f.ToString(), (1f / 60).ToString(), (1f / 60).ToString(), (1f / 60).ToString(), "1", (1f / 60).ToString() }, lines);
        // With time scale 0.5 and a target of 30, the third and fourth values halve to 1/120,
        // while the fifth and last stay at 1/60.
        Time.timeScale = 0.5f;
        Application.targetFrameRate = 30;
        Host.Frames(1);
        lines = Text("DebugText").Split('\n');
        Assert.Equal(new[] { "30", 0.02f.ToString(), (1f / 120).ToString(), (1f / 120).ToString(), (1f / 60).ToString(), 0.5f.ToString(), (1f / 60).ToString() }, lines);
    }

    [Fact]
    public void DraggingTheMouseMovesTheObjectWithIt()
    {
        ToDemo();
        GameObject drag = Obj("Draggable");
        Camera cam = Camera.main;
        // The object's screen point is taken with z set to 0 and used as the mouse start, and two
        // frames pass before the drag begins.
        Vector3 start = cam.WorldToScreenPoint(drag.transform.position);
        start.z = 0;
        Input.mousePosition = start;
        Host.Frames(2);
        Host.Drag(drag);
        // Ten steps of (20, -10) pixels move the mouse by (200, -100) in total, and the expected
        // world point is converted at depth 10.
        for (int i = 1; i <= 10; i++)
        {
            Input.mousePosition = start + new Vector3(20 * i, -10 * i, 0);
            Host.Frames(1);
        }
        Host.Frames(1);
        Host.Drag(null);
        Vector3 moved = drag.transform.position;
        Vector3 target = cam.ScreenToWorldPoint(new Vector3(start.x + 200, start.y - 100, 10));
        Assert.Equal(target.x, moved.x, 3);
        Assert.Equal(target.y, moved.y, 3);

        // After Host.Drag(null) ends the drag, moving the mouse back leaves the object where it
        // was.
        Input.mousePosition = start;
        Host.Frames(2);
        Assert.Equal(target.x, drag.transform.position.x, 3);
    }

    [Fact]
    public void InterstitialControlRaisesEachEventWithTheParamGiven()
    {
        var seen = new List<string>();
        // A bare control is used with no scene, and setAdListener is called before any load. Each
        // handler records its param and error, joined by "|".
        InterstitialAdControl ads = new InterstitialAdControl();
        ads.AdLoaded += (s, e) => seen.Add("loaded " + e.param + "|" + e.error);
        ads.AdError += (s, e) => seen.Add("error " + e.param + "|" + e.error);
        ads.AdDismissed += (s, e) => seen.Add("dismissed " + e.param + "|" + e.error);
        ads.setAdListener();
        ads.loadAds("game_play");
        Host.Frames(2);
        ads.showAds("level_end");
        Host.Frames(2);
        ads.loadAndShowAds("game_over");
        Host.Frames(3);
        ((IAdListener)ads).onError("start_app", "no fill");
        // loadAndShowAds raises loaded and then dismissed with the same param, while showAds
        // raises only dismissed. The direct onError call comes last and is the only entry with a
        // non-empty error.
        Assert.Equal(new[] { "loaded game_play|", "dismissed level_end|", "loaded game_over|", "dismissed game_over|", "error start_app|no fill" }, seen);
    }

    [Fact]
    public void RewardedControlRaisesEachEventAndLoadsTheSharedId()
    {
        var seen = new List<string>();
        RewaredAdControl ads = new RewaredAdControl();
        ads.AdRewardedVideoAdLoaded += (s, e) => seen.Add("loaded");
        ads.AdRewardedFinish += (s, e) => seen.Add("rewarded");
        ads.AdRewardedVideoCloseWithoutRewarded += (s, e) => seen.Add("closed");
        ads.AdRewardedVideoAdFailedToLoad += (s, e) => seen.Add("failed " + e.param + "|" + e.error);
        ads.setRewardedVideoListener();
        // With no configuration the info string is empty, and within three frames
        // loadAndShowRewarded raises loaded and then rewarded.
        Assert.Equal("", ads.getRewardedAdsInfo());
        ads.loadAndShowRewarded();
        Host.Frames(3);
        ((RAdListener)ads).onVideoCloseWithOutRewarded();
        ((RAdListener)ads).onRewardedVideoAdFailedToLoad("3");
        // The failed event carries "3" as its param and an empty error.
        Assert.Equal(new[] { "loaded", "rewarded", "closed", "failed 3|" }, seen);
    }

    [Fact]
    public void SdkFinishFillsTheMoreAppListBeforeRaisingAndLogsEvents()
    {
        jg.b.AdConfig.moreApps.Add(("i1", "u1"));
        // The quote inside the second icon must pass through unchanged into the list entry.
        jg.b.AdConfig.moreApps.Add(("i\"2", "u2"));
        SDKControl sdk = new SDKControl();
        // The list is cleared first, so the handler would throw on null if onFinish ran before the
        // list was filled.
        AdsControl.listMoreApp = null;
        string seen = null;
        sdk.onFinish += (s, e) => seen = e.paramInt + " " + e.paramString + " " + string.Join(",", AdsControl.listMoreApp.Select(a => a.icon + ">" + a.url));
        sdk.initSDK("k", "f", "g");
        Host.Frames(2);
        // The text joins paramInt 1, paramString "success" and each icon>url pair in order.
        Assert.Equal("1 success i1>u1,i\"2>u2", seen);
        Assert.Equal("", sdk.getRatingDialog());
        Assert.True(sdk.isExitAdsLoad());
        Assert.Equal(new[] { "Event logged: a b" }, After(() => sdk.LogEventFirebase("a", "b"), "log: "));
    }
}
