/*
 * Checks how the level-0 enemies behave as the player meets them. Every test loads level 0 through
 * the menu with ToLevel and uses Near to move player and camera so an enemy is in view. It then
 * advances simulated time and raises contacts through HostPhysics.Meet or Host.Collide. The
 * assertions read the enemy's EnemyControl state and transform, the player's hp and Score, and the
 * Host.output log.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : Play
{
    static PlayerControl Player => PlayerControl.Instance;

    /// <summary>
    /// Obj gives null once the object is destroyed, so this throws rather than returning null for
    /// an enemy that has been removed.
    /// </summary>
    static EnemyControl Enemy(string name)
    {
        return Obj(name).GetComponent<EnemyControl>();
    }

    [Fact]
    public void AStompedWalkerDiesScoresFallsAndIsRemovedOffScreen()
    {
        ToLevel();
        // Once E1 is in view it is expected to move 0.5 units toward smaller x in one second,
        // compared to one decimal place.
        Near(8);
        float x = Obj("E1").transform.position.x;
        Host.Seconds(1);
        Assert.Equal(x - 0.5f, Obj("E1").transform.position.x, 1);

        // A stomp from above should put E1 in the die state and layer at once and add 100 to the
        // score.
        HostPhysics.Meet("E1", "above");
        Assert.Equal(EnemyControl.EnemyState.die, Enemy("E1").enemyState);
        Assert.Equal(LayerMask.NameToLayer("die"), Obj("E1").layer);
        Assert.Equal(100, Player.Score);
        Assert.Contains("sound: KillEnemy", Host.output);
        Host.Seconds(3);
        Assert.Null(Obj("E1"));
    }

    [Fact]
    public void EachKindDiesAsItsClassSays()
    {
        ToLevel();
        Near(12);
        // E2 needs two stomps: the first costs the player one of the 3 starting hearts and only
        // makes E2 run.
        HostPhysics.Meet("E2", "above");
        Assert.Equal(2, Player.hp);
        Assert.Equal(EnemyControl.EnemyState.run, Enemy("E2").enemyState);
        HostPhysics.Meet("E2", "above");
        Assert.Equal(EnemyControl.EnemyState.die, Enemy("E2").enemyState);

        // The DieBox trigger kills E1 with no stomp; the score is 100 after these two deaths and
        // should reach 300 once E4 and E5 die.
        Host.Collide(Obj("E1"), Obj("DieBox"), "Enter");
        Assert.Equal(EnemyControl.EnemyState.die, Enemy("E1").enemyState);
        Assert.Equal(100, Player.Score);

        HostPhysics.Meet("E4");
        HostPhysics.Meet("E5", "above");
        Assert.Equal(EnemyControl.EnemyState.die, Enemy("E4").enemyState);
        Assert.Equal(EnemyControl.EnemyState.die, Enemy("E5").enemyState);
        Assert.Equal(300, Player.Score);
    }

    [Fact]
    public void TheBobberStaysWithinItsRangeOnScreen()
    {
        ToLevel();
        // The bounds start inverted so the first sample sets both; 120 frames of samples should
        // span y 1.3 to 1.7.
        float low = 9;
        float high = -9;
        Near(22);
        for (int i = 0; i < 120; i++)
        {
            Host.Frames(1);
            low = Mathf.Min(low, Obj("E5").transform.position.y);
            high = Mathf.Max(high, Obj("E5").transform.position.y);
        }
        Assert.Equal(1.3f, low, 1);
        Assert.Equal(1.7f, high, 1);
    }

    [Fact]
    public void TheCrawlerGoesRoundItsBlockAndDiesWithIt()
    {
        ToLevel();
        E3Control e3 = Enemy("E3") as E3Control;
        Bounds block = Obj("Block").GetComponent<Collider2D>().bounds;
        // Side k pairs the z angle E3 should reach with the block face it should then touch: 90 at
        // min x, 180 at min y, 270 at max x, 0 at max y.
        int[] angles = { 90, 180, 270, 0 };
        float[] sides = { block.min.x, block.min.y, block.max.x, block.max.y };
        for (int side = 0; side < 4; side++)
        {
            for (int i = 0; i < 600 && Mathf.Round(e3.transform.eulerAngles.z) % 360 != angles[side]; i++)
            {
                Host.Frames(1);
            }
            Assert.Equal(angles[side], Mathf.Round(e3.transform.eulerAngles.z) % 360);
            Assert.Equal(sides[side], side % 2 == 0 ? e3.trs.position.x : e3.trs.position.y, 2);
        }

        Object.Destroy(Obj("Block"));
        Host.Frames(2);
        Assert.Equal(EnemyControl.EnemyState.die, Enemy("E3").enemyState);
        Assert.Equal(100, Player.Score);
    }

    [Fact]
    public void TheShooterFiresAtAPlayerAheadOnScreenAfterItsCooldown()
    {
        ToLevel();
        Near(16);
        Host.Seconds(1);
        Assert.Null(Obj("MonkeyBullet(Clone)"));

        Near(17.5f);
        Host.Seconds(0.4f);
        GameObject shot = Obj("MonkeyBullet(Clone)");
        Assert.Equal("hitplay", shot.tag);
        Host.Seconds(0.5f);
        Assert.Equal(2, Player.hp);
        Assert.Null(Obj("MonkeyBullet(Clone)"));
        Assert.Equal(EnemyControl.EnemyState.idle, Enemy("E4").enemyState);

        // After the hit, E4 is still idle 0.5 seconds after the player comes back in range but
        // attacks by 1.9, which bounds its cooldown.
        Near(17.5f);
        Host.Seconds(0.5f);
        Assert.Equal(EnemyControl.EnemyState.idle, Enemy("E4").enemyState);
        Host.Seconds(1.4f);
        Assert.Equal(EnemyControl.EnemyState.attack, Enemy("E4").enemyState);
    }

    [Fact]
    public void TheTurretFacesThePlayerTurnsEveryTwoSecondsAndDiesOnAnyHit()
    {
        ToLevel();
        Near(24);
        Assert.Equal(0, Obj("E6").transform.eulerAngles.y, 1);
        Near(28);
        Assert.Equal(180, Obj("E6").transform.eulerAngles.y, 1);
        // E6 should be turning 1.5 seconds after the move, idle at 2.2 and running at 2.7.
        Host.Seconds(1.5f);
        Assert.Equal(EnemyControl.EnemyState.turn, Enemy("E6").enemyState);
        Assert.True(Obj("E6").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Turn"));
        Host.Seconds(0.7f);
        Assert.Equal(EnemyControl.EnemyState.idle, Enemy("E6").enemyState);
        Host.Seconds(0.5f);
        Assert.Equal(EnemyControl.EnemyState.run, Enemy("E6").enemyState);

        HostPhysics.Meet("E6", "above");
        Assert.Equal(EnemyControl.EnemyState.die, Enemy("E6").enemyState);
        // Enemy throws for a destroyed object, so this also shows E6 is still present two seconds
        // after dying.
        Host.Seconds(2);
        Assert.Equal(EnemyControl.EnemyState.die, Enemy("E6").enemyState);
    }

    [Fact]
    public void TheSpiderShuttlesWithItsRopeAndTakesItWhenItDies()
    {
        ToLevel();
        Near(28);
        Transform e7 = Obj("E7").transform;
        LineRenderer rope = Obj("Rope").GetComponent<LineRenderer>();
        Host.Seconds(1);
        // E7 descends from y 1.5 to 0.5 within 2.5 seconds, rests there two seconds, then starts
        // back up, and the rope's end follows it.
        Assert.Equal(1.5f, e7.position.y, 1);
        Assert.Equal(e7.position, rope.positions[1]);
        Host.Seconds(1.5f);
        Assert.Equal(0.5f, e7.position.y, 2);
        Host.Seconds(2);
        Assert.Equal(0.5f, e7.position.y, 2);
        Host.Seconds(1);
        Assert.True(e7.position.y > 0.6f);

        HostPhysics.Meet("E7");
        Host.Frames(1);
        Assert.Null(Obj("Rope"));
        Assert.Equal(EnemyControl.EnemyState.die, Enemy("E7").enemyState);
    }
}
