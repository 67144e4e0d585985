/*
 * Runs one fixed step of a simple physics for the scene and reports contacts through Host. Step
 * reads the active scene objects once, applies gravity to non-kinematic bodies and snaps them onto
 * ground boxes. It then checks coins and item bullets against the magnet, and shots against their
 * targets. standingOn carries over between steps, so the player's ground contact gets Stay while
 * it lasts and Exit when it ends. Meet, called on its own, produces a single contact on demand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's physics, plain: bodies fall under gravity and land on the ground, where the player gets the
/// ground's contact while it stands there; the magnet holds what comes near it; shots touch what they
/// reach. Every other contact is sent by Meet, when the one who plays says that the player meets a thing.
/// </summary>
public static class HostPhysics
{
    const float Gravity = -9.81f;
    /// <summary>
    /// The ground object the player stood on after the previous Step, or null while airborne; kept
    /// across calls so leaving it can be reported.
    /// </summary>
    static GameObject standingOn;

    public static void Step()
    {
        float dt = Time.fixedDeltaTime;
        int die = LayerMask.NameToLayer("die");
        List<GameObject> active = Host.sceneObjects.Where(o => o.activeInHierarchy).ToList();
        List<BoxCollider2D> ground = active.Where(o => o.tag == "ground").Select(o => o.GetComponent<BoxCollider2D>()).ToList();
        foreach (Rigidbody2D body in active.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null && !b.isKinematic))
        {
            Transform t = body.transform;
            // Velocity is updated before position, so this step's move already uses the new
            // velocity: with dt 0.02 and gravityScale 1, a resting body reaches -0.1962 and drops
            // 0.003924.
            body.velocity += new Vector2(0, Gravity * body.gravityScale * dt);
            t.position += (Vector3)(body.velocity * dt);
            // Bodies on the die layer skip the ground check and fall through; otherwise the first
            // ground box that passes Lands is used.
            BoxCollider2D floor = body.gameObject.layer == die ? null : ground.FirstOrDefault(g => Lands(t.position, body.velocity, g.bounds));
            if (floor != null)
            {
                // Landing sets y to the box top and clears both velocity components, not just y.
                t.position = new Vector3(t.position.x, floor.bounds.max.y, t.position.z);
                body.velocity = Vector2.zero;
            }
            if (body.tag == "Player")
            {
                // Exit is sent before standingOn is replaced, both on leaving the ground and on
                // moving straight onto a different ground object.
                if (standingOn != null && standingOn != floor?.gameObject)
                {
                    Host.Collide(body.gameObject, standingOn, "Exit");
                }
                standingOn = floor?.gameObject;
                if (floor != null)
                {
                    // While grounded, Stay is sent on every step with an upward normal at the
                    // player's position.
                    Host.Collide(body.gameObject, standingOn, "Stay", new ContactPoint2D(t.position, Vector2.up));
                }
            }
        }

        // Only the first MagnetControl found is used.
        MagnetControl magnet = active.Select(o => o.GetComponent<MagnetControl>()).FirstOrDefault(m => m != null);
        foreach (GameObject thing in active.Where(o => o.tag == "coin" || o.tag == "itembullet"))
        {
            // Within 1.5 units the magnet gets Stay on every step; within 0.3 the player also gets
            // the trigger. At distance 1.0 only the magnet is told; at 0.2 both are.
            if (magnet != null && Vector3.Distance(thing.transform.position, magnet.transform.position) < 1.5f)
            {
                Host.Trigger(magnet.gameObject, thing, "Stay");
                if (Vector3.Distance(thing.transform.position, magnet.transform.position) < 0.3f)
                {
                    Host.Trigger(PlayerControl.Instance.gameObject, thing);
                }
            }
        }

        foreach (GameObject shot in active.Where(o => o.GetComponent<BulletPlayer>() != null || o.GetComponent<BulletMonkey>() != null))
        {
            Bounds b = shot.GetComponent<Collider2D>().bounds;
            bool mine = shot.GetComponent<BulletPlayer>() != null;
            // A player shot looks for a living enemy and an enemy shot looks for the player; only
            // the first overlapping target is hit.
            GameObject target = active.FirstOrDefault(o => (mine ? o.GetComponent<EnemyControl>() != null && o.layer != die : o.tag == "Player")
                && o.GetComponent<Collider2D>().bounds.Intersects(b));
            if (target != null)
            {
                Host.Trigger(shot, target);
            }
        }
    }

    static bool Lands(Vector3 p, Vector2 velocity, Bounds b)
    {
        // Lands requires the body to be falling or still, its x to be inside the box, and its y to
        // be at the top or at most 0.5 below it. With a top of 2.0, y 1.6 lands and y 1.4 does
        // not.
        return velocity.y <= 0 && p.x >= b.min.x && p.x <= b.max.x && p.y <= b.max.y && p.y >= b.max.y - 0.5f;
    }

    /// <summary>
    /// The player meets the nearest thing with this tag or name: an enemy from "above" or from the side, a
    /// wall from the "side" (falling against it), a trigger, or any other body as a contact.
    /// </summary>
    public static GameObject Meet(string what, string how = null)
    {
        if (PlayerControl.Instance == null || !PlayerControl.Instance.gameObject.activeInHierarchy)
        {
            return null;
        }
        GameObject player = PlayerControl.Instance.gameObject;
        Vector3 p = player.transform.position;
        int die = LayerMask.NameToLayer("die");
        // The nearest match is chosen. Objects on the die layer and objects without a Collider2D
        // are never picked.
        GameObject thing = Host.sceneObjects
            .Where(o => o != player && o.activeInHierarchy && o.layer != die && (o.tag == what || o.name == what) && o.GetComponent<Collider2D>() != null)
            .OrderBy(o => Vector3.Distance(o.transform.position, p)).FirstOrDefault();
        if (thing == null)
        {
            return null;
        }
        Bounds b = thing.GetComponent<Collider2D>().bounds;
        if (thing.GetComponent<EnemyControl>() != null)
        {
            // Mathf.Sign gives 1 for 0, so a player directly level with the enemy gets a normal of
            // (1,0).
            Vector2 normal = how == "above" ? Vector2.up : new Vector2(Mathf.Sign(p.x - thing.transform.position.x), 0);
            Host.Collide(player, thing, "Enter", new ContactPoint2D(p, normal));
        }
        else if (how == "side")
        {
            // The contacts sit on the box edge nearer the player, with the normal pointing back
            // toward the player. For a box spanning x 3 to 5 and a player at 2, x is 3 and the
            // normal is (-1,0).
            float x = p.x < b.center.x ? b.min.x : b.max.x;
            Vector2 normal = new Vector2(Mathf.Sign(p.x - x), 0);
            Host.Collide(player, thing, "Stay", new ContactPoint2D(new Vector2(x, p.y + 0.2f), normal), new ContactPoint2D(new Vector2(x, p.y + 0.8f), normal));
        }
        else if (thing.GetComponent<Collider2D>().isTrigger)
        {
            // Trigger colliders get a trigger instead of a collision.
            Host.Trigger(player, thing);
        }
        else
        {
            Host.Collide(player, thing, "Stay", new ContactPoint2D(p, Vector2.up));
        }
        return thing;
    }
}
