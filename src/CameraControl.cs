/*
 * Each frame while a player exists and is moving, eases chil's local x back toward zero;
 * ChangeRotation snaps chil onto the main camera's world position.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    public Transform chil;


    public static CameraControl Instance;

    void Awake()
    {
        // The last instance to wake becomes the shared Instance.
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerControl.Instance != null)
        {
            if (Mathf.Abs(chil.localPosition.x) > 0.1 &&PlayerControl.Instance.move!=0)
            {
                // MoveTowards moves at most Time.deltaTime per frame, so an x of 0.5 takes about
                // half a second; local y and z are forced to zero.
                chil.localPosition=new Vector3(Mathf.MoveTowards(chil.localPosition.x, 0, Time.deltaTime), 0,0);
            }
        }
    }

    public void ChangeRotation()
    {
        if (PlayerControl.Instance != null)
        {
            chil.position = Camera.main.transform.position;
            Debug.Log(1);
        }
    }
}
