/*
 * Drives the gameplay hand cursor from the mouse or from a tracked holder object, and swaps its
 * texture between the empty and holding states. Position updates pause while the Gameplay parent
 * reports rightActive. SnowflakeScript sets holdingFlake, calls AlternateImage and paints the
 * timer wheel with handImg0 to handImg2 through this component.
 */
using UnityEngine;

public class HandScript : MonoBehaviour
{
    protected Gameplay gameplay;

    public bool inputFromMouse;

    protected Transform handHolder;
    public double xOffset = -11; public double mouseSensitivity = 15;

    public bool holdingFlake;
    protected Texture2D handImageEmpty;
    protected Texture2D handImageFull;
    public GameObject handTimer;
    public Texture2D handImg0;
    public Texture2D handImg1;
    public Texture2D handImg2;

    public void Start()
    {
        handImageEmpty = Resources.Load("Hand/hand_icon_1") as Texture2D;
        handImageFull = Resources.Load("Hand/hand_icon_2") as Texture2D;

        // Requires the hand to be parented under the object that carries Gameplay.
        gameplay = transform.parent.GetComponent("Gameplay") as Gameplay;

        handHolder = GameObject.Find("HandHolderL").transform;

        // Replaces any handTimer assigned in the inspector.
        handTimer = GameObject.Find("TimeWheel");
    }

    public void Update()
    {
        if (!gameplay.rightActive)
        {
            if (inputFromMouse)
            {
                Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
                // Example with the default settings: a world point of (0.5, 1) gives x = 7.5 - 11
                // = -3.5 and y = 15 - 15 = 0, and z is kept.
                transform.position = new Vector3((float)(worldPos.x * mouseSensitivity + xOffset), (float)(worldPos.y * mouseSensitivity - mouseSensitivity), transform.position.z);
            }
            else
            {
                // The local z is saved first so that the holder's depth does not move the hand off
                // its plane.
                float z = transform.localPosition.z;
                transform.localPosition = handHolder.position * 15 + new Vector3((float)xOffset, -21, 0);
                Vector3 temp = transform.localPosition;
                temp.z = z;
                transform.localPosition = temp;
            }
        }
    }

    public void AlternateImage()
    {
        if (holdingFlake)
            renderer.material.mainTexture = handImageFull;
        else
            renderer.material.mainTexture = handImageEmpty;
    }
}
