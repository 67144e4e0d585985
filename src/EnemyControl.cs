using UnityEngine;

/// <summary>
/// Base of the enemies. Moves ParTrs along its left while running and turns a player's touch into
/// hit (side) or hitUp (stomp); the subclasses decide what those do.
/// </summary>
public class EnemyControl : MonoBehaviour
{
    public enum EnemyState
    {
        idle, run, attack, turn, die
    }
    public EnemyState enemyState;
    public float speed;
    public Transform ParTrs;

    protected Animator animator;
    protected Rigidbody2D rb2d;
    protected Renderer render;

    protected void Awake()
    {
        if (ParTrs == null)
        {
            ParTrs = transform;
        }
        animator = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        render = GetComponent<Renderer>();
    }

    protected void Start()
    {
        DoStart();
    }

    protected virtual void DoStart()
    {
        enemyState = EnemyState.run;
    }

    protected void Update()
    {
        DoUpdate();
        move();
    }

    protected virtual void DoUpdate()
    {
    }

    protected virtual void move()
    {
        if (enemyState == EnemyState.run)
        {
            // Sprites face left, so forward is -right; turning round flips it.
            ParTrs.position += -ParTrs.right * speed * Time.deltaTime;
        }
    }

    public virtual void hit(Transform trs, float damage)
    {
    }

    public virtual void hitUp(Transform trs, float damage)
    {
    }

    public virtual void hitBullet(Transform trs, float damage)
    {
    }

    public virtual void Die(Transform trs)
    {
    }

    public virtual void StartTurn()
    {
        enemyState = EnemyState.turn;
        ParTrs.eulerAngles = new Vector3(ParTrs.eulerAngles.x, ParTrs.eulerAngles.y + 180, ParTrs.eulerAngles.z);
        animator.Play("Turn", 0, 0);
    }

    /// <summary>
    /// End of the turn. Rotates nothing: E3Control wraps its own corner after calling this.
    /// </summary>
    public virtual void EndTurn()
    {
        if (enemyState != EnemyState.die)
        {
            enemyState = EnemyState.run;
        }
    }

    protected virtual void DoOnCollision(Collision2D col)
    {
    }

    protected void OnCollisionEnter2D(Collision2D col)
    {
        DoOnCollision(col);
        if (col.gameObject.tag == "Player")
        {
            // Normals point toward this enemy, so a player landing on top gives a normal pointing
            // down.
            if (col.contacts[0].normal.y < -0.5f)
            {
                hitUp(col.transform, 1);
            }
            else
            {
                hit(col.transform, 1);
            }
        }
        if (col.gameObject.tag == "diebox")
        {
            Die(col.transform);
        }
    }
}
