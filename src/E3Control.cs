/*
 * Runs an enemy that crawls around the outline of colliders. On each run frame it probes a tiny
 * box at trs. When the probe finds nothing, the enemy rotates 90 degrees around ParTrs and snaps
 * onto a corner of LastCollider, the collider the probe last touched. If that collider is
 * destroyed, the enemy dies. Side and top contact kill it only when the player's isHit flag is set
 * and otherwise harm the player, while bullets and Die always kill. Every death makes the
 * rigidbody non-kinematic so the simulation carries the corpse.
 */
using UnityEngine;

public class E3Control : EnemyControl
{
    /// <summary>
    /// Probe point checked for overlap each run frame; EndTurn also measures its corner snap from
    /// here.
    /// </summary>
    public Transform trs;



    /// <summary>
    /// Collider whose bounds EndTurn snaps to. It starts as the enemy's own box and is then
    /// replaced by whatever the probe touches.
    /// </summary>
    Collider2D LastCollider;
    protected override void DoStart()
    {
        base.DoStart();
        LastCollider = GetComponent<BoxCollider2D>();
    }
    /// <summary>
    /// Inside these handlers trs is the parameter, not the field, so the push is measured from the
    /// hitter.
    /// </summary>
    public override void hit(Transform trs, float damage)
    {
        base.hit(trs, damage);
        if (PlayerControl.Instance.isHit)
        {
            // Leaving kinematic mode lets the physics simulation move the corpse with the velocity
            // set below.
            rb2d.isKinematic = false;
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
    public override void hitUp(Transform trs, float damage)
    {
        base.hitUp(trs, damage);
        if (PlayerControl.Instance.isHit)
        {
            rb2d.isKinematic = false;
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
        rb2d.isKinematic = false;
        enemyState = EnemyState.die;
        animator.Play("Die", 0, 0);
        gameObject.layer = LayerMask.NameToLayer("die");
        AudioControl.Instance.KillEnemy();
        rb2d.velocity = new Vector2(Mathf.Sign(transform.position.x - trs.position.x) * 0.3f, 2);
        PlayerControl.Instance.AddScore(100, transform.position);
    }
    public override void Die(Transform trs)
    {
        base.Die(trs);
        enemyState = EnemyState.die;
        rb2d.isKinematic = false;
        animator.Play("Die", 0, 0);
        gameObject.layer = LayerMask.NameToLayer("die");
        AudioControl.Instance.KillEnemy();
        rb2d.velocity = new Vector2(Mathf.Sign(transform.position.x - trs.position.x) * 0.3f, 2);
        PlayerControl.Instance.AddScore(100, transform.position);

    }

    protected override void DoUpdate()
    {
        base.DoUpdate();

        // A destroyed LastCollider compares equal to null in Unity. Passing the enemy's own
        // transform makes the x difference zero, so Mathf.Sign(0) gives 1 and the corpse drifts
        // right at 0.3.
        if (LastCollider == null && enemyState != EnemyState.die)
        {
            Die(transform);
        }



        if (enemyState == EnemyState.run)
        {

            // A 0.01 by 0.05 box at the trs field, rotated by ParTrs's z angle and tested against
            // layer mask 16385.
            Collider2D col = Physics2D.OverlapBox(trs.position, new Vector2(0.01f, 0.05f), ParTrs.eulerAngles.z, 16385);
            if (col == null)
            {
                // With no overlap, the probe has moved past the end of what it was touching, so
                // the enemy turns around the corner.
                StartTurn();
            }
            else
            {
                // Keeping the last overlapped collider gives EndTurn bounds to snap onto after the
                // probe has left them.
                LastCollider = col;
            }
        }
        else if (enemyState == EnemyState.die)
        {
            transform.up = rb2d.velocity;
        }
    }
    public override void StartTurn()
    {
        // Skipping the turn once dead keeps a corpse from rotating or snapping.
        if (enemyState != EnemyState.die) EndTurn();
    }
    public override void EndTurn()
    {
        base.EndTurn();
        // Rounding absorbs float noise such as 179.99. A y of 180 rotates clockwise about ParTrs
        // (Vector3.back); any other facing rotates counter-clockwise.
        if (Mathf.Round(transform.eulerAngles.y) == 180)
        {
            transform.RotateAround(ParTrs.position, Vector3.back, 90f);

            // The rounded z after the turn picks a corner of LastCollider's bounds. The offset is
            // corner minus trs, so trs lands exactly on that corner. Example: at z=90 with bounds
            // max (4,2) and trs at (3.9,1.8), the body moves by (0.1,0.2).
            switch ((int)Mathf.Round(transform.eulerAngles.z))
            {
                case 90:
                    transform.position += new Vector3(LastCollider.bounds.max.x, LastCollider.bounds.max.y, 0) - trs.transform.position;
                    break;
                case 180:
                    transform.position += new Vector3(LastCollider.bounds.max.x, LastCollider.bounds.min.y, 0) - trs.transform.position;
                    break;
                case 270:
                    transform.position += new Vector3(LastCollider.bounds.min.x, LastCollider.bounds.min.y, 0) - trs.transform.position;
                    break;
                // Covers 0 and any angle that did not round to 90, 180 or 270.
                default:
                    transform.position += new Vector3(LastCollider.bounds.min.x, LastCollider.bounds.max.y, 0) - trs.transform.position;
                    break;
            }
        }
        else
        {
            transform.RotateAround(ParTrs.position, Vector3.forward, 90f);

            // The mirror case: a counter-clockwise turn snaps to the opposite corner for each
            // angle.
            switch ((int)Mathf.Round(transform.eulerAngles.z))
            {
                case 90:
                    transform.position += new Vector3(LastCollider.bounds.min.x, LastCollider.bounds.max.y, 0) - trs.transform.position;
                    break;
                case 180:
                    transform.position += new Vector3(LastCollider.bounds.min.x, LastCollider.bounds.min.y, 0) - trs.transform.position;
                    break;
                case 270:
                    transform.position += new Vector3(LastCollider.bounds.max.x, LastCollider.bounds.min.y, 0) - trs.transform.position;
                    break;
                default:
                    transform.position += new Vector3(LastCollider.bounds.max.x, LastCollider.bounds.max.y, 0) - trs.transform.position;
                    break;
            }
        }

    }

    void OnBecameInvisible()
    {
        // Only corpses are removed when they leave the view.
        if (enemyState == EnemyState.die)
        {
            Destroy(gameObject);
        }
    }

    protected override void DoOnCollision(Collision2D col)
    {
        // Turns only on a two-point contact whose points share an exact x but differ in y (a
        // vertical face), against anything not tagged Player, while alive.
        if (col.contacts.Length == 2)
        {
            if (col.contacts[0].point.x == col.contacts[1].point.x && col.gameObject.tag != "Player" && enemyState != EnemyState.die)
            {
                if (col.contacts[0].point.y != col.contacts[1].point.y)
                {
                    // Dividing by -ParTrs.right.x is positive only when the contact lies on the
                    // side -ParTrs.right points to. For example, right.x=-1 with a contact 0.3 to
                    // the right gives 0.3/1 > 0.
                    if ((col.contacts[0].point.x - ParTrs.position.x) / -ParTrs.right.x > 0)
                    {
                        StartTurn();
                        Debug.Log(4);
                    }
                }
            }
        }
    }
}
