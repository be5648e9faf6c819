/*
 * Holds the round's shared state (fuel, material, level and which side is active) and drives the
 * flight of this object. Each frame, Update burns fuel, handles the out-of-fuel grace period and
 * the alarm, and reads the active side from the arrow keys or the head position. It then advances
 * the level, moves the object, and ends the round as a win at 210 seconds. A loss comes from ten
 * seconds without fuel, or from sinking to lowHeightLimit while out of fuel or full of material;
 * both load the GameOver level with manager.won false.
 */
using UnityEngine;

[System.Serializable]
public class Gameplay : MonoBehaviour
{
	public Manager manager;
	
	public bool rightActive;
	
	public double fuel = 100;
	public double material;
	
	public double fuelDecreaseSpeed;
	
	public int level = 1;
	
	protected double levelTimer = 60;
	protected double levelTimerLength;
	
	public double timeLeft;
	
	protected double gameOverTimer;
	protected bool fuelOut = false;
	
	public double moveSpeed = 10;
	public double moveAngle = 45;
	
	public double lowHeightLimit = -25;
	
	public double altiSpeed = 5;
	
	public double moveRate = 1;
	
	protected int[] yellow = new int[] {147, 136, 44};
	protected int[] blue = new int[] {29, 42, 107};
	
	protected Light conveyerLight;
	protected Light hammerLight;
	
	public AudioSource gameMusic;
	public AudioSource menuMusic;
	
	protected Transform headPos;
	
	public bool inputFromKeyboard;
	
	public GUIStyle barStyle;
	public GUIStyle gaugeStyle;
	public GUIStyle warningStyle;
	public Texture2D gaugeImg;
	
	protected AudioSource fuelWarning;
	
	public void Start()
	{
		manager = (Manager)GameObject.Find("_Manager").GetComponent("Manager");
		
		headPos = GameObject.Find("HeadHolder").transform;
		conveyerLight = (Light)GameObject.Find("Light_Conveyer").GetComponent("Light");
		hammerLight = (Light)GameObject.Find("Light_Hammer").GetComponent("Light");
		
		fuelWarning = (AudioSource)GameObject.Find("SoundEffect_FuelAlarm").GetComponent("AudioSource");
		
		gameMusic = (AudioSource)GameObject.Find("Music_GameScore").GetComponent("AudioSource");
		menuMusic = (AudioSource)GameObject.Find("Music_MenuScore").GetComponent("AudioSource");
		
		if(!gameMusic.isPlaying)
		{
			gameMusic.Play();
			menuMusic.Stop();
		}
			
		levelTimerLength = levelTimer;
		manager.score = 0;
		
		SwitchLights();
	}
	
	public void Update()
	{
		if(!fuelOut)
		{
			fuel -= fuelDecreaseSpeed * Time.deltaTime;
			
			// Fuel added elsewhere, as by the compressor, is capped at 100 here.
			if(fuel > 100) fuel = 100;
		
			if(fuel <= 0) 
			{
				fuelOut = true;
				
				if(!fuelWarning.isPlaying) fuelWarning.Play();
			}
		}
		else
		{
			// While out of fuel, burning stops and a 10 second count runs. If fuel rises above 0
			// before the count ends, the state clears and the count restarts.
			gameOverTimer += Time.deltaTime;
			
			if(gameOverTimer >= 10) 
			{
				gameMusic.Stop();
				
				Application.LoadLevel("GameOver");
				
				manager.won = false;
			}
			else if(fuel > 0) 
			{
				gameOverTimer = 0;
				
				fuelOut = false;
				
				// The alarm keeps sounding if material is full, since that state uses the same
				// alarm.
				if(material < 100) fuelWarning.Stop();
			}
		}
		
		// Material counts as full only at exactly 100, here and in OnGUI and Move.
		if(material == 100)
		{
			if(!fuelWarning.isPlaying) fuelWarning.Play();
		}
		else if(fuelWarning.isPlaying && !fuelOut) fuelWarning.Stop();
		
		if(inputFromKeyboard)
		{
			if(Input.GetKeyDown("right"))
			{
				rightActive = true;
				SwitchLights();
			}
			
			if(Input.GetKeyDown("left"))
			{
				rightActive = false;
				SwitchLights();
			}
		}
		else
		{
			// Without the keyboard, the side follows the head: x below 0 selects left, x above 0
			// selects right, and exactly 0 keeps the current side.
			if(rightActive && headPos.position.x < 0)
			{
				rightActive = false;
				SwitchLights();
			}
			
			if(!rightActive && headPos.position.x > 0)
			{
				rightActive = true;
				SwitchLights();
			}
		}
		
		HandleLevel();
		
		Move();
		
		timeLeft += Time.deltaTime;
		
		if(timeLeft >= 210)
		{
			gameMusic.Stop();
			
			Application.LoadLevel("GameOver");
			
			manager.won = true;
		}
	}
	
