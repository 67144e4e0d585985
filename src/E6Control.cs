/*
 * An enemy that repeatedly plays a turn animation and otherwise keeps facing the player. DoStart
 * schedules StartTurn after two seconds, and StartTurn switches to the turn state. EndTurn returns
 * it to idle and schedules the next StartTurn, so the cycle repeats until the state becomes die.
 * Each of the four damage entry points ends it the same way: die state, removal from the player's
 * list, the Die animation, the "die" layer, a kill sound and 100 points.
 */
using UnityEngine;

public class E6Control : EnemyControl
{
    private float StartPos;
    public GameObject EffDes;

    protected override void DoStart()
    {
        if (ParTrs == null)
        {
            // Without an assigned ParTrs, move rotates this object itself.
            ParTrs = transform;
        }
        StartPos = transform.position.y;
        Invoke(nameof(StartTurn), 2);
    }

    protected override void move()
    {
        // Facing is only updated while visible and in run or idle, so turn and die poses keep
        // their orientation.
        if (render.isVisible)
        {
            if (enemyState == EnemyState.run || enemyState == EnemyState.idle)
            {
                // If the player is to the left, rotation is zero. If the player is to the right,
                // 180 degrees about y mirrors the enemy. Equal x keeps the current facing.
                if (transform.position.x > PlayerControl.Instance.transform.position.x)
                {
                    ParTrs.eulerAngles = Vector2.zero;
                }
                else if (transform.position.x < PlayerControl.Instance.transform.position.x)
                {
                    ParTrs.eulerAngles = new Vector2(0, 180);
                }
            }
        }
    }

    public override void StartTurn()
    {
        // Checked because a StartTurn queued by Invoke can still fire after death.
        if (enemyState != EnemyState.die)
        {
            enemyState = EnemyState.turn;
            animator.Play("Turn", 0, 0);
        }
    }

    public override void EndTurn()
    {
        base.EndTurn();
        if (enemyState != EnemyState.die)
        {
            enemyState = EnemyState.idle;
            Invoke(nameof(StartTurn), 2);
            animator.Play("Idle", 0, 0);
        }
    }

    private void CallRun()
    {
        if (enemyState != EnemyState.die)
        {
            enemyState = EnemyState.run;
        }
    }

    public override void hit(Transform trs,float damage)
    {
        base.hit(trs, damage);
        enemyState = EnemyState.die;
        PlayerControl.Instance.RemoveOnList(this.gameObject);
        animator.Play("Die");
        gameObject.layer = LayerMask.NameToLayer("die");
        AudioControl.Instance.KillEnemy();
        PlayerControl.Instance.AddScore(100, transform.position);
    }

    public override void hitUp(Transform trs,float damage)
    {
        base.hitUp(trs, damage);
        enemyState = EnemyState.die;
        PlayerControl.Instance.RemoveOnList(this.gameObject);
        animator.Play("Die");
        gameObject.layer = LayerMask.NameToLayer("die");
        AudioControl.Instance.KillEnemy();
        PlayerControl.Instance.AddScore(100, transform.position);
    }

    public override void hitBullet(Transform trs,float damage)
    {
        base.hitBullet(trs, damage);
        enemyState = EnemyState.die;
        PlayerControl.Instance.RemoveOnList(this.gameObject);
        animator.Play("Die");
        gameObject.layer = LayerMask.NameToLayer("die");
        AudioControl.Instance.KillEnemy();
        PlayerControl.Instance.AddScore(100, transform.position);
    }

    public override void Die(Transform trs)
    {
        base.Die(trs);
        enemyState = EnemyState.die;
        PlayerControl.Instance.RemoveOnList(this.gameObject);
        animator.Play("Die");
        gameObject.layer = LayerMask.NameToLayer("die");
        AudioControl.Instance.KillEnemy();
        PlayerControl.Instance.AddScore(100, transform.position);
    }
}
