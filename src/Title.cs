/*
 * Runs the title scene as a four-screen state machine: key presses in Update switch screens, and
 * so does SelectorScript by calling CalculateAction after a dwell. OnGUI draws the current
 * screen's image and then the hand icon at handPos, which SelectorScript writes each frame.
 * Credits and sources play the menu track and main plays the game track, swapped at each
 * transition. A ten-key sequence tracked by ProcessKonami shows a label on main once it is
 * completed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Title : MonoBehaviour
{
    [HideInInspector] public Manager manager;

    public enum Screens { main, instruction, credits, sources }
    public Screens screen = Screens.main;

    [HideInInspector] public Vector2 handPos;
    protected Texture2D handIcon;

    protected Texture2D titleScreenImage;
    public Rect[] rects;

    public Texture2D instScreenImg;

    public Texture2D credScreenImg0;
    public Texture2D credScreenImg1;
    protected int credPage = 0;

    public AudioSource menuMusic;
    public AudioSource gameMusic;

    protected int konamiIndex = 0;
    protected bool writeKonamiEasterEgg = false;
    public Texture2D rectImg;
    public GUIStyle easterStyle;

    public void Start()
    {
        manager = GameObject.Find("_Manager").GetComponent("Manager") as Manager;

        menuMusic = GameObject.Find("Music_MenuScore").GetComponent("AudioSource") as AudioSource;
        gameMusic = GameObject.Find("Music_GameScore").GetComponent("AudioSource") as AudioSource;
        gameMusic.Play();

        titleScreenImage = Resources.Load("GUI/Title/Title Screen") as Texture2D;

        handIcon = Resources.Load("Hand/hand_icon_1") as Texture2D;
    }

    public void Update()
    {
        // Only key-down frames advance or reset the sequence, so idle frames keep the progress.
        if (Input.anyKeyDown) konamiIndex = ProcessKonami(konamiIndex);

        if (screen == Screens.main)
        {
            if (Input.GetKeyDown("p")) Application.LoadLevel("gameplay");
            else if (Input.GetKeyDown("f")) screen = Screens.instruction;
            else if (Input.GetKeyDown("e"))
            {
                screen = Screens.credits;
                gameMusic.Stop();
                menuMusic.Play();
            }
            else if (Input.GetKeyDown("c"))
            {
                screen = Screens.sources;
                gameMusic.Stop();
                menuMusic.Play();
            }
            else if (Input.GetKeyDown("q")) Application.Quit();
        }
        // These checks are separate ifs, so a screen entered above is tested again in the same
        // frame.
        if (screen == Screens.instruction || screen == Screens.sources)
        {
            if (Input.GetKeyDown("space"))
            {
                if (screen == Screens.sources)
                {
                    gameMusic.Play();
                    menuMusic.Stop();
                }
                screen = Screens.main;
            }
        }
        if (screen == Screens.credits)
        {
            if (Input.GetKeyDown("space"))
            {
                // Credits have two pages: the first space turns to page 1, and the second returns
                // to main and resets the page.
                if (credPage == 0) credPage += 1;
                else
                {
                    credPage = 0;
                    screen = Screens.main;
                    gameMusic.Play();
                    menuMusic.Stop();
                }
            }
        }
    }

    public void OnGUI()
    {
        if (screen == Screens.main)
        {
            // Drawn into a fixed 1900 by 768 rect offset 300 pixels left, whatever the Screen
            // size.
            GUI.DrawTexture(new Rect(-300, 0, 1900, 768), titleScreenImage);

            if (writeKonamiEasterEgg)
                GUI.Label(new Rect(5, Screen.height - 37, 300, 32), "Haha, really?", easterStyle);
        }
        else if (screen == Screens.instruction)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), instScreenImg);
        }
        else if (screen == Screens.credits)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), credPage == 0 ? credScreenImg0 : credScreenImg1);
        }
        else if (screen == Screens.sources)
        {
            // The sources screen reuses the second credits image.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), credScreenImg1);
        }

        // Drawn last so that the hand sits over every screen.
        DrawHand();
    }

    public void DrawHand()
    {
        GUI.DrawTexture(new Rect(handPos.x, handPos.y, 64, 64), handIcon);
    }

    public void CalculateAction(Rect r)
    {
        if (screen == Screens.main)
        {
            // Rects are compared by value. Indices 0 to 3 map to instruction, credits, sources and
            // quit. An r that matches none of the first three reads rects[3], so the array needs
            // four entries.
            if (r == rects[0]) screen = Screens.instruction;
            else if (r == rects[1])
            {
                screen = Screens.credits;
                gameMusic.Stop();
                menuMusic.Play();
            }
            else if (r == rects[2])
            {
                screen = Screens.sources;
                gameMusic.Stop();
                menuMusic.Play();
            }
            else if (r == rects[3]) Application.Quit();
        }
    }

    public int ProcessKonami(int index)
    {
        List<string> solution = new List<string> { "up", "up", "down", "down", "left", "right", "left", "right", "b", "a" };

        // Each call checks only the key expected at index: a hit advances and a miss returns 0.
        // For example, in up, up, up the third up misses, because down is expected, and it is not
        // counted as a new first up.
        if (Input.GetKeyDown(solution[index]))
        {
            index += 1;
            // Once all ten keys are entered, the label flag is set and progress restarts at 0.
            if (index >= solution.Count) // then you win
            {
                writeKonamiEasterEgg = true;
                return 0;
            }
            return index;
        }
        return 0;
    }
}
