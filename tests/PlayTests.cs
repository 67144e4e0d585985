/*
 * Exercises play inside the level scenes: movement, jumps, shots, pickups, hazards, boosters,
 * revive, win and loss, and the rewards and ads around them. Every test reaches a level through
 * the menu, picking boosters in the level popup or by first setting a booster's count pref and
 * ItemValue flag. Input comes from Host.Press and Release or from UIControl's handlers, contacts
 * from HostPhysics.Meet, and simulated time is then advanced. The checks read PlayerControl's
 * state and Rigidbody2D, the HUD texts, the saved PlayerPrefs and Host.output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class PlayTests : Play
{
    static PlayerControl Player => PlayerControl.Instance;
    static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    static UIControl Ui => UIControl.Instance;

    /// <summary>
    /// The up key is held for a single frame, so each call is one press; the release is seen on the
    /// caller's next frame.
    /// </summary>
    static void Jump()
    {
        Host.Press(KeyCode.UpArrow);
        Host.Frames(1);
        Host.Release(KeyCode.UpArrow);
    }

    /// <summary>
    /// Three spike hits take the starting 3 hearts to 0; isHit is cleared before each hit, since a
    /// second spike right after a hit does no damage.
    /// </summary>
    static void Die()
    {
        for (int i = 0; i < 3; i++)
        {
            Find<PlayerControl>().isHit = false;
            HostPhysics.Meet("Spikes");
        }
    }

    [Fact]
    public void LevelStartShowsTheHudUsesUpTheChosenBoosterAndRunsTheCountdown()
    {
        PlayerPrefs.SetInt("coin", 7);
        // With two boots owned and the boot picked in the popup, starting the level should use
        // one, leaving 1, and clear the ItemValue flag while BootMark stays shown.
        PlayerPrefs.SetInt("bouncingboot", 2);
        ToMenu();
        PopUpSelectLevel popup = Find<PopUpSelectLevel>();
        popup.ClickLevel(0);
        popup.ClickItem(0);
        popup.ClickPlay();
        Host.Seconds(0.6f);

        Assert.Equal("Level 1", Text("LevelText"));
        Assert.Equal("000007", Text("Coins"));
        Assert.Equal(new[] { "00000", "0/3", "3/3" }, new[] { Text("Score"), Text("Stars"), Text("Bullets") });
        Assert.Equal(3, Player.hp);
        Assert.Equal(1, PlayerPrefs.GetInt("bouncingboot"));
        Assert.False(ItemValue.isBott);
        Assert.True(Shown("BootMark"));
        Assert.False(Shown("MagnetMark") || Shown("StarMark") || Shown("BulletMark"));
        Assert.True(AdsControl.Instance.isLoadedAds);

        // The extra-heart offer's countdown image has started draining; 17 seconds later it is
        // empty and the offer is hidden.
        Assert.True(Ui.imgCountDown.fillAmount < 1);
        Assert.True(Shown("MoreHeart"));
        Host.Seconds(17);
        Assert.Equal(0, Ui.imgCountDown.fillAmount, 2);
        Assert.False(Shown("MoreHeart"));
    }

    [Fact]
    public void ArrowsAndButtonsMoveAndTurnThePlayerAndTheCameraFollowsWithinTheScreen()
    {
        ToLevel();
        // Holding right for 3 seconds carries the player to x 3 facing right, with the camera 0.5
        // ahead at 3.5; half a second to the left brings it to x 2 facing left, with the camera
        // 0.5 behind at 1.5.
        Host.Press(KeyCode.RightArrow);
        Host.Seconds(3);
        Host.Release(KeyCode.RightArrow);
        Assert.Equal(3, Player.transform.position.x, 1);
        Assert.Equal(0, Player.transform.eulerAngles.y, 1);
        Assert.Equal(3.5f, CameraControl.Instance.transform.position.x, 1);

        Ui.OnLeft();
        Host.Seconds(0.5f);
        Ui.OutLeft();
        Assert.Equal(180, Player.transform.eulerAngles.y, 1);
        Assert.Equal(2, Player.transform.position.x, 1);
        Assert.Equal(1.5f, CameraControl.Instance.transform.position.x, 1);

        Host.Press(KeyCode.LeftArrow);
        Host.Seconds(5);
        Assert.Equal(Camera.main.ScreenToWorldPoint(Vector3.zero).x, Player.transform.position.x, 1);
    }

    [Fact]
    public void JumpsFromTheGroundOnceInTheAirAndClingsToAWall()
    {
        ToLevel();
        // A ground jump sets vertical speed 6 and the one air jump sets 5; a third press five
        // frames later adds nothing, so gravity has pulled the speed below 5.
        Jump();
        Assert.Equal(6, Body.velocity.y);
        Host.Frames(10);
        Jump();
        Assert.Equal(5, Body.velocity.y);
        Host.Frames(5);
        Jump();
        Assert.True(Body.velocity.y < 5);

        Host.Seconds(2);
        // At x 33 a side contact with Wall makes the player cling with gravity 0, sliding 0.1
        // units in 0.25 seconds; jumping off pushes it away at (-2, 6), and it is idle 0.35
        // seconds later.
        Near(33);
        Jump();
        Host.Seconds(0.8f);
        HostPhysics.Meet("Wall", "side");
        Assert.Equal(PlayerControl.PlayerState.clamp, Player.playerState);
        Assert.Equal(0, Body.gravityScale);
        float y = Player.transform.position.y;
        Host.Seconds(0.25f);
        Assert.Equal(y - 0.1f, Player.transform.position.y, 2);

        Jump();
        Assert.Equal(PlayerControl.PlayerState.jumpout, Player.playerState);
        Assert.Equal(new Vector2(-2, 6), Body.velocity);
        Host.Seconds(0.35f);
        Assert.Equal(PlayerControl.PlayerState.idle, Player.playerState);

        // Hit while clinging, the player leaves the wall; it clings to it again later.
        Host.Seconds(2);
        Near(33);
        Jump();
        Host.Seconds(0.8f);
        GameObject wall = HostPhysics.Meet("Wall", "side");
        HostPhysics.Meet("Spikes");
        Host.Collide(Player.gameObject, wall, "Exit");
        Host.Seconds(3);
        Jump();
        Host.Seconds(0.8f);
        HostPhysics.Meet("Wall", "side");
        Assert.Equal(PlayerControl.PlayerState.clamp, Player.playerState);
    }

    [Fact]
    public void TheBounceBootJumpsHalfAUnitFaster()
    {
        PlayerPrefs.SetInt("bouncingboot", 1);
        ItemValue.isBott = true;
        ToLevel();
        Jump();
        Assert.Equal(6.5f, Body.velocity.y);
    }

    [Fact]
    public void FiresThreeShotsThatKillAnEnemyAndPickupsRefillThem()
    {
        ToLevel();
        Near(8);
        Host.Press(KeyCode.Space);
        Host.Frames(1);
        Host.Release(KeyCode.Space);
        Assert.Equal("2/3", Text("Bullets"));
        Host.Seconds(0.6f);
        Assert.Equal(EnemyControl.EnemyState.die, Find<E1Control>().enemyState);
        Assert.Equal(100, Player.Score);

        // Two bullets remain for three calls: the third finds none and plays no sound, so FireBall
        // is logged three times in all, counting the Space shot.
        Ui.CallFire();
        Ui.CallFire();
        Ui.CallFire();
        Assert.Equal("0/3", Text("Bullets"));
        Assert.Equal(new[] { "sound: FireBall", "sound: FireBall", "sound: FireBall" }, Host.output.Where(l => l == "sound: FireBall"));
        HostPhysics.Meet("itembullet");
        Assert.Equal("1/3", Text("Bullets"));
    }

    [Fact]
    public void TheBulletBoosterRefillsAShotOnEachScoreGain()
    {
        // The bullet booster is used up at start (pref 1 to 0); after two shots leave 1/3, a
        // coin's score gain refills one to 2/3.
        PlayerPrefs.SetInt("revertbullet", 1);
        ItemValue.isbullet = true;
        ToLevel();
        Ui.CallFire();
        Ui.CallFire();
        HostPhysics.Meet("coin");
        Assert.Equal("2/3", Text("Bullets"));
        Assert.Equal(0, PlayerPrefs.GetInt("revertbullet"));
    }

    [Fact]
    public void CoinsScoreAndReuseTheScorePopup()
    {
        ToLevel();
        // A coin is worth 1 coin and 50 points; its +50 popup hides after a second and is kept in
        // listTextScore, and the next coin reuses it instead of creating a second one.
        HostPhysics.Meet("coin");
        Assert.Equal(new[] { "000001", "00050" }, new[] { Text("Coins"), Text("Score") });
        Assert.Equal("+50", Text("ScorePopup(Clone)"));
        Host.Seconds(1);
        Assert.Single(Player.listTextScore);
        Assert.False(Shown("ScorePopup(Clone)"));

        HostPhysics.Meet("coin");
        Host.Frames(1);
        Assert.Empty(Player.listTextScore);
        Assert.Single(Host.sceneObjects, o => o.name == "ScorePopup(Clone)");
        Assert.Equal(2, Player.coinLocal);
    }

    [Fact]
    public void CheckpointsStarsAndTutorials()
    {
        // Star1 was taken in an earlier run, so it is absent on load and the counter starts at
        // 1/3.
        PlayerPrefs.SetString("datalevel0", "{\"bestScore\":0,\"star\":[false,true,false]}");
        ToLevel();
        Assert.Null(Obj("Star1"));
        Assert.Equal("1/3", Text("Stars"));
        HostPhysics.Meet("Star0");
        Assert.Equal("2/3", Text("Stars"));

        // The checkpoint is removed, its label goes under the UI's first child, and falling into a
        // die box returns the player to (8, 0).
        HostPhysics.Meet("checkpoint");
        Host.Frames(1);
        Assert.Null(Obj("Checkpoint"));
        Assert.Equal(Ui.transform.GetChild(0), Obj("CheckpointLabel(Clone)").transform.parent);
        HostPhysics.Meet("diebox");
        Assert.Equal(new Vector3(8, 0), Player.transform.position);

        // A tutorial trigger stops time: E1 does not move during the next second, and clicking the
        // panel restores timeScale 1 and removes the panel on the next frame.
        HostPhysics.Meet("tur");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("TurPanel"));
        float x = Find<E1Control>().transform.position.x;
        Host.Seconds(1);
        Assert.Equal(x, Find<E1Control>().transform.position.x);
        Find<turObjControl>().Click();
        Assert.Equal(1, Time.timeScale);
        Host.Frames(1);
        Assert.Null(Obj("TurPanel"));
    }

    [Fact]
    public void TheMagnetPullsCoinsIn()
    {
        PlayerPrefs.SetInt("magnet", 1);
        ItemValue.ismagnet = true;
        ToLevel();
        Assert.True(Player.magnetObj.activeSelf);
        Near(0.2f);
        Host.Seconds(1.5f);
        Assert.True(Player.Coin >= 2);
    }

    [Fact]
    public void TheStarArrowPointsAtTheNearestStarUntilNoneIsLeft()
    {
        PlayerPrefs.SetInt("stardirection", 1);
        ItemValue.isstar = true;
        ToLevel();
        Near(11);
        Transform arrow = Player.starDirection;
        Assert.True(arrow.gameObject.activeSelf);
        // The arrow's right axis should point along the unit vector from the arrow to Star1, the
        // nearest star from x 11; with all three stars taken, the arrow is hidden.
        Vector3 toStar = (Obj("Star1").transform.position - arrow.position).normalized;
        Assert.Equal(toStar.x, arrow.right.x, 2);
        Assert.Equal(toStar.y, arrow.right.y, 2);

        HostPhysics.Meet("Star0");
        HostPhysics.Meet("Star1");
        HostPhysics.Meet("Star2");
        Host.Frames(2);
        Assert.False(arrow.gameObject.activeSelf);
    }

    [Fact]
    public void TheStarArrowStaysHiddenWithoutItsBooster()
    {
        ToLevel();
        Assert.False(Player.starDirection.gameObject.activeSelf);
    }

    [Fact]
    public void HazardsHurtOnceThenTheBlinkingPlayerIsSafeForAWhile()
    {
        ToLevel();
        // A spike hit costs one heart, empties the third heart image (index 2), sets the hit state
        // and knocks the player toward smaller x; an immediate second hit does nothing.
        HostPhysics.Meet("Spikes");
        Assert.Equal(2, Player.hp);
        Assert.Equal("heart_empty", Ui.imagesHp[2].sprite.name);
        Assert.Equal("heart_full", Ui.imagesHp[1].sprite.name);
        Assert.Equal(PlayerControl.PlayerState.hit, Player.playerState);
        Assert.True(Body.velocity.x < 0);
        HostPhysics.Meet("Spikes");
        Assert.Equal(2, Player.hp);

        Host.Seconds(0.5f);
        Assert.True(Player.isHit);
        Assert.Equal(LayerMask.NameToLayer("hit"), Player.gameObject.layer);
        Host.Seconds(1.5f);
        Assert.False(Player.isHit);
        Assert.True(Player.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(LayerMask.NameToLayer("player"), Player.gameObject.layer);
        HostPhysics.Meet("Spikes");
        Assert.Equal(1, Player.hp);
    }

    [Fact]
    public void TheFirstDeathOffersARevive()
    {
        PlayerPrefs.SetInt("coin", 150);
        ToLevel();
        Die();
        Assert.True(Shown("Revive"));
        // Reviving with gold costs 200: with 150 the revive is refused with a message, and with
        // 250 the player is left with 50 and comes back with 1 heart.
        Ui.HSGold();
        Assert.Equal("Need More Gold.", Text("ReviveMessage"));
        Assert.Equal(150, Player.Coin);

        Player.Coin = 250;
        Ui.HSGold();
        Assert.Equal(50, Player.Coin);
        Assert.Equal(1, Player.hp);
        Assert.False(Shown("Revive"));
        Assert.True(Player.gameObject.activeSelf);
    }

    [Fact]
    public void ReviveByAdThenGameOverOnTheNextDeath()
    {
        ToLevel();
        HostPhysics.Meet("coin");
        Die();
        // After an ad revive the next death skips the revive panel and goes to GameOver; the
        // collected coin is saved, so LoseGold and the pref both read 1.
        Ui.HsAds();
        Host.Frames(2);
        Assert.Equal(1, Player.hp);
        Host.Seconds(2);
        Find<PlayerControl>().isHit = false;
        HostPhysics.Meet("Spikes");
        Assert.True(Shown("GameOver"));
        Assert.Equal(new[] { "50", "1" }, new[] { Text("LoseScore"), Text("LoseGold") });
        Assert.Equal(1, PlayerPrefs.GetInt("coin"));
        Assert.Contains("sound: Lose", Host.output);
    }

    [Fact]
    public void WithNoVideoReadyThePanelsSaySo()
    {
        // With countLose at 2 this death is the third loss, so closing the revive panel offers
        // SkipLevel; offline, the heart ad, the revive ad and the skip video change nothing.
        PlayerPrefs.SetInt("countLose", 2);
        ToLevel();
        Host.online = false;
        Ui.GetMorHeart();
        Assert.True(Shown("NoAds"));
        Assert.Equal(3, Player.hp);
        Die();
        Ui.HsAds();
        Host.Frames(2);
        Assert.Equal("Video not available.", Text("ReviveMessage"));
        Assert.False(Player.gameObject.activeSelf);
        Ui.CloseHs();
        Ui.NextLevelVideo();
        Host.Frames(2);
        Assert.True(Shown("SkipLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("unlocklevel"));
    }

    [Fact]
    public void RepeatedLossesOnTheNewestLevelOfferToSkipIt()
    {
        ToLevel();
        // On the newest level the first two losses show GameOver and the third shows SkipLevel,
        // leaving 3 in countLose; Play 0 is reloaded directly between tries.
        for (int loss = 1; loss <= 3; loss++)
        {
            Die();
            Ui.CloseHs();
            Assert.Equal(loss == 3, Shown("SkipLevel"));
            Assert.Equal(loss < 3, Shown("GameOver"));
            Host.Load("Play 0");
            Host.Frames(1);
        }
        Assert.Equal(3, PlayerPrefs.GetInt("countLose"));

        Die();
        Ui.CloseHs();
        // Skipping by video ends in the Win screen: the counter resets, and index 1 is unlocked
        // and selected.
        Ui.NextLevelVideo();
        Host.Frames(2);
        Assert.Equal(0, PlayerPrefs.GetInt("countLose"));
        Assert.True(Shown("Win"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlocklevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("selectlevel"));

        // On a level older than the highest unlocked one, a loss resets countLose from 2 to 0 and
        // offers GameOver, not the skip.
        PlayerPrefs.SetInt("selectlevel", 0);
        PlayerPrefs.SetInt("countLose", 2);
        Host.Load("Play 0");
        Host.Frames(1);
        Die();
        Ui.CloseHs();
        Assert.True(Shown("GameOver"));
        Assert.Equal(0, PlayerPrefs.GetInt("countLose"));
    }

    [Fact]
    public void WinningSavesTheLevelAndUnlocksTheNext()
    {
        ToLevel();
        HostPhysics.Meet("coin");
        // One coin and Star2 give best score 50 and stars [false, false, true], saved as JSON; the
        // win screen lights its icons by count, so only the first is on.
        HostPhysics.Meet("Star2");
        HostPhysics.Meet("win");
        Assert.True(Shown("Win"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlocklevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("selectlevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("coin"));
        Assert.Equal("{\"bestScore\":50,\"star\":[false,false,true]}", PlayerPrefs.GetString("datalevel0"));
        Assert.Equal(new[] { "star_on", "star_off", "star_off" }, Ui.starWin.Select(i => i.sprite.name));
        Assert.Equal("50", Text("WinBest"));
        Assert.Contains("log: Interstitial ad shown: game_play", Host.output);

        Ui.Next();
        Assert.Equal("Level 2", Text("Level"));
        Ui.RePlayWin();
        Assert.Equal("Level 1", Text("Level"));
        Ui.RePlayLose();
        Assert.Equal("Level 1", Text("Level"));

        Ui.Home();
        Host.Seconds(0.6f);
        Assert.Equal("Menu", Host.sceneName);
    }

    [Fact]
    public void WinningAnOlderLevelUnlocksNothingAndABetterScoreIsKept()
    {
        // Winning index 2 with 50 points keeps the saved 500 and its star and leaves unlocklevel
        // at 5; it shows a Rate popup and no interstitial.
        PlayerPrefs.SetInt("unlocklevel", 5);
        PlayerPrefs.SetString("datalevel2", "{\"bestScore\":500,\"star\":[true,false,false]}");
        ToLevel(2);
        HostPhysics.Meet("coin");
        HostPhysics.Meet("win");
        Assert.Equal(5, PlayerPrefs.GetInt("unlocklevel"));
        Assert.Equal("{\"bestScore\":500,\"star\":[true,false,false]}", PlayerPrefs.GetString("datalevel2"));
        Assert.Equal("500", Text("WinBest"));
        Assert.Equal(1, PlayerPrefs.GetInt("rate"));
        Assert.NotNull(Obj("Rate(Clone)"));
        Assert.DoesNotContain("log: Interstitial ad shown: game_play", Host.output);
    }

    [Fact]
    public void RewardsInPlay()
    {
        ToLevel();
        // A skipped ad grants no heart; once ads finish again, doubling the win's 1 coin saves 2
        // and hides both double buttons.
        Advertisement.result = ShowResult.Skipped;
        Ui.GetMorHeart();
        Host.Frames(2);
        Assert.Equal(3, Player.hp);
        Advertisement.result = ShowResult.Finished;

        HostPhysics.Meet("coin");
        HostPhysics.Meet("win");
        Ui.x2Coin();
        Host.Seconds(1.2f);
        Assert.Equal(2, PlayerPrefs.GetInt("coin"));
        Assert.Equal("2", Text("WinGold"));
        Assert.False(Obj("X2CoinWin").activeSelf || Obj("X2CoinLose").activeSelf);

        Ui.GetMorHeart();
        Host.Frames(2);
        Assert.Equal(4, Player.hp);
        Assert.True(Ui.imagesHp[3].gameObject.activeSelf);
        Assert.False(Shown("MoreHeart"));

        Ui.GotoShop();
        Assert.True(Shown("Shop"));
        Assert.False(Shown("PopUp"));
    }

    [Fact]
    public void TheRemoveAdsPopupFollowsEveryThirdWinAdFromLevelFourOn()
    {
        // With countWin at 2 this is the third win; on index 3, the fourth level, it brings up the
        // RemoveAds popup and resets the count.
        PlayerPrefs.SetInt("unlocklevel", 3);
        PlayerPrefs.SetInt("countWin", 2);
        ToLevel(3);
        HostPhysics.Meet("win");
        Host.Frames(2);
        Assert.True(Shown("RemoveAds"));
        Assert.Equal(0, PlayerPrefs.GetInt("countWin"));
        Ui.CloseRemoveAds();
        Assert.False(Shown("RemoveAds"));
    }
}
