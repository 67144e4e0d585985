using UnityEngine;

public class StarCntrol : MonoBehaviour
{
    public int index;
    // Start is called before the first frame update
    void Start()
    {
        // Stars the player already owns are destroyed before the first frame, so they never
        // appear.
        if (PlayerControl.Instance.CheckStar(this))
        {
            Destroy(gameObject);
        }
    }

    public void Collect()
    {
        PlayerControl.Instance.CollectStar(this);
        Destroy(gameObject);
    }


}
