/*
 * Positions and tilts the hammer, but only while Gameplay's right side is active. Its height comes
 * either from the mouse or from the HandHolderR object, with x fixed at xOffset. DetermineRotation
 * then tilts the hammer based on the resulting local height.
 */
using UnityEngine;

[System.Serializable]
public class HammerScript : MonoBehaviour
{
	protected Gameplay gameplay;
	
	public bool inputFromMouse;
	
	protected Transform handHolder;
	
	public double mouseSensitivity = 2;
	
	public double xOffset = 12;
	protected double distance;
	
	public double upperRotHeight;
	public double lowerRotHeight;
	
	public void Start()
	{
		distance = transform.position.z - Camera.main.transform.position.z;
		
		gameplay = (Gameplay)transform.parent.GetComponent("Gameplay");
		
		handHolder = GameObject.Find("HandHolderR").transform;
	}
	
	public void Update()
	{
		if(gameplay.rightActive)
		{
			if(inputFromMouse)
			{
				Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
			
				transform.position = new Vector3((float)xOffset, (float)(mousePos.y * mouseSensitivity - 15), transform.position.z);
			}
			else
			{
				// The local z is saved and restored so that following the hand changes only x and
				// y.
				var temp = transform.localPosition.z;
				
				transform.localPosition = new Vector3((float)xOffset, handHolder.position.y * 6 - 8, 0);
				
				Vector3 tempPos = transform.localPosition;
				tempPos.z = temp;
				transform.localPosition = tempPos;
			}
			
			DetermineRotation();
		}
	}
	
	public void DetermineRotation()
	{
		if(transform.localPosition.y > upperRotHeight)
		{
			Vector3 angles = transform.localEulerAngles;
			angles.x = 0;
			transform.localEulerAngles = angles;
		}
		else if(transform.localPosition.y >= lowerRotHeight)
		{
			print(((transform.localPosition.y - lowerRotHeight) / (upperRotHeight - lowerRotHeight)));
			
			// The tilt blends linearly from 90 degrees at lowerRotHeight to 0 at upperRotHeight,
			// so it expects upper to be above lower. With lower 0 and upper 10, a height of 5
			// gives 45 degrees.
			double temp = 90 - ((transform.localPosition.y - lowerRotHeight) / (upperRotHeight - lowerRotHeight)) * 90;
			
			Vector3 angles = transform.localEulerAngles;
			angles.x = (float)temp;
			transform.localEulerAngles = angles;
		}
		else
		{
			Vector3 angles = transform.localEulerAngles;
			angles.x = 90;
			transform.localEulerAngles = angles;
		}
	}
}
