using UnityEngine;

public class BulletPlayer : MonoBehaviour
{
    public float speed;

    /// <summary>
    /// Starts at PosAttack facing the same way, so it flies the way the player faces.
    /// </summary>
    public void Init(Transform PosAttack)
    {
        transform.position = PosAttack.position;
        transform.rotation = PosAttack.rotation;
    }

    void Update()
    {
        transform.position += transform.right * speed * Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        EnemyControl enemy = col.gameObject.GetComponent<EnemyControl>();
        if (enemy != null)
        {
            enemy.hitBullet(transform, 1);
            Destroy(gameObject);
        }
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
