/*
 * Converts material into fuel when struck and moves with the fuel level. A collision while the
 * right side is active trades one share of material, 100 / hitsNeeded, for the same amount of fuel
 * on the parent's Gameplay. Every frame, MoveSelf slides the object toward a height set by that
 * fuel.
 */
using UnityEngine;

[System.Serializable]
public class CompressorScript : MonoBehaviour
{
	protected Gameplay gameplay;
	
	public int hitsNeeded = 3;
	public double topHeight = -3;
	public double bottomHeight = -7;
	
	protected double tarHeight;
	
	protected double timeLeft;
	
	protected AudioSource hitSound;
	
	public void Start()
	{
		gameplay = (Gameplay)transform.parent.GetComponent("Gameplay");
		
		hitSound = (AudioSource)GameObject.Find("SoundEffect_HammerHit").GetComponent("AudioSource");
	}
	
	public void Update()
	{
		MoveSelf();
	}
	
	public void OnCollisionEnter()
	{
		// With the default 3 hits a share is about 33.3, so a hit does nothing while material is
		// below that.
		if(gameplay.rightActive && gameplay.material >= 100.0 / hitsNeeded)
		{
			gameplay.fuel += 100.0 / hitsNeeded;
			gameplay.material -= 100.0 / hitsNeeded;
			
			animation.Play("PadHurt");
			hitSound.Play();
			
			GameObject spark = (GameObject)Instantiate(Resources.Load("Particles/Spark"));
			
			spark.transform.parent = transform;
			spark.transform.localPosition = Vector3.zero;
		}
	}
	
	public void MoveSelf()
	{
		// Fuel 100 maps to bottomHeight and fuel 0 to topHeight; with the defaults, fuel 50 gives
		// -5. MoveTowards with Time.deltaTime caps the motion at one unit per second.
		tarHeight = bottomHeight + (topHeight - bottomHeight) * (1 - gameplay.fuel / 100);
		
		if(!Mathf.Approximately(gameObject.transform.position.y, (float)tarHeight))
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, (float)tarHeight, transform.localPosition.z), Time.deltaTime);
	}
}
