/*
 * Each frame, an active enemy counts down its attack cooldown and idles if the player is dead or
 * beyond the player's vision_range. Otherwise it turns to face the player on the flat, runs until
 * within attack_range, then hits the player for power once per attack_cd. The three sidestep
 * methods set a direction that shifts it along its own right. ReceiveHurt takes hp away; at zero
 * or below it reports the kill to Enemies by name, calls its born point, adds its meat to the UI
 * and destroys itself.
 */
using UnityEngine;

/// <summary>
/// An enemy made by Enemies: it chases the player in sight, bites in reach, sidesteps while its
/// probes say so, and at death hands on its kill, its born point's slot and its meat.
/// </summary>
public class Enemy : MonoBehaviour
{
    public int full_hp = 60;
    public int power = 5;
    public float attack_range = 4f;
    public float attack_cd = 1.5f;
    public float speed = 6f;
    public int meat = 10;

    [HideInInspector] public int index;
    [HideInInspector] public BornPoint born_point;
    [HideInInspector] public bool is_active;
    [HideInInspector] public int cur_hp;

    Player player;
    Animation anim;
    float attack_timer;
    int sidestep;       // -1 left, 1 right, 0 none

    void Start()
    {
        player = GameObject.Find("Player").GetComponent<Player>();
        anim = GetComponent<Animation>();
        cur_hp = full_hp;
        is_active = true;
    }

    void Update()
    {
        // A zero frame time, as while paused, freezes everything here, cooldown included.
        if (!is_active || Time.deltaTime == 0)
        {
            return;
        }

        if (attack_timer > 0)
        {
            attack_timer -= Time.deltaTime;
        }

        float dist = DistanceToPlayer();
        if (player.is_death || dist > player.vision_range)
        {
            anim.CrossFade(Player.ANIME_IDLE);
            return;
        }

        // Faces the player on the flat and runs until it is in reach.
        transform.LookAt(new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z));
        if (dist > attack_range)
        {
            transform.position += transform.forward * (speed * Time.deltaTime);
            anim.CrossFade(Player.ANIME_RUN);
        }
        else if (attack_timer <= 0)
        {
            // The timer is reset before the hit, so with attack_cd 1.5 the player takes power at
            // most once every 1.5 seconds in reach.
            attack_timer = attack_cd;
            anim.Play(Player.ANIME_ATTACK);
            player.AddHp(-power);
            player.SetAnimState(Player.ANIME_HURT);
        }
        else if (!anim.IsPlaying(Player.ANIME_ATTACK))
        {
            anim.CrossFade(Player.ANIME_IDLE);
        }

        // Applied after the chase or attack, so the enemy can slide sideways while biting.
        if (sidestep != 0)
        {
            transform.position += transform.right * (sidestep * speed * Time.deltaTime);
        }
    }

    public float DistanceToPlayer()
    {
        return Vector3.Distance(transform.position, player.transform.position);
    }

    public void ReceiveHurt(int hurt)
    {
        // Without this guard, a hit landing before Destroy takes effect would report the kill and
        // pay the meat twice.
        if (!is_active)
        {
            return;
        }

        cur_hp -= hurt;
        if (cur_hp > 0)
        {
            return;
        }

        is_active = false;
        Enemies.Instance.KillOneEnemy(name);
        if (born_point != null)
        {
            born_point.BornOneEnemy();
        }
        UI.Instance.AddMeat(meat);
        Destroy(gameObject);
    }

    public void SidestepLeft()
    {
        sidestep = -1;
    }

    public void SidestepRight()
    {
        sidestep = 1;
    }

    public void StopSidestep()
    {
        sidestep = 0;
    }
}
