/*
 * A vertically patrolling enemy that shuttles between the heights pos[0] and pos[1]. It starts at
 * pos[0] targeting pos[1], and move steps toward the target while running. CallFinishRun then
 * idles it, swaps the target and calls CallRun after 2.5 seconds. Every kill path frees the body
 * to physics, destroys Ros, switches to the die state and layer, launches it away from the
 * attacker and scores 100. Once dead, it is destroyed on leaving view.
 */
using UnityEngine;

public class E7Control : EnemyControl
{
    public float[] pos;
    private int indexPos;
    public GameObject Ros;

    protected override void DoStart()
    {
        base.DoStart();
        // pos needs at least two entries, since indexes 0 and 1 are both read.
        transform.position = new Vector2(transform.position.x, pos[0]);
        indexPos = 1;
    }

    protected override void move()
    {
        if (render.isVisible && enemyState == EnemyState.run)
        {
            // Only y changes, by at most speed times smoothDeltaTime per frame; for example, speed
            // 2 and 0.02 s give a step of 0.04 units.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, pos[indexPos], 0), speed * Time.smoothDeltaTime);
            // Exact comparison works because MoveTowards returns the target itself once it is
            // within one step.
            if (transform.position.y == pos[indexPos])
            {
                CallFinishRun();
            }
        }
    }

    private void CallFinishRun()
    {
        if (enemyState != EnemyState.die)
        {
            enemyState = EnemyState.idle;
            // Toggles 1 to 0 and back, alternating between the two heights.
            indexPos = indexPos == 0 ? 1 : 0;
            Invoke(nameof(CallRun), 2.5f);
            animator.Play("idle");
        }
    }

    private void CallRun()
    {
        if (enemyState != EnemyState.die)
        {
            enemyState = EnemyState.run;
            animator.Play("Run");
        }
    }

    public override void hit(Transform trs,float damage)
    {
        base.hit(trs, damage);
        rb2d.isKinematic = false;
        Destroy(Ros);
        enemyState = EnemyState.die;
        animator.Play("Die", 0, 0);
        gameObject.layer = LayerMask.NameToLayer("die");
        // Sign gives +1 when the attacker is left of or level with the enemy, so it flies 0.3
        // right and 2 up; otherwise it flies 0.3 left.
        rb2d.velocity = new Vector2(Mathf.Sign(transform.position.x - trs.position.x) * 0.3f, 2);
        AudioControl.Instance.KillEnemy();
        PlayerControl.Instance.AddScore(100, transform.position);
    }

    public override void hitUp(Transform trs,float damage)
    {
        base.hitUp(trs, damage);
        // A hit from above kills only when the player's isHit flag is set; otherwise the player is
        // hit instead.
        if (PlayerControl.Instance.isHit)
        {
            rb2d.isKinematic = false;
            Destroy(Ros);
            enemyState = EnemyState.die;
            animator.Play("Die", 0, 0);
            gameObject.layer = LayerMask.NameToLayer("die");
            rb2d.velocity = new Vector2(Mathf.Sign(transform.position.x - trs.position.x) * 0.3f, 2);
            AudioControl.Instance.KillEnemy();
            PlayerControl.Instance.AddScore(100, transform.position);
        }
        else
        {
            PlayerControl.Instance.Hit();
        }
    }

    public override void hitBullet(Transform trs,float damage)
    {
        base.hitBullet(trs, damage);
        rb2d.isKinematic = false;
        Destroy(Ros);
        enemyState = EnemyState.die;
        animator.Play("Die", 0, 0);
        gameObject.layer = LayerMask.NameToLayer("die");
        rb2d.velocity = new Vector2(Mathf.Sign(transform.position.x - trs.position.x) * 0.3f, 2);
        AudioControl.Instance.KillEnemy();
        PlayerControl.Instance.AddScore(100, transform.position);
    }

    public override void Die(Transform trs)
    {
        base.Die(trs);
        rb2d.isKinematic = false;
        Destroy(Ros);
        enemyState = EnemyState.die;
        animator.Play("Die", 0, 0);
        gameObject.layer = LayerMask.NameToLayer("die");
        rb2d.velocity = new Vector2(Mathf.Sign(transform.position.x - trs.position.x) * 0.3f, 2);
        PlayerControl.Instance.AddScore(100, transform.position);
        AudioControl.Instance.KillEnemy();
    }

    private void OnBecameInvisible()
    {
        if (enemyState == EnemyState.die)
        {
            Destroy(this.gameObject);
        }
    }
}