	public void OnGUI()
	{
		GUI.Box(new Rect(3, 75, 20, 225), "", gaugeStyle);
		// Each bar grows up from a fixed bottom at 300. For example, material 40 gives a top of
		// 210 and a height of 90, out of the full 225.
		GUI.Box(new Rect(3, (float)(300 - material / 100 * 225), 20, (float)(225 * material / 100)), "", barStyle);
		GUI.DrawTexture(new Rect(-103, 60, 256, 256), gaugeImg);
		
		GUI.Box(new Rect(Screen.width-24, 75, 20, 225), "", gaugeStyle);
		GUI.Box(new Rect(Screen.width-24, (float)(300 - fuel / 100 * 225), 20, (float)(225 * fuel / 100)), "", barStyle);
		GUI.DrawTexture(new Rect(Screen.width-130, 60, 256, 256), gaugeImg);
		
		DrawTime((float)timeLeft);
		
		GUI.Label(new Rect(5, 25, 100, 20), "" + manager.score);
		
		if(fuelOut) GUI.Label(new Rect(Screen.width / 2 - 70, 50, 140, 30), "Out of Fuel!", warningStyle);
		if(material == 100) GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height - 80, 200, 30), "Too Much Material!", warningStyle);
	}
	
	public void HandleLevel()
	{
		levelTimer -= Time.deltaTime;
		
		if(levelTimer <= 0)
		{
			// levelTimerLength holds the starting 60, so the level rises by one each minute.
			levelTimer = levelTimerLength;
			level++;
		}
	}
	
	public void DrawTime(float time)
	{
		int minutes = 0;
		
		string seconds = string.Empty;
		
		// Rounds to whole seconds, then splits off the minutes; 125.4 gives 2 minutes and "05".
		time = Mathf.Round(time);
		while(time >= 60)
		{
			minutes++;
			time -= 60;
		}
		
		if(time < 10) seconds = "0" + time;
		else seconds = "" + time;
		
		GUI.Label(new Rect(5, 5, 100, 20), "" + minutes + ":" + seconds);
	}
	
	public void Move()
	{
		// Moving forward while turning at a constant rate traces a circle; moveRate scales both
		// the forward speed and the turn.
		transform.Translate((float)(moveSpeed * Time.deltaTime * moveRate), 0, 0);
		transform.Rotate(0, (float)(moveAngle * Time.deltaTime * moveRate), 0);
		
		// When out of fuel or full of material, the object sinks at altiSpeed per second, and the
		// round is lost once it passes lowHeightLimit. Otherwise it climbs back to 0 and is held
		// there.
		if(fuelOut || material == 100)
		{
			Vector3 pos = transform.position;
			pos.y = (float)(transform.position.y - altiSpeed * Time.deltaTime);
			transform.position = pos;
			
			if(transform.position.y < lowHeightLimit)
			{
				pos = transform.position;
				pos.y = (float)lowHeightLimit;
				transform.position = pos;
				
				gameMusic.Stop();
			
				Application.LoadLevel("GameOver");
				
				manager.won = false;
			}
		}
		else if(transform.position.y < 0)
		{
			Vector3 pos = transform.position;
			pos.y = (float)(transform.position.y + altiSpeed * Time.deltaTime);
			transform.position = pos;
			
			if(transform.position.y > 0)
			{
				pos = transform.position;
				pos.y = 0;
				transform.position = pos;
			}
		}
	}

	public void SwitchLights()
	{
		if(rightActive)
		{
			// When the right side is active, the conveyer light is blue and the hammer light
			// yellow; the left side swaps them.
			conveyerLight.color = HexToDecimalColour(blue);
			hammerLight.color = HexToDecimalColour(yellow);
		}
		else
		{
			conveyerLight.color = HexToDecimalColour(yellow);
			hammerLight.color = HexToDecimalColour(blue);
		}
	}
	
	public Color HexToDecimalColour(int[] colour)
	{//changes colors from the 255 format to the 0-1 format
		float red = colour[0];
		float green = colour[1];
		float blue = colour[2];
		
		// Each channel is divided by 255, so 147 becomes about 0.576.
		return new Color(red/255, green/255, blue/255, 1);
	}
}
