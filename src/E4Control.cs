/*
 * Runs a shooting enemy. While running, or idle when its speed is 0, and while visible with its
 * cooldown expired, it casts a 1.5-unit ray along -ParTrs.right. When the ray's first hit is
 * tagged Player, it enters the attack state and plays Attack. CallBullet spawns a BulletMonkey
 * from Bl at PosAttack. OutAttack returns the enemy to Run or Idle and restarts the cooldown. Any
 * hit or Die kills it and awards 100 points.
 */
using UnityEngine;

public class E4Control : EnemyControl
{
    /// <summary>
    /// Earliest Time.time at which a new attack may start; it begins at 0, so the first sighting
    /// fires at once.
    /// </summary>
    float TimeAttack;
    public float TimeRate;
    public GameObject Bl;
    public Transform PosAttack;




    protected override void DoStart()
    {
        base.DoStart();
        // A speed of 0 marks a stationary enemy, which starts on the Idle animation.
        if (speed == 0)
        {
            animator.Play("Idle");

        }


    }
    public override void hit(Transform trs, float damage)
    {
        base.hit(trs, damage);

        enemyState = EnemyState.die;
        animator.Play("Die", 0, 0);
        gameObject.layer = LayerMask.NameToLayer("die");
        rb2d.velocity = new Vector2(Mathf.Sign(transform.position.x - trs.position.x) * 0.3f, 2);
        AudioControl.Instance.KillEnemy();
        PlayerControl.Instance.AddScore(100, transform.position);
    }
    public override void hitUp(Transform trs, float damage)
    {
        base.hitUp(trs, damage);

        enemyState = EnemyState.die;
        animator.Play("Die", 0, 0);
        gameObject.layer = LayerMask.NameToLayer("die");
        rb2d.velocity = new Vector2(Mathf.Sign(transform.position.x - trs.position.x) * 0.3f, 2);
        AudioControl.Instance.KillEnemy();
        PlayerControl.Instance.AddScore(100, transform.position);


    }

    public override void hitBullet(Transform trs, float damage)
    {
        base.hitBullet(trs, damage);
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
        enemyState = EnemyState.die;
        animator.Play("Die", 0, 0);
        gameObject.layer = LayerMask.NameToLayer("die");
        rb2d.velocity = new Vector2(Mathf.Sign(transform.position.x - trs.position.x) * 0.3f, 2);
        AudioControl.Instance.KillEnemy();
        PlayerControl.Instance.AddScore(100, transform.position);

    }

    protected override void DoUpdate()
    {
        base.DoUpdate();
        // The second clause only adds the idle state for stationary enemies. Run already passes
        // through the first clause, so a moving enemy that is idle never attacks.
        if (enemyState == EnemyState.run || (speed == 0 && (enemyState == EnemyState.idle || enemyState == EnemyState.run)))
        {
            if (render.isVisible && TimeAttack <= Time.time)
            {
                // Only the first collider on the 1.5-unit ray under mask 768 counts, so anything
                // in front of the player blocks the attack.
                RaycastHit2D hit = Physics2D.Raycast(PosAttack.position, -ParTrs.right, 1.5f, 768);

                if (hit.collider != null && hit.collider.gameObject.tag == "Player")
                {
                    enemyState = EnemyState.attack;
                    // The cooldown is set here and again in OutAttack. With TimeRate 2, the next
                    // attack waits at least 2 seconds after the attack ends.
                    TimeAttack = Time.time + TimeRate;
                    animator.Play("Attack", 0, 0);
                }
            }
        }
        else if (enemyState == EnemyState.die)
        {
            transform.up = rb2d.velocity;
        }
    }

    void CallBullet()
    {
        GameObject bullet = Instantiate(Bl);
        // Init receives the x of -ParTrs.right as the firing direction and PosAttack as the spawn
        // point.
        bullet.GetComponent<BulletMonkey>().Init(-ParTrs.right.x, PosAttack);
    }

    void OutAttack()
    {
        if (speed != 0)
        {
            enemyState = EnemyState.run;
            animator.Play("Run", 0, 0);

        }
        else
        {
            enemyState = EnemyState.idle;
            animator.Play("Idle", 0, 0);

        }
        // Restarting the cooldown when the attack ends keeps back-to-back attacks apart.
        TimeAttack = Time.time + TimeRate;

    }
    void OnBecameInvisible()
    {
        // Only a corpse leaving the view is destroyed.
        if (enemyState == EnemyState.die)
        {
            Destroy(gameObject);
        }
    }
}
