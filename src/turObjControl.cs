/*
 * Click destroys this object, restores normal time, and plays the button sound.
 */
using UnityEngine;

public class turObjControl : MonoBehaviour
{
    public void Click()
    {
        Destroy(gameObject);
        Time.timeScale = 1;
        AudioControl.Instance.Button();
    }
}
