/*
 * Keeps cross-scene state and the two music sources as one instance that survives scene loads.
 */
using UnityEngine;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// SelectorScript reads this to build the holder object's name.
    /// </summary>
    [HideInInspector] public string handedness = "L";
    [HideInInspector] public bool won = true;
    [HideInInspector] public int score;

    [HideInInspector] public AudioSource menuMusic;
    [HideInInspector] public AudioSource gameMusic;

    public void Awake()
    {
        // Time.time is zero only while the first scene starts, so that instance persists; any copy
        // that wakes later destroys itself.
        if (Time.time == 0)
            DontDestroyOnLoad(gameObject);
        else
            Destroy(gameObject);
    }

    public void Start()
    {
        menuMusic = transform.Find("Music_MenuScore").GetComponent("AudioSource") as AudioSource;
        gameMusic = transform.Find("Music_GameScore").GetComponent("AudioSource") as AudioSource;
    }

    public void Update()
    {
    }

    public void ToggleMusic()
    {
        // Chooses which track to play by whether the menu track is playing now.
        if (menuMusic.isPlaying)
        {
            menuMusic.Stop();
            gameMusic.Play();
        }
        else
        {
            menuMusic.Play();
            gameMusic.Stop();
        }
    }
}
