/*
 * Loops an Animator between a move phase and a fire phase, each lasting its configured time
 * counted in Update. Every switch resets curTime and flips the IsFire bool. Calling OnStartMove or
 * OnStartFire restarts the cycle from that phase.
 */
using UnityEngine;

public class BowUIAnim : MonoBehaviour
{
    public bool isMove;
    public float timeMove;

    public bool isFire;
    public float timeFire;

    public float curTime;

    public Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        // With both flags false nothing advances; one of the OnStart methods must be called to
        // begin the loop.
        if (isMove)
        {
            curTime += Time.deltaTime;

            if (curTime > timeMove)
            {
                isMove = false;
                OnStartFire();
            }
        }
        else if (isFire)
        {
            curTime += Time.deltaTime;

            if (curTime > timeFire)
            {
                isFire = false;
                OnStartMove();
            }
        }
    }

    public void OnStartMove()
    {
        curTime = 0;
        isMove = true;
        isFire = false;
        anim.SetBool("IsFire", false);
    }

    public void OnStartFire()
    {
        curTime = 0;
        isFire = true;
        isMove = false;
        anim.SetBool("IsFire", true);
    }
}
