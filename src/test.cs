using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour
{
    public Text t;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Line order: target frame rate, fixed step, delta, smoothed delta, unscaled delta, time
        // scale, unscaled delta again.
        t.text = Application.targetFrameRate + "\n" +
            Time.fixedDeltaTime + "\n" +
            Time.deltaTime + "\n" +
            Time.smoothDeltaTime + "\n" +
            Time.unscaledDeltaTime + "\n" +
            Time.timeScale + "\n" +
            Time.unscaledDeltaTime;
    }
}
