/*
 * Spins this gear about its z axis at a rate set by Gameplay's level and material, reversed for
 * counterclockwise. At level 1 with no material it turns 90 degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class GearTurn : MonoBehaviour
{
	[System.Serializable]
	public enum Direction{clockwise, counterclockwise}
	
	protected Gameplay gameplay;
	
	public Direction direction = Direction.counterclockwise;
	protected double speed = 1;
	
	public void Start()
	{
		gameplay = (Gameplay)GameObject.Find("Level").GetComponent("Gameplay");
	}
	
	public void Update()
	{
		int sign = 1;
		
		if(direction == Direction.counterclockwise) sign *= -1;
		
		double actualSpeed = 0.75 + 0.25 * gameplay.level + gameplay.material / 100;
		transform.Rotate(0, 0, (float)(sign * speed * actualSpeed * 90 * Time.deltaTime));
	}
}
