/*
 * Manages the in-game interface. Start sets up the round for the selected mode (a level tip panel
 * in mode 1, three spawned enemies in mode 2) and randomly picks weather, sky and music. Buttons
 * are dispatched by GameObject name in ButtonLogic, and pausing or showing a panel freezes time
 * through GameUIEnable. ShowGameOver shows the result panel for the current mode and disables the
 * Player; its two-argument overload delays that call through Update. Meat pickups add to both the
 * session count and MainUI's total.
 */
using UnityEngine;

public class UI : MonoBehaviour 
{
	/// <summary>
	/// The first instance to wake is kept; Debug writes through it.
	/// </summary>
	public static UI Instance;

	public Player player;

	public GameObject			game_ui;
	public GameObject			black_bg;
	public GameObject			attack_btn;
	public GameObject			camera_btn;
	public GameObject			pause_btn;	
	public GameObject			pause_ui;
	public GameObject			tips_ui;
	public GameObject			gift_ui;
	public GameObject			game_over_ui;
	public GameObject			game_over;
	public GameObject			adventrue_complete;
	public GameObject			adventrue_failed;
	public GameObject			you_win;
	public GameObject			you_lost;

	public GameObject			easy_joystick_l;

	public UISlider				hp_bar;
	public UILabel				meat_txt;

	public UILabel				debug_txt;

	public GameObject			rain;
	
	public Light				sunlight;
	public	Skybox				sky;

	public Material[]			sky_boxes;

	public static Color 		color0 = new Color(0.8f, 0.8f, 0.8f, 1.0f);
	public static Color 		color1 = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	/// <summary>
	/// Together with is_success, holds a game over scheduled by the two-argument ShowGameOver.
	/// </summary>
	float	delay_time;
	bool	is_success;

	/// <summary>
	/// Counts this session only; MainUI.total_meat_num receives the same additions.
	/// </summary>
	int		meat_num;



	void Awake() 
	{
		if( Instance == null )
			Instance = this;
	}

	void Start () 
	{
		Agent.Instance().CallAndroidPopGiftDialog();

		meat_num = 0;
		// Adding zero only writes the starting count "0" to the label.
		AddMeat(0);

		if(MainUI.selected_mode == 0)
		{
		}
		else if(MainUI.selected_mode == 1)
		{
			tips_ui.SetActive(true);
			// The tip panel holds children Level1 to Level9, and only the one matching
			// selected_level stays visible.
			for(int i = 1; i <= 9; ++i)
			{
				tips_ui.transform.Find("Level" + i).gameObject.SetActive( i == MainUI.selected_level ? true : false );
			}	

			// Play stays frozen until ContinueBtn re-enables the game UI.
			GameUIEnable(false);
			TweenPosition.Begin(tips_ui, 0.15f, new Vector3(0, 0, 0));
		}
		else if(MainUI.selected_mode == 2)
		{
			Enemies creater = GameObject.Find("Enemies").GetComponent<Enemies>();
			int level = MainUI.selected_level;
			// Mode 2 spawns three enemies 38 units to +x, -x and -z of the player, 2 units higher,
			// at the selected level.
			Vector3 pos0 = new Vector3(player.transform.position.x + 38, player.transform.position.y + 2, player.transform.position.z + 0);
			Vector3 pos1 = new Vector3(player.transform.position.x - 38, player.transform.position.y + 2, player.transform.position.z + 0);
			Vector3 pos2 = new Vector3(player.transform.position.x + 0, player.transform.position.y + 2, player.transform.position.z - 38);
			creater.CreatOneEnemy(null, pos0, level);
			creater.CreatOneEnemy(null, pos1, level);
			creater.CreatOneEnemy(null, pos2, level);
		}

		// Rain, with its music, has a 30% chance.
		if(Random.Range(0, 100) < 30)
		{
			rain.SetActive(true);
			Agent.Instance().PlayMusic(3);
		}

		// A dim sun uses sky_boxes[0] or [1], and a full sun uses [2] or [3]; integer Random.Range
		// excludes its upper bound, so the array needs at least four entries.
		if(Random.Range(0, 100) < 50)
		{
			sky.material = sky_boxes[Random.Range(0, 2)];
			sunlight.intensity = 0.2f;
			Agent.Instance().PlayMusic(2);
		}
		else
		{
			sky.material = sky_boxes[Random.Range(2, 4)];
			sunlight.intensity = 1.0f;
			Agent.Instance().PlayMusic(1);
		}

	}

	void Update () 
	{
		// Holding Space calls Attack every frame; Attack ignores calls while the attack clip
		// plays.
		if(Input.GetKey(KeyCode.Space))
		{
			player.Attack();
		}

		// Uses the same parking at -1 as Player's death countdown, so the game over fires once.
		if(delay_time > 0)
		{
			delay_time -= Time.deltaTime;
			if(delay_time < 0)
			{
				delay_time = -1f;
				ShowGameOver(is_success);
			}
		}
	}

	public void ShowForm(string form_name)
	{
		if(form_name == null) return;
		// Every child except those carrying a Camera stays active only if its name matches
		// form_name.
		foreach(Transform trans in transform)
		{
			if(trans.GetComponent<Camera>() == null)
				trans.gameObject.SetActive(trans.name == form_name ? true : false);
		}

		switch( form_name )
		{
		case "Cover":
			break;
		case "GameUI":
			Time.timeScale = 1.0f;
			break;
		case "PauseUI":
			Time.timeScale = 0.0f;
			break;
		case "GameOverUI":
			Time.timeScale = 0.0f;
			break;
		}
	}
	
