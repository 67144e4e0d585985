/*
 * Reveals object a, destroys itself, and freezes scaled game time.
 */
using UnityEngine;

public class turControl : MonoBehaviour
{
    public GameObject a;

    public void Show()
    {
        a.gameObject.SetActive(true);
        Destroy(gameObject);
        Time.timeScale = 0;
    }
}
