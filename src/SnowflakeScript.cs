/*
 * Moves a snowflake along the conveyor until the hand dwells on it, then carries it with the hand
 * until it reaches the trash or a matching receiver. Grab progress shows on the hand's timer
 * wheel. The flake shares HandScript.holdingFlake, which stops a second flake from being grabbed.
 * Scoring writes Gameplay's material and Manager's score through the conveyor.
 */
using UnityEngine;

public class SnowflakeScript : MonoBehaviour
{
    protected ConveyerScript conveyer;

    public bool goingRight = true;

    protected double grabTimer = 1; protected double grabTimerLength = 1;
    protected bool isGrabbed;

    protected Transform hand;
    protected HandScript handScript;

    protected AudioSource gotSound;

    public void Start()
    {
        conveyer = GameObject.Find("ConveyerRoot").GetComponent("ConveyerScript") as ConveyerScript;

        hand = GameObject.Find("Hand").transform;
        handScript = hand.GetComponent("HandScript") as HandScript;

        gotSound = GameObject.Find("SoundEffect_SnowflakeGot").GetComponent("AudioSource") as AudioSource;

        // A flake that spawns on the positive side travels left.
        if (transform.localPosition.x > 0)
            goingRight = false;
    }

    public void Update()
    {
        if (!isGrabbed)
        {
            int direction = 1;
            if (!goingRight)
                direction *= -1;

            // Example: level 1 with material 0 gives 0.25 + 0.75 + 0 = 1, so the flake moves at
            // conveyer.speed units per second.
            double speedFromLevel = 0.25 + 0.75 * conveyer.gameplay.level + conveyer.gameplay.material / 100;
            transform.localPosition += new Vector3((float)(direction * conveyer.speed * speedFromLevel * Time.deltaTime), 0, 0);
        }
        else
        {
            transform.position = hand.position;
            Vector3 temp = transform.localPosition;
            temp.z = 0;
            transform.localPosition = temp;
        }
    }


    public void OnTriggerEnter(Collider col)
    {
        if (col.name == "FlakeRemover" && !isGrabbed)
        {
            Destroy(gameObject);
        }
        else if (col.name == "FlakeTrash")
        {
            Destroy(gameObject);
            // Destroy is deferred to the end of the frame, so the hand reset still runs. This
            // branch runs whether or not this flake is grabbed.
            handScript.holdingFlake = false;
            handScript.AlternateImage();
        }
        else if (col.name == "FlakeReceiver")
        {
            FlakeReceiverScript receiver = col.GetComponent("FlakeReceiverScript") as FlakeReceiverScript;

            // Instantiated objects get a "(Clone)" suffix, so this matches when this object's name
            // equals currentType plus that suffix.
            if (receiver.currentType + "(Clone)" == name)
            {
                Destroy(gameObject);
                handScript.holdingFlake = false;
                handScript.AlternateImage();
                receiver.NewFlakeTime();

                // Below 100, material grows by 20 and the score by 10. For example, 80 becomes
                // 100, and after that a match gives 20 points and leaves material as it is.
                if (conveyer.gameplay.material < 100)
                {
                    conveyer.gameplay.material += 20;
                    conveyer.gameplay.manager.score += 10;
                }
                else
                {
                    conveyer.gameplay.manager.score += 20;
                }

                gotSound.Play();
            }
        }
    }


    public void OnTriggerStay(Collider col)
    {
        if (col == hand.GetComponent("Collider") && !isGrabbed && !handScript.holdingFlake && !conveyer.gameplay.rightActive)
        {
            grabTimer -= Time.deltaTime;

            // With grabTimerLength 1, a timer of 0.667 or more shows handImg1 and one of 0.333 or
            // more shows handImg2. handImg2 then stays until the grab sets handImg0.
            if (grabTimer >= grabTimerLength / 3 * 2)
                handScript.handTimer.renderer.material.mainTexture = handScript.handImg1;
            else if (grabTimer >= grabTimerLength / 3)
                handScript.handTimer.renderer.material.mainTexture = handScript.handImg2;

            if (grabTimer <= 0)
            {
                isGrabbed = true;
                handScript.holdingFlake = true;
                handScript.AlternateImage();
                handScript.handTimer.renderer.material.mainTexture = handScript.handImg0;
            }
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (col.name == "Hand")
        {
            // Leaving the hand restarts the full dwell, so a grab needs one unbroken overlap.
            grabTimer = grabTimerLength;
            handScript.handTimer.renderer.material.mainTexture = handScript.handImg0;
        }
    }
}
