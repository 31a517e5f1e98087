/*
 * Makes an animal wander on its own: in Start and then every 10 to 19 seconds it rolls a state,
 * idle with 20% odds and free otherwise. Free picks walking or running at even odds, each with a
 * fixed forward speed, yaw rate and animation. Update applies the chosen rotation and movement
 * scaled by Time.deltaTime, counts down to the next state change, and destroys the animal if it
 * falls below y = -10.
 */
using UnityEngine;

public class Animal : MonoBehaviour
{
    public const string ANIME_IDLE = "Idle";
    public const string ANIME_WALK = "Walk";
    public const string ANIME_RUN = "Run";

    protected const int STATE_IDLE = 0;
    protected const int STATE_FREE = 1;

    private Animation anim;
    private int cur_state;

    private Vector2 moveValue;
    private Vector2 turnValue;

    private float moveSpeed = 8f;
    private float turnSpeed = 55f;

    private float chang_time;

    void Awake()
    {
    }
    
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animation>();

        if (Random.value < 0.2f)
        {
            SetState(STATE_IDLE);
        }
        else
        {
            SetState(STATE_FREE);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (turnValue.x != 0)
        {
            // Yaw of turnSpeed × turnValue.x degrees per second; with turnValue.x 0.5 that is
            // 27.5°/s, and with a constant forward speed the animal walks in circles.
            transform.localRotation *= Quaternion.Euler(0, turnSpeed * turnValue.x * Time.deltaTime, 0);
        }

        if (turnValue.y != 0)
        {
            transform.localRotation *= Quaternion.Euler(turnSpeed * turnValue.y * Time.deltaTime, 0, 0);
        }

        if (moveValue.y != 0)
        {
            // Moves along the current facing at moveSpeed × moveValue.y units per second, e.g. 8 ×
            // 0.5 = 4 units/s.
            transform.localPosition += (transform.localRotation * Vector3.forward) * (moveSpeed * moveValue.y * Time.deltaTime);
        }

        if (moveValue.x != 0)
        {
            transform.localPosition += (transform.localRotation * Vector3.right) * (moveSpeed * moveValue.y * Time.deltaTime);
        }

        if (chang_time > 0)
        {
            chang_time -= Time.deltaTime;

            if (chang_time < 0)
            {
                chang_time = -1;

                if (Random.value < 0.2f)
                {
                    SetState(STATE_IDLE);
                }
                else
                {
                    SetState(STATE_FREE);
                }
            }
        }

        if (transform.position.y < -10)
        {
            Destroy(gameObject);
        }
    }

    public void SetState(int state)
    {
        // The int overload of Random.Range excludes the maximum, so the next change comes after a
        // whole 10 to 19 seconds.
        chang_time = Random.Range(10, 20);

        switch (state)
        {
            case STATE_IDLE:
                moveValue = Vector2.zero;   //stop
                turnValue = Vector2.zero;
                anim.Stop();
                anim.Play(ANIME_IDLE);
                break;
            case STATE_FREE:
                if (Random.value < 0.5f)
                {
                    moveValue.y = Random.Range(0.3f, 0.6f);
                    turnValue.x = Random.Range(0.1f, 0.25f);
                    anim.CrossFade(ANIME_WALK);
                }
                else
                {
                    moveValue.y = Random.Range(0.5f, 1f);
                    turnValue.x = Random.Range(0.5f, 1f);
                    anim.CrossFade(ANIME_RUN);
                }
                break;
        }

        cur_state = state;
    }
}
