using UnityEngine;

/// <summary>
/// Plays the game's sounds. Only the Menu scene has one; it is kept across scene loads so the Play
/// scenes use the same one.
/// </summary>
public class AudioControl : MonoBehaviour
{
    public static AudioControl Instance;

    public AudioSource audioSource;
    public AudioClip jumpClip;
    public AudioClip hitClip;
    public AudioClip loseClip;
    public AudioClip winClip;
    public AudioClip fireBallClip;
    public AudioClip coinClip;
    public AudioClip buttonClip;
    public AudioClip killEnemyClip;

    private void Awake()
    {
        // Coming back to the Menu loads a second one; the one already kept wins.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Jump()
    {
        audioSource.PlayOneShot(jumpClip);
    }

    public void Hit()
    {
        audioSource.PlayOneShot(hitClip);
    }

    public void Lose()
    {
        audioSource.PlayOneShot(loseClip);
    }

    public void Win()
    {
        audioSource.PlayOneShot(winClip);
    }

    public void FireBall()
    {
        audioSource.PlayOneShot(fireBallClip);
    }

    public void Coin()
    {
        audioSource.PlayOneShot(coinClip);
    }

    public void Button()
    {
        audioSource.PlayOneShot(buttonClip);
    }

    public void KillEnemy()
    {
        audioSource.PlayOneShot(killEnemyClip);
    }
}