	public void ButtonLogic(GameObject button)
	{
		if(button == null) return;

		// Every button except attack plays click sound 30.
		if(button.name != "AttackBtn")
			Agent.Instance().PlaySound( 30 );
		switch( button.name )
		{
			case "AttackBtn":
			if(!player.is_death)	player.Attack();
			break;
			
			case "CameraBtn":
			player.TurnCameraView();
			break;
			
			case "PauseBtn":
			GameUIEnable(false);
			// Pausing freezes time and slides the pause panel to the origin; ResumeBtn slides it
			// back to y 430.
			TweenPosition.Begin(pause_ui, 0.15f, new Vector3(0, 0, 0)).animationCurve = MyTools.ANIMATIONCURVE_EASE_IN_OUT;
			Agent.Instance().CallAndroidPopGiftDialog();
			break;
			
			case "MainBtn":
			Time.timeScale = 1.0f;
			MainUI.SaveGame();
			Agent.LoadScene(0);
			break;
			
			case "ReplayBtn":
			Time.timeScale = 1.0f;
			// Replay reloads scene 2 without saving; Main and Upgrades save first and load scene
			// 0.
			Agent.LoadScene(2);
			break;
			
			case "NextLevelBtn":
			Time.timeScale = 1.0f;
			MainUI.NextLevel();
			break;
			
			case "UpgradesBtn":
			Time.timeScale = 1.0f;
            MainUI.do_index = 1;
            MainUI.SaveGame();
			Agent.LoadScene(0);
            break;
			
			case "ResumeBtn":
			GameUIEnable(true);
			TweenPosition.Begin(pause_ui, 0.15f, new Vector3(0, 430, 0)).animationCurve = MyTools.ANIMATIONCURVE_EASE_IN_OUT;
			break;

			case "ContinueBtn":
			GameUIEnable(true);
			TweenPosition.Begin(tips_ui, 0.15f, new Vector3(0, 430, 0));
			break;
			
			case "LingquBtn":
			GameUIEnable(true);
            gift_ui.SetActive(false);
			Agent.Instance().Jifei("30");
			break;
			
			case "CancelBtn":
			GameUIEnable(true);
            gift_ui.SetActive(false);
			break;
        }
	}

	/// <summary>
	/// arg is not used.
	/// </summary>
	public void PopGiftDialog(string arg)
	{
		GameUIEnable(false);
		gift_ui.SetActive(true);
	}

	/// <summary>
	/// Calls the Java method ShowHeibaoAD on the current Android activity through
	/// UnityPlayer.currentActivity; the using blocks dispose the JNI references.
	/// </summary>
	public void CallAndroidShowheibaoAD()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("ShowHeibaoAD");
			}
		}
	}

	public void ShowGameOver(bool success)
	{
		GameUIEnable(false);

		if(pause_ui.activeSelf) pause_ui.SetActive(false);
		switch(MainUI.selected_mode)
		{
		case 0:
			game_over.SetActive(true);
			Agent.Instance().CallAndroidPopGiftDialog();
			CallAndroidShowheibaoAD();
			break;
		case 1:
			if(success)
				adventrue_complete.SetActive(true);
			else
				adventrue_failed.SetActive(true);
			Agent.Instance().CallAndroidPopGiftDialog();
			CallAndroidShowheibaoAD();
			break;
		case 2:
			if(success)
				you_win.SetActive(true);
			else
				you_lost.SetActive(true);
			Agent.Instance().CallAndroidPopGiftDialog();
			CallAndroidShowheibaoAD();
			break;
		}

		pause_btn.GetComponent<BoxCollider>().enabled = false;

		// Disabling the Player component stops its Update, so movement, health drain and its
		// timers halt.
		player.enabled = false;

		TweenPosition.Begin(game_over_ui, 0.15f, new Vector3(0f, 0f, 0f));
		Agent.Instance().PlaySound( success ? 33 : 31 );

		Agent.Instance().ShowPassLevelAD();
	}

	/// <summary>
	/// Only schedules the game over; Update shows it after delay_time seconds, and a later call
	/// replaces a pending one.
	/// </summary>
	public void ShowGameOver(bool success, float delay_time)
	{
		is_success = success;
		this.delay_time = delay_time;
	}

	public void AddMeat(int num)
	{
		MainUI.total_meat_num += num;
		meat_num += num;

		meat_txt.text = meat_num.ToString();
	}

	public void AddMeat(string num)
	{
		// int.Parse throws on non-numeric text before either counter changes.
		int temp = int.Parse(num);
		MainUI.total_meat_num += temp;
		meat_num += temp;

		meat_txt.text = meat_num.ToString();
	}

	private void GameUIEnable(bool flag)
	{
		// false freezes time, shows the black backdrop, blocks the three buttons and hides the
		// joystick; true reverses all of it.
		Time.timeScale = flag ? 1.0f : 0;
		black_bg.SetActive		(!flag);
		attack_btn.GetComponent<Collider>().enabled		= flag;
		camera_btn.GetComponent<Collider>().enabled		= flag;
		pause_btn.GetComponent<Collider>().enabled		= flag;
		
		easy_joystick_l.SetActive(flag);
	}

	public static void Debug(string str)
	{
		// Does nothing until an instance has woken.
		if(Instance != null)
		{
			Instance.debug_txt.text = str;
		}
	}
}
