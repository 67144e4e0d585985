/*
 * Keeps one loading screen alive across scene loads by keeping its parent, starts it hidden, and
 * exposes it through Instace.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingControl : MonoBehaviour
{
    public static LoadingControl Instace;
    public bool gohome = false;
    private void Awake()
    {
        DontDestroyOnLoad(transform.parent.gameObject);
        Instace = this;
        gameObject.SetActive(false);
    }
    void EndIn() {
        // With gohome set, Menu loads and the flag clears; otherwise, for example, selectlevel 3
        // loads the scene "Play 3".
        if (gohome)
        {
            SceneManager.LoadScene("Menu");
            gohome = false;
        }
        else
            SceneManager.LoadScene("Play " + PlayerPrefs.GetInt("selectlevel"));
    }
    void EndOut()
    {
        gameObject.SetActive(false);
    }
}
