using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "+score" popup. Hidden popups wait in PlayerControl.listTextScore for AddScore to reuse them.
/// </summary>
public class TxtScoreControl : MonoBehaviour
{
    public Text txt;
    public float speed;

    public void Init(int s)
    {
        if (PlayerControl.Instance.listTextScore.Contains(this))
        {
            PlayerControl.Instance.listTextScore.Remove(this);
        }
        txt.text = "+" + s;
        gameObject.SetActive(true);
        GetComponent<Animator>().Play("Show", 0, 0);
    }

    void Update()
    {
        transform.position += Vector3.up * speed * Time.deltaTime;
    }

    /// <summary>
    /// Event at the end of the Show animation.
    /// </summary>
    void Hide()
    {
        gameObject.SetActive(false);
        PlayerControl.Instance.listTextScore.Add(this);
    }
}
