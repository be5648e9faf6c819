/*
 * Spawns snowflakes and junk on a timer, placing one object at each spawn point per cycle, all
 * parented to this transform. The chance of junk rises with Gameplay's material. The rate the
 * timer runs down rises with both material and level.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class ConveyerScript : MonoBehaviour
{
	public Gameplay gameplay;
	public GameObject[] spawnPoints;
	
	protected List snowflakes = new List();
	protected GameObject junk;
	
	public double speed = 1;
	
	protected int junkChance = 25;
	protected double countDown;
	
	public void Start()
	{
		gameplay = (Gameplay)transform.parent.GetComponent("Gameplay");
		
		for(int i = 0; i < 3; i++)
		{
			snowflakes.Add(Resources.Load("Snowflakes/" + i));
		}
		
		junk = (GameObject)Resources.Load("Snowflakes/Junk");
	}
	
	public void Update()
	{
		if(countDown <= 0)
		{
			foreach(GameObject spwn in spawnPoints)
			{
				// Random.Range on ints returns 0 to 99. With material 0 the threshold is 25, so 26
				// of 100 rolls give junk; at material 100 the threshold reaches 50.
				if(Random.Range(0, 100) > junkChance + 25 * gameplay.material / 100)
				{
					MakeSnowflake(Random.Range(0, snowflakes.Count), spwn.transform);
				}
				else
				{
					MakeJunk(spwn.transform);
				}
			}
			
			countDown = 4 - speed;
		}
		else
		{
			// At level 1 with no material this is 1.5, so the default reset value of 3 runs out in
			// 2 seconds.
			double actualSpeed = 0.75 + 0.75 * gameplay.level + gameplay.material / 100;
			countDown -= Time.deltaTime * actualSpeed;
		}
	}
	
	public void MakeSnowflake(int type, Transform point)
	{
		GameObject temp = (GameObject)Instantiate((UnityEngine.Object)snowflakes[type]);
		
		temp.transform.position = point.position;
		
		temp.transform.parent = transform;
		
		temp.transform.localEulerAngles = new Vector3(-90, 0, 0);
	}
	
	public void MakeJunk(Transform point)
	{
		GameObject temp = (GameObject)Instantiate(junk);
		
		temp.transform.position = point.transform.position;
		
		temp.transform.parent = transform;
		
		temp.transform.localEulerAngles = new Vector3(90, 180, 0);
	}
}
