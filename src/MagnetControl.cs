/*
 * On each physics step, pulls objects tagged coin or itembullet that stay inside this trigger
 * toward its position, by at most 0.03 units per step.
 */
using UnityEngine;

public class MagnetControl : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject != null)
        {
            if (collision.gameObject.tag == "coin" || collision.gameObject.tag == "itembullet")
            {
                collision.transform.position = Vector3.MoveTowards(collision.transform.position,   transform.position, 0.03f);
            }
        }
    }
}
