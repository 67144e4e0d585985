/*
 * Handles an enemy that dies like E1Control from side hits, bullets and Die, each of which awards
 * 100 points. A hit from above kills it only when the player's isHit flag is set; otherwise the
 * enemy harms the player and stays alive. Corpses face their velocity and are destroyed once off
 * screen.
 */
using UnityEngine;

public class E2Control : EnemyControl
{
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
        // The kill happens only when PlayerControl.Instance.isHit is true. Otherwise
        // PlayerControl.Instance.Hit() is called, and the enemy keeps its state, layer and
        // animation.
        if (PlayerControl.Instance.isHit)
        {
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
        // Unlike E1Control, Die also awards 100 points here.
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
        if (enemyState == EnemyState.die)
        {
            // The corpse's up axis follows its velocity, so it tilts along the fall arc.
            transform.up = rb2d.velocity;
        }
    }
    void OnBecameInvisible()
    {
        // A live enemy leaving the view is kept; only a dead one is destroyed.
        if (enemyState == EnemyState.die)
        {
            Destroy(gameObject);
        }
    }
}
