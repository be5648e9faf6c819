/*
 * Shows a randomly chosen snowflake icon, one of three loaded from Resources, as a child of this
 * object. NewFlakeTime destroys any previous icon before creating the next one. Once the level has
 * been running for more than zero time, it also spawns fog and snow effects at the particle spawn
 * point.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class FlakeReceiverScript : MonoBehaviour
{
	protected List flakeIcons = new List();
	
	public int currentType;
	public GameObject childIcon;
	
	protected GameObject fogSys;
	protected GameObject snow;
	
	public void Start()
	{
		currentType = UnityEngine.Random.Range(0, 3);
		
		fogSys = (GameObject)Resources.Load("Particles/FogSystem");
		snow = (GameObject)Resources.Load("Particles/Snow");
		
		for(int i = 0; i < 3; i++)
		{
			flakeIcons.Add(Resources.Load("Snowflakes/" + i + "i"));
		}
		
		NewFlakeTime();
	}
	
	public void Update()
	{
	}
	
	public void NewFlakeTime()
	{
		if(childIcon != null)
		{
			Destroy(childIcon);
			childIcon = null;
		}
		
		// Range(0, 3) on ints picks 0, 1 or 2, which matches the three icons loaded in Start.
		currentType = UnityEngine.Random.Range(0, 3);
		
		childIcon = (GameObject)Instantiate((UnityEngine.Object)flakeIcons[currentType]);
		
		childIcon.transform.parent = transform;
		
		childIcon.transform.localPosition = Vector3.zero;
		childIcon.transform.localEulerAngles = new Vector3(-90, 0, 0);
		
		if(Time.timeSinceLevelLoad > 0)
		{
			Transform SPos = GameObject.Find("ParticleSpawnPoint").transform;
			
			Instantiate(fogSys, SPos.position, SPos.rotation);
			Instantiate(snow, SPos.position, SPos.rotation);
		}
	}
}
