/*
 * Moves the title-screen hand cursor from the mouse or from the holder picked by handedness,
 * writes its GUI position to Title for drawing, and performs dwell-to-click selection. Hovering
 * over a target drains selectTimer; at zero the matching action fires and the timer refills, and a
 * frame over no target refills it too. Which targets count depends on Title.screen.
 */
using UnityEngine;

public class SelectorScript : MonoBehaviour
{
    protected Title title;
    protected Transform handHolder;

    public double selectTimerLength = 1d;
    protected double selectTimer;
    protected bool canCollide = true;

    public bool inputFromMouse;
    protected double mouseSensitivity = 25d;

    public void Start()
    {
        selectTimer = selectTimerLength;

        title = GameObject.Find("Main Camera").GetComponent("Title") as Title;
        // Relies on title.manager already being set by Title.Start; a handedness of "L" gives
        // HandHolderL.
        handHolder = GameObject.Find("HandHolder" + title.manager.handedness).transform;
    }

    public void Update()
    {
        if (inputFromMouse)
        {
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
            transform.position = new Vector3((float)(worldPos.x * mouseSensitivity), (float)(worldPos.y * mouseSensitivity), transform.position.z);
        }
        else
        {
            float z = transform.position.z;
            transform.position = handHolder.position * 15 - new Vector3(0, 17, 0);
            Vector3 temp = transform.position;
            temp.z = z;
            transform.position = temp;
        }

        Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
        // GUI y grows downward, so it is flipped from screen space.
        title.handPos = new Vector2(screenPos.x, Screen.height - screenPos.y);

        Rect handRect = new Rect(screenPos.x, Screen.height - screenPos.y, 64, 64);
        bool wasClicking = false;
        if (title.screen == Title.Screens.main)
        {
            // Only the first overlapping rect counts in a frame, and sliding straight from one
            // rect to another keeps draining the same countdown.
            foreach (Rect rect in title.rects)
            {
                if (RectOverlap(handRect, rect))
                {
                    selectTimer -= Time.deltaTime;
                    wasClicking = true;

                    // With selectTimerLength 1 at 60 frames per second, the action fires after
                    // about 60 frames of unbroken hover.
                    if (selectTimer <= 0)
                    {
                        title.CalculateAction(rect);
                        selectTimer = selectTimerLength;
                    }

                    break;
                }
            }
        }
        else if (title.screen == Title.Screens.credits || title.screen == Title.Screens.sources)
        {
            // The top-left 64 by 64 GUI square is the back target; it returns to main and restores
            // the game music.
            if (RectOverlap(handRect, new Rect(0, 0, 64, 64)))
            {
                selectTimer -= Time.deltaTime;
                wasClicking = true;

                if (selectTimer <= 0)
                {
                    title.screen = Title.Screens.main;
                    selectTimer = selectTimerLength;
                    title.gameMusic.Play();
                    title.menuMusic.Stop();
                }
            }
        }
        else if (title.screen == Title.Screens.instruction)
        {
            if (RectOverlap(handRect, new Rect(0, 0, 64, 64)))
            {
                selectTimer -= Time.deltaTime;
                wasClicking = true;

                if (selectTimer <= 0)
                {
                    Application.LoadLevel("Gameplay");
                    selectTimer = selectTimerLength;
                }
            }
        }

        // A frame with no overlap refills the timer, so the dwell must be continuous.
        if (!wasClicking)
            selectTimer = selectTimerLength;
    }

    /// <summary>
    /// Returns true when a vertical edge of rect0 lies strictly inside rect1's horizontal span and
    /// either a horizontal edge lies strictly inside its vertical span or rect1 contains rect0's
    /// center. For example, (10,10,64,64) against (0,0,64,64) passes on left 10 and top 10. Edges
    /// that only touch, or a rect0 wider than rect1 on both sides, do not count.
    /// </summary>
    public bool RectOverlap(Rect rect0, Rect rect1)
    {
        if ((rect0.left > rect1.left && rect0.left < rect1.right) || (rect0.right > rect1.left && rect0.right < rect1.right))
        {
            if ((rect0.top > rect1.top && rect0.top < rect1.bottom) || (rect0.bottom > rect1.top && rect0.bottom < rect1.bottom)) return true;
            if (rect1.Contains(rect0.center)) return true;
        }
        return false;
    }
}
