using UnityEngine;

/// <summary>
/// Enemy shot. Tagged "hitplay", so the player's own trigger takes the hit.
/// </summary>
public class BulletMonkey : MonoBehaviour
{
    public float speed;
    float direction;

    public void Init(float direction, Transform PosAttack)
    {
        this.direction = Mathf.Sign(direction);
        transform.position = PosAttack.position;
        gameObject.tag = "hitplay";
    }

    void Update()
    {
        transform.position += new Vector3(direction * speed * Time.deltaTime, 0, 0);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            Destroy(gameObject);
        }
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
