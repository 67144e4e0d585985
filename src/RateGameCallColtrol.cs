/*
 * Spawns a rating prompt from one of two prefabs and survives scene loads. CallRate(1) creates hc
 * and any other index creates vc.
 */
using UnityEngine;

public class RateGameCallColtrol : MonoBehaviour
{
    public GameObject hc;
    public GameObject vc;
    public static RateGameCallColtrol Instance;
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Instance points at whichever copy ran Awake last.
        Instance = this;
    }
  
    public void CallRate(int index)
    {
        if(index == 1)
        {
            Instantiate(hc);
        }
        else
        {
            Instantiate(vc);
        }
    }
}
