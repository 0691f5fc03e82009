/*
 * Drives a round. A short start countdown enables shooting, and flags set elsewhere respawn the
 * girl or the guy. When attempts reach zero, an end countdown marks the game over and shows an ad.
 * It also keeps the best score in PlayerPrefs and draws the remaining attempts and the score with
 * OnGUI.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public bool isReplay;
	/// <summary>
	/// One-shot requests polled in Update while the game runs and cleared by the matching respawn
	/// method.
	/// </summary>
	public bool reintiate,reGuy;
	public int attempts =  3;
	public bool isWin;
	public bool canShoot;
	/// <summary>
	/// count is the 0.5 s delay before shooting and endCount the 1.75 s delay before game over;
	/// neither is reset here, so each countdown runs once per scene load.
	/// </summary>
	float count = 0.5f,endCount = 1.75f;
	public bool counToStart;
	public bool countToEnd;

	public GameObject girlPref;
	public GameObject guyPref;

	public GUIStyle attemptStyle;
	public GUIStyle winStyle;
	public GUIStyle overStyle;
	public GUIStyle scoreStyle;

	Rect frame;

	public int score;
	public int best;

	public AudioSource audio;

	public AdsCaller adsCaller;

	public bool isGame,isTuto,isMenu;
	public bool isOver;

	void Start()
	{
		best = PlayerPrefs.GetInt("best");
		audio = GetComponent<AudioSource>();
		// Captured once in Start, so later screen size changes don't resize the GUI.
		frame = new Rect(0,0,Screen.width,Screen.height);
		adsCaller = GetComponent<AdsCaller>();
		if(isMenu)
		    adsCaller.ShowAppLovin();
	}

	void Update()
	{
		if(counToStart)
		{
			count -= Time.deltaTime;
			if(count <= 0)
			{
				count = 0;
				canShoot = true;
				counToStart = false;
				isGame = true;
			}
		}

		if(countToEnd)
		{
			endCount -= Time.deltaTime;
			if(endCount <= 0)
			{
				isOver = true;
				countToEnd = false;
				adsCaller.ShowChartBoost();
			}
		}




		if(isGame && !isOver)
		{
			if(reintiate)
				Reintiate();
			if(reGuy)
				ReintiateGuy();
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				isOver = true;
			}

			// Best is saved as soon as the score passes it, not only on quit.
			if(score>best)
			{
				best = score;
				PlayerPrefs.SetInt("best",best);
			}
		}
	}

	void Reintiate()
	{
		Destroy(GameObject.FindWithTag("Girl"));

		Instantiate(girlPref,new Vector3(1.4f,0,0),Quaternion.identity);

		// With no attempts left, the end countdown starts instead of re-enabling shooting.
		if(attempts==0)
		{
			countToEnd =true;
			reintiate = false;
		}
		else
		{
			canShoot = true;
			reintiate = false;
		}
	}

	void ReintiateGuy()
	{
		Destroy(GameObject.FindWithTag("guyParent"));

		Instantiate(guyPref,new Vector3(1.4f,0,0),Quaternion.identity);
		if(!audio.isPlaying)
			audio.Play();
		reGuy = false;
	}


	void OnGUI () 
	{
		if(!isOver && !isWin && !isMenu && !isTuto)
		{
			for(int i=0;i<attempts;i++)
			{
				Rect attemptRect = new Rect(0,0,0,0);
				// Each icon is 1/35 of the screen wide and 1/8 tall, placed left to right from 1.5
				// widths in; on 700x400 the third icon (i=2) sits at x = 20*1.5+20*2 = 70, y =
				// 50*1.2 = 60.
				attemptRect.width = frame.width/35;
				attemptRect.height = frame.height/8;
				attemptRect.x = attemptRect.width*1.5f;
				attemptRect.x += attemptRect.width*i;
				attemptRect.y = attemptRect.height*1.2f;

				GUI.Box(attemptRect,string.Empty,attemptStyle);
			}

			Rect scoreRect = new Rect(0,0,0,0);
			scoreRect.width = frame.width/4;
			scoreRect.height = frame.height/4;
			scoreRect.x = frame.width/2 - scoreRect.width/2;
			scoreRect .y = frame.height - scoreRect.height;

			scoreStyle.fontSize = (int)(scoreRect.width/8);
			GUI.Box(scoreRect,"Score:"+score+"\nBest:"+best,scoreStyle);
		}
	}

	void winUI()
	{
		Rect winRect = new Rect(0,0,0,0);
		winRect.width = frame.width/1.8f;
		winRect.height = frame.height/1.5f;
		winRect.x = 0;
		winRect.y = frame.height/2 - winRect.height/2;

		if(GUI.Button(winRect,string.Empty,winStyle))
		{
			Application.LoadLevel(0);
		}
	}

	public void overUI()
	{
		Rect overRect = new Rect(0,0,0,0);
		overRect.width = frame.width;
		overRect.height = frame.height;

		GUI.Box(overRect,string.Empty);
	}

	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("best",best);
	}
}
