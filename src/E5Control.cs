/*
 * Runs a flying enemy that, while visible and running, bobs vertically within 0.2 units of its
 * starting height, then runs the base movement. Every kill path makes the rigidbody non-kinematic
 * so the simulation carries the corpse. Each of the four paths awards 100 points. The corpse faces
 * its velocity and is destroyed once off screen.
 */
using UnityEngine;

public class E5Control : EnemyControl
{
    public float speedY;
    /// <summary>
    /// Starting height; the bob range is StartY minus 0.2 to StartY plus 0.2.
    /// </summary>
    float StartY;

    protected override void DoStart()
    {
        base.DoStart();
        // Read from transform, although move compares ParTrs's y against it.
        StartY = transform.position.y;
    }
    public override void hit(Transform trs, float damage)
    {
        base.hit(trs, damage);
        // Leaving kinematic mode hands the body to the physics simulation, so the push below moves
        // the corpse.
        rb2d.isKinematic = false;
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
        rb2d.isKinematic = false;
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
        rb2d.isKinematic = false;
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
        enemyState = EnemyState.die;
        animator.Play("Die", 0, 0);
        gameObject.layer = LayerMask.NameToLayer("die");
        rb2d.velocity = new Vector2(Mathf.Sign(transform.position.x - trs.position.x) * 0.3f, 2);
        AudioControl.Instance.KillEnemy();
        PlayerControl.Instance.AddScore(100, transform.position);
    }

    protected override void move()
    {
        if (render.isVisible && enemyState == EnemyState.run)
        {
            // smoothDeltaTime evens out frame-time spikes, so the bob speed stays steady.
            ParTrs.position += new Vector3(0, 1, 0) * speedY * Time.smoothDeltaTime;
            // Each bound flips the direction only while moving outward, so overshooting cannot
            // make it flip back and forth. Example: with StartY 1 and speedY -0.5, speedY becomes
            // 0.5 once y reaches 0.8 and stays so until y reaches 1.2.
            if (ParTrs.position.y <= StartY - 0.2f && speedY < 0)
            {
                speedY = Mathf.Abs(speedY);
            }
            else if (ParTrs.position.y >= StartY + 0.2f && speedY > 0)
            {
                speedY = -Mathf.Abs(speedY);
            }
        }
        // Base movement runs every frame, visible or not, after the vertical step.
        base.move();
    }
    protected override void DoUpdate()
    {
        base.DoUpdate();
        if (enemyState == EnemyState.die)
        {
            // The corpse's up axis tracks its velocity as it falls.
            transform.up = rb2d.velocity;
        }
    }
    void OnBecameInvisible()
    {
        // A live enemy stays when off screen; only a corpse is destroyed.
        if (enemyState == EnemyState.die)
        {
            Destroy(gameObject);
        }
    }
}
