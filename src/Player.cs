/*
 * Controls the player character every frame. Health drains over time, joystick input becomes turn
 * and move values, and the transform is rotated and moved to match, with walk, run or idle
 * animations and their sounds chosen from how far the stick is pushed. When health reaches zero
 * the player enters the death state and touch input is hidden; three seconds later the UI is asked
 * to show a failed game over. Attack damages every nearby active enemy and, when its cooldown
 * allows, tweens the player to face the weakest of them. Start finds the camera, enemy root, touch
 * input and UI by name.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Seconds between death and the game-over call, counted down through delay_time.
	/// </summary>
	const float	DELAY_TIME = 3f;
	/// <summary>
	/// Seconds after an auto-turning attack before Attack may rotate the player again.
	/// </summary>
	const float	TURN_CD = 3f;

	/// <summary>
	/// Degrees per second at full stick deflection; with 50 and a stick value of 0.5 the player
	/// turns 25° per second.
	/// </summary>
	public  int		turnSpeed = 50;
	public	int		moveSpeed = 12;
	public 	float 	attackDistance = 9.0f;
	public 	float 	attackAngle = 0.5f;
	
	public const string ANIME_WALK = "Walk";
	public const string ANIME_RUN = "Run";
	public const string ANIME_ATTACK = "Attack";
	public const string ANIME_HURT = "Hurt";
	public const string ANIME_DEATH = "Death";
	public const string ANIME_CIRCLE = "Circle";
	public const string ANIME_IDLE = "Idle";

	Animation				anim;
	[HideInInspector] public Transform		main_cam;
	Transform				enemies;
	GameObject				easy_touch;
	UI						ui;
	float					camera_view_state = 1f;
	
	Vector2					moveValue;
	Vector2					turnValue;

	string					cur_state;
	int						meat_point;
	/// <summary>
	/// -1 means no countdown is pending; a positive value counts down to the game-over call.
	/// </summary>
	float					delay_time;
	/// <summary>
	/// Starts at -1 so the first attack may turn; IsTurnReady needs a value below zero.
	/// </summary>
	[HideInInspector] public float turn_cd = -1f;
	float					trun_camera_view_timer = -1f;

	//各项属性
	[HideInInspector] public 	float 	vision_range;
	[HideInInspector] public 	int 	attack_power;
	[HideInInspector] public 	float 	cur_health_point;
	/// <summary>
	/// x is the base playback speed and y the extra speed per unit of stick push.
	/// </summary>
	public Vector2 					walkAnimationSpeed;
	public Vector2 					runAnimationSpeed;
	float							full_hp;

	[HideInInspector]
	public	bool	is_death;

	/// <summary>
	/// Cooldown in seconds between joystick-triggered 180° turns.
	/// </summary>
	const float TURN_BACK_CD = 1f;
	float		turn_back_cd;

	void Start ()
	{
		InitData ();
		delay_time = -1f;
		anim = GetComponent<Animation>();

		main_cam 		= Camera.main.transform;
		enemies 		= GameObject.Find("Enemies").transform;
		easy_touch		= GameObject.Find("EasyTouch");
		ui				= GameObject.Find("UI Root").GetComponent<UI>();
		vision_range	= main_cam.GetComponent<Camera>().farClipPlane;

		if(MainUI.selected_mode != 2)
			transform.rotation = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
		SetAnimState(ANIME_IDLE);
	}

	void Update ()
	{
		if(!is_death)
		{
			// Health drains one point per second of play, so a 140 HP player with no other changes
			// dies after about 140 seconds.
			AddHp(-Time.deltaTime);

			Input_AnimationLogic();
			
			if(turnValue.x != 0)
				transform.localRotation *= Quaternion.Euler(0, turnSpeed * turnValue.x * Time.deltaTime, 0);
			if(turnValue.y != 0)
				transform.localRotation *= Quaternion.Euler(turnSpeed * turnValue.y * Time.deltaTime, 0, 0);
			
			// Movement follows the current facing, so pushing forward walks wherever the player
			// points.
			if(moveValue.y != 0)
				transform.localPosition += transform.localRotation * Vector3.forward * (moveSpeed * moveValue.y * Time.deltaTime);
			if(moveValue.x != 0)
				transform.localPosition += transform.localRotation * Vector3.right * (moveSpeed * moveValue.y * Time.deltaTime);
			
			// Falling below y = -10 adds a drain of 120 HP per second, emptying a full 140 HP bar
			// in just over a second.
			if(transform.position.y < -10)
			{
				AddHp(-120 * Time.deltaTime);
			}
		}

		// Once the countdown passes zero it is parked at -1, so the UI is told only once.
		if(delay_time > 0)
		{
			delay_time -= Time.deltaTime;
			if(delay_time < 0)
			{
				delay_time = -1f;
				ui.ShowGameOver(false);
			}
		}

		if(turn_cd > 0)
		{
			turn_cd -= Time.deltaTime;
			if(turn_cd < 0)
			{
				turn_cd = -1f;
			}
		}

		if(turn_back_cd > 0)
		{
			turn_back_cd -= Time.deltaTime;
			if(turn_back_cd < 0)
			{
				turn_back_cd = -1f;
			}
		}
	}
	
	public void Input_AnimationLogic()
	{
		// An attack locks the player in place until its clip ends.
		if(anim.IsPlaying(ANIME_ATTACK))
		{
			turnValue = Vector2.zero;
			moveValue = Vector2.zero;
		}
		else
		{
			if(IsTurnBackReady())
			{
				// A hard backward push (below -0.7) turns the player 180° instead of walking back,
				// to the right when the stick leans right or is centred, then starts the 1 s
				// turn-back cooldown.
				if (Joystick.joystickValue_L.y < -0.7f)
				{
					ResetTurnBackCD();
					TurnBack(Joystick.joystickValue_L.x >= 0 ? true : false, 180);

					turnValue = Vector2.zero;
					moveValue = Vector2.zero;
					return;
				}
			}
			else
			{
				// While that cooldown runs, any backward push only stops forward motion, so
				// holding the stick down after a turn does not walk the player back.
				if (Joystick.joystickValue_L.y < -0f)
				{
					moveValue.y = 0;
					return;
				}
			}
		
			turnValue.x = Joystick.joystickValue_L.x;
			moveValue.y = Joystick.joystickValue_L.y	;
			
			// The forward stick value picks the clip: 0 is idle, up to 0.5 is walk, up to 1 is
			// run.
			if (moveValue.y == 0)
			{
				SetAnimState(ANIME_IDLE);
			}
			else if(Mathf.Abs(moveValue.y) <= 0.5f)
			{
				// Example: walkAnimationSpeed (0.5, 1) with stick 0.4 gives a playback speed of
				// 0.9.
				anim[ANIME_WALK].speed = walkAnimationSpeed.x + Mathf.Abs(moveValue.y) * walkAnimationSpeed.y;
				SetAnimState(ANIME_WALK);
			}
			else if(Mathf.Abs(moveValue.y) <= 1f)
			{
				anim[ANIME_RUN].speed = runAnimationSpeed.x + Mathf.Abs(moveValue.y * runAnimationSpeed.y);
				SetAnimState(ANIME_RUN);
			}
		}
	}

	/// <summary>
	/// Walk, run and circle cross-fade only when the state changes, so calling this every frame
	/// does not restart them; attack and hurt restart on every call. After is_death is set, every
	/// call returns at once.
	/// </summary>
	public void SetAnimState(string str_state)
	{
		if(str_state == null || is_death) return;
		switch(str_state)
		{
		case ANIME_WALK:
			if(cur_state != str_state)
			{
				anim.CrossFade(ANIME_WALK);
				cur_state = str_state;
				Agent.Instance().PlaySound(27);
			}
			break;
		case ANIME_RUN:
			if(cur_state != str_state)
			{
				anim.CrossFade(ANIME_RUN);
				cur_state = str_state;
				Agent.Instance().PlaySound(28);
			}
			break;
		case ANIME_ATTACK :
			anim.Play(ANIME_ATTACK);
			cur_state = str_state;
			Agent.Instance().PlaySound(24);
			break;
		case ANIME_HURT :
			anim.Play(ANIME_HURT);
			cur_state = str_state;
			break;
		case ANIME_DEATH :
			if(!is_death)
			{
				is_death = true;
				anim.CrossFade(ANIME_DEATH);
				cur_state = str_state;
				Agent.Instance().StopSound(27);
				Agent.Instance().StopSound(28);
				Agent.Instance().PlaySound(26);
			}
			break;
		case ANIME_CIRCLE :
			if(cur_state != str_state)
			{
				anim.CrossFade(ANIME_CIRCLE);
				cur_state = str_state;
			}
			break;
		case ANIME_IDLE :
			// Idle is entered only when leaving walk or run, or when no clip is playing, so it
			// never cuts off an attack, hurt or death clip.
			if(cur_state == ANIME_WALK || cur_state == ANIME_RUN)
			{
				anim.Play(ANIME_IDLE);
				cur_state = str_state;
				Agent.Instance().StopSound(27);
				Agent.Instance().StopSound(28);
			}
			else if(!anim.isPlaying && !is_death) 
			{
				anim.Play(ANIME_IDLE);
				cur_state = str_state;
				Agent.Instance().StopSound(27);
				Agent.Instance().StopSound(28);
			}
            
			break;
		}
	}

	public void TurnCameraView()
	{
		// trun_camera_view_timer works as a toggle: -1 means the low view (height 2) and 1 the
		// high view (height 11).
		if(trun_camera_view_timer == -1f)
		{
			trun_camera_view_timer = 1f;
			main_cam.GetComponent<SmoothFollow>().height = 11.0f;
		}
		else 
		{
			trun_camera_view_timer = -1f;
			main_cam.GetComponent<SmoothFollow>().height = 2.0f;
		}
	}

	/// <summary>
	/// Every active enemy within attackDistance takes attack_power damage, not only the chosen
	/// target. If the turn cooldown has expired, the player also faces the in-range enemy with the
	/// lowest cur_hp and the 3 s cooldown restarts. The attack clip plays even when no enemy is in
	/// range.
	/// </summary>
	public void Attack()
	{
		if(anim.IsPlaying(ANIME_ATTACK) || is_death)	return;

		Enemy select_enemy = null;
		foreach( Transform trans in enemies )
		{
			Enemy enemy = trans.GetComponent<Enemy>();
			
			if(enemy != null && enemy.is_active && enemy.DistanceToPlayer() < attackDistance)
			{
				if(IsTurnReady())
				{
					if(select_enemy == null || enemy.cur_hp < select_enemy.cur_hp)
					{
						select_enemy = enemy;
					}
				}
				
				if(enemy.gameObject.activeSelf && enemy != null)
					enemy.ReceiveHurt(attack_power);
			}
		}
		
		SetAnimState( ANIME_ATTACK );
		if(IsTurnReady())
		{		
			TurnToEnemy(select_enemy == null ? null : select_enemy.transform);
			ResetTurnCD();
		}
	}

	//各项参数初始化
	public void InitData()
	{
		// Example: hp_level 3 gives 140 HP, and power_level 2 gives 25 attack power.
		full_hp = 110 + MainUI.hp_level * 10;
		cur_health_point = full_hp;
		
		attack_power = 15 + MainUI.power_level * 5;
		
		GameObject.Find("EasyTouch/EasyJoystick_L").GetComponent<EasyJoystick>().StabSpeedY = 12 + MainUI.speed_level * 0.5f;	
		// Clearing the shared joystick value keeps input left over from a previous run from moving
		// the player.
		Joystick.joystickValue_L = Vector2.zero;
		turnValue		 = Vector2.zero;
		moveValue		 = Vector2.zero;
	}

	public void AddHp(float num)
	{
		if(is_death)			return;

		cur_health_point += num;
		// The bar shows health as a fraction of full_hp, from 0 to 1.
		ui.hp_bar.value = cur_health_point/full_hp;
	
		if(cur_health_point <= 0)
		{
			// Death starts the 3 s countdown that Update turns into ShowGameOver(false), and hides
			// touch input.
			delay_time = DELAY_TIME;
			easy_touch.SetActive(false);
			SetAnimState(ANIME_DEATH);
		}
	}

	public void ResetTurnCD()
	{
		turn_cd = TURN_CD;
	}

	public bool IsTurnReady()
	{
		return turn_cd < 0 ? true : false;
	}

	public void TurnToEnemy(Transform enemy)
	{
		if(enemy == null)
		{
			return;
		}

		// Treats AtMyForward's result as the cosine of the angle to the target, so Acos gives an
		// unsigned angle; AtMyRight decides whether it is added to or subtracted from the yaw.
		float angle = Mathf.Acos( MyTools.AtMyForward( transform, enemy ) ) * Mathf.Rad2Deg;
		if(MyTools.AtMyRight(transform, enemy))
		{
			// The tween lasts angle/360 seconds, so a 90° turn takes 0.25 s.
			TweenRotation.Begin(gameObject, angle/360f, Quaternion.Euler(0, (transform.eulerAngles.y + angle)%360, 0));
		}
		else
		{
			TweenRotation.Begin(gameObject, angle/360f, Quaternion.Euler(0, (transform.eulerAngles.y - angle)%360, 0));
		}
	}

	/// <summary>
	/// Uses the same tween as TurnToEnemy with a fixed angle; a 180° turn-back lasts 0.5 s.
	/// </summary>
	private void TurnBack(bool turn_right, float angle)
	{
		angle = Mathf.Abs(angle);

		if(turn_right)
		{
			TweenRotation.Begin(gameObject, angle/360f, Quaternion.Euler(0, (transform.eulerAngles.y + angle)%360, 0));
		}
		else
		{
			TweenRotation.Begin(gameObject, angle/360f, Quaternion.Euler(0, (transform.eulerAngles.y - angle)%360, 0));
		}
	}

	public void ResetTurnBackCD()
	{
		turn_back_cd = TURN_BACK_CD;
	}

	public bool IsTurnBackReady()
	{
		// turn_back_cd starts at 0, so the first turn-back is available at once.
		return turn_back_cd <= 0 ? true : false;
	}

	public void Resile()
	{
		// Moves the player 0.5 units toward world -z, whatever way it faces.
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.5f);
	}
}
