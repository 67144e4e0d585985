/*
 * Handles an enemy that dies from any of its four damage entry points. Each entry point sets the
 * die state, plays Die, moves the object to the "die" layer, gives a small sideways push away from
 * the source with an upward speed of 2, and plays the kill sound. The three hit handlers also add
 * 100 points; Die does not. While dying, the sprite turns to face its velocity, and the corpse is
 * destroyed once it leaves the view.
 */
using UnityEngine;

public class E1Control : EnemyControl
{
    public override void hit(Transform trs, float damage)
    {
        base.hit(trs, damage);

        enemyState = EnemyState.die;
        animator.Play("Die", 0, 0);
        gameObject.layer = LayerMask.NameToLayer("die");
        // Horizontal speed is 0.3 away from trs: an enemy at x=5 hit from x=3 gets +0.3. If both
        // share x, Mathf.Sign(0) returns 1, so the corpse drifts right.
        rb2d.velocity = new Vector2(Mathf.Sign(transform.position.x - trs.position.x) * 0.3f, 2);
        AudioControl.Instance.KillEnemy();
        PlayerControl.Instance.AddScore(100, transform.position);
        Debug.Log(1);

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
        // Unlike the hit handlers, this path awards no score.
        base.Die(trs);
        enemyState = EnemyState.die;
        animator.Play("Die", 0, 0);
        gameObject.layer = LayerMask.NameToLayer("die");
        rb2d.velocity = new Vector2(Mathf.Sign(transform.position.x - trs.position.x) * 0.3f, 2);
        AudioControl.Instance.KillEnemy();
    }

    protected override void DoUpdate()
    {
        base.DoUpdate();
        if (enemyState == EnemyState.die)
        {
            // Pointing the up axis along the velocity makes the corpse tilt along its arc as it
            // rises and falls.
            transform.up = rb2d.velocity;
        }
    }
    void OnBecameInvisible()
    {
        // Only corpses are destroyed; a living enemy leaving the view keeps running.
        if (enemyState == EnemyState.die)
        {
            Destroy(gameObject);
        }
    }
}
