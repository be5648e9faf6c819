/*
 * Runs the end-of-game screen: it shows the win or loss image from Manager, lets the player type
 * three initials, and enters the score into a high-score table kept in PlayerPrefs under
 * High{i}_Name and High{i}_Score. Start loads the table. Update gathers keystrokes and switches to
 * the table screen once the score is added. Pressing space on that screen loads the Title level.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Boo.Lang;

[System.Serializable]
public class GameOver : MonoBehaviour
{
	[System.Serializable]
	public enum Screens{input, highscores}
	
	protected Manager manager;
	
	public Screens screen = Screens.input;
	
	protected List highScores = new List();
	public int numHighScores = 8;
	protected string newName = string.Empty;
	
	public Texture2D winImg;
	public Texture2D loseImg;
	
	public GUIStyle titleText;
	public GUIStyle highText;
	
	protected AudioSource menuMusic;
	
	public void Start()
	{
		manager = (Manager)GameObject.Find("_Manager").GetComponent("Manager");
		menuMusic = (AudioSource)GameObject.Find("Music_MenuScore").GetComponent("AudioSource");
		menuMusic.Play();
		
		GetHighScores();
	}
	
	public void Update()
	{
		if(screen == Screens.input)
		{
			foreach(char i in Input.inputString)
			{
				if (i == '\b')
				{
					if (newName.Length != 0) newName = newName.Substring(0, newName.Length - 1);
				}
				else if ((i == '\n') || (i == '\r'))
				{
					print(newName.Length);
					// Enter submits the name only at exactly three characters; a shorter name
					// stays on the input screen.
					if(newName.Length == 3)
					{
						AddHighScore(newName, manager.score);
						
						screen = Screens.highscores;
					}
				}
				else if (newName.Length < 3) newName += i;
			}
		}
		else if(screen == Screens.highscores && Input.GetKeyDown("space"))
		{
			Application.LoadLevel("Title");
			menuMusic.Stop();
		}
	}
	
	public void OnGUI()
	{
		if(manager.won) GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), winImg);
		else GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loseImg);
		
		if(screen == Screens.input)
		{
			GUI.Label (new Rect (Screen.width / 2 - 100, 150, 200, 28), "" + manager.score, titleText);
			
			GUI.Label (new Rect (Screen.width / 2 - 100, 250, 200, 28), "Enter Your Initials:", titleText);
			GUI.Label (new Rect (Screen.width / 2 - 50, 300, 100, 28), newName, titleText);
		}
		else if(screen == Screens.highscores)
		{
			DrawHighScores();
		}
	}
	
	public void GetHighScores()
	{
		for(int i = 0; i < numHighScores; i++)
		{
			// Loading stops at the first missing slot, so entries after a gap are never read.
			if(PlayerPrefs.HasKey("High" + i + "_Name"))
			{
				highScores.Add(new List(new object[] { PlayerPrefs.GetString("High" + i + "_Name"), PlayerPrefs.GetInt("High" + i + "_Score") }, true));
			}
			else break;
		}
	}
	
	public void DrawHighScores()
	{
		for(int i = 0; i < highScores.Count; i++)
		{
			List tempList = (List)highScores[i];
			
			string tempName = (string)tempList[0];
			int tempScore = (int)tempList[1];
			
			GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 4 + 30 * i, 200, 30), tempName + " - " + tempScore, highText);
		}
	}
	
	public void AddHighScore(string nomen, int points)
	{
		List newOrder = new List();
		bool replacementFound = false;
		
		// Walks the old table slot by slot and places the new score before the first entry it
		// strictly beats, so ties go after existing scores. In a full table of 8, beating entry 3
		// gives entries 0-2, then the new score, then entries 3-6; the count check drops old entry
		// 7. In a shorter table, a score that beats nothing goes at the end. In a full table, a
		// score that beats nothing is left out.
		for(int i = 0; i < numHighScores; i++)
		{
			if(i < highScores.Count)
			{
				List tempScoreList = (List)highScores[i];
				int tmpPoints = (int)tempScoreList[1];
				
				if(points > tmpPoints && !replacementFound)
				{
					newOrder.Add(new List(new object[] { nomen, points }, true));
					replacementFound = true;
				}
				
				if(newOrder.Count < numHighScores) newOrder.Add(tempScoreList);
			}
			else
			{
				if(!replacementFound)
				{
					newOrder.Add(new List(new object[] { nomen, points }, true));
					replacementFound = true;
				}
				
				break;
			}
		}
		
		if(!newOrder.Equals(highScores))
		{
			highScores = newOrder;
		
			// Every entry is rewritten under its new index, which shifts lower scores down one
			// slot.
			for(int i = 0; i < highScores.Count; i++)
			{
				List tempScoreList = (List)highScores[i];
				nomen = (string)tempScoreList[0];
				points = (int)tempScoreList[1];
			
				PlayerPrefs.SetString("High" + i + "_Name", nomen);
				PlayerPrefs.SetInt("High" + i + "_Score", points);
			}
		}
	}
}
