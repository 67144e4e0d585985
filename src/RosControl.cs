/*
 * Draws a line from this object's starting spot to the spider, tracking the spider each frame.
 */
using UnityEngine;

public class RosControl : MonoBehaviour
{
    public LineRenderer line;

    public Transform spider;

    // Sets the start
    private void Start()
    {
        // This end is set only once, so it stays put if this object later moves.
        line.SetPosition(0, transform.position);

        line.SetPosition(1, spider.position);
    }

    // Updates positions
    private void Update()
    {
        line.SetPosition(1, spider.position);
    }
}
