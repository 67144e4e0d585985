/*
 * Runs the rating prompt. Close and Oke store 1 under "rate" and destroy the prompt. Rate opens
 * the store page and destroys it without setting that key. FeedBVack swaps to the feedback panel.
 */
using UnityEngine;

public class RateControl : MonoBehaviour
{
    public GameObject feedBack;
    public GameObject rateObj;
    public void Close()
    {
        PlayerPrefs.SetInt("rate", 1);
        Destroy(gameObject);
    }

    public void Rate()
    {
        Application.OpenURL("market://details?id=APP_PACKAGE_ID");
        Destroy(gameObject);
    }
    public void FeedBVack()
    {
        rateObj.SetActive(false);
        feedBack.SetActive(true);
    }
    public void Oke()
    {
        PlayerPrefs.SetInt("rate", 1);
        Destroy(gameObject);
    }
}
