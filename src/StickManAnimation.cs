/*
 * Poses the stick figure's torso and legs in code rather than with keyframes. While the state is
 * Idle and the figure is neither dead nor frozen, Update bobs the torso within a 0.2-unit band
 * below its rest height, sweeps an angle that is handed to the bow through OnStickManIdle, and
 * re-solves both legs every frame. OnStart, through OnIdle, sets the state, angle, position and
 * direction the bob starts from. OnShooting snaps the torso back to rest and solves the legs once.
 * Start caches the StickMan and the torso rest position, so Update depends on it having run.
 */
using UnityEngine;

//Thiết lập animation nhân vật
public class StickManAnimation : MonoBehaviour
{
    public StateStickMan stateStickMan;//Getting state of stickman
    private StickMan stickMan;
    
    //2D 
    public Transform torso;
    public Transform L_LegLower;
    public Transform L_LegUpper;
    public Transform R_LegLower;
    public Transform R_LegUpper;

    /// <summary>
    /// Radius of both circles in the leg solve; Start fixes it at 1.27.
    /// </summary>
    private float r0;
    
    //3D
    private Vector3 startPosTorso;
    private float curAngle;
    private float curPos;
    [SerializeField]
    private float speed;
    [SerializeField]
    private float speedAngle;
    /// <summary>
    /// OnIdle sets it to -1, and Update negates it each time curPos reaches an end of the band.
    /// </summary>
    private float dir;//Direction

    private void Start()
    {
        stickMan = GetComponent<StickMan>();
        startPosTorso = torso.localPosition;
        r0 = 1.27f;
    }

    #region 3D Animation
    public void OnStart()
    {
        OnIdle();
    }

    private void Update()
    {
        // A dead or frozen figure keeps the last pose it was given.
        if(stickMan.isDie || stickMan.isFreeze)
        {
            return;
        }
        if (stateStickMan == StateStickMan.Shooting)
        {
            return;
        }
        if (stateStickMan == StateStickMan.Idle)
        {
            // curAngle moves against curPos, so with positive speed and speedAngle the angle grows
            // while the torso sinks and shrinks while it rises.
            curPos += Time.smoothDeltaTime * speed * dir;
            curAngle += Time.smoothDeltaTime * speedAngle * -dir;

            // Clamp and reverse at each limit. Example: rest y is 0 and curPos reaches -0.21, so
            // curPos becomes -0.2 and dir becomes +1, and the next frames climb back toward 0.
            if (curPos < startPosTorso.y - 0.2f)
            {
                dir = -dir;
                curPos = startPosTorso.y - 0.2f;
            }
            else if (curPos > startPosTorso.y)
            {
                dir = -dir;
                curPos = startPosTorso.y;
            }

            torso.localPosition = new Vector3(startPosTorso.x, curPos, 0);
            stickMan.bow.OnStickManIdle(curAngle);
            CaculateLLeg();
            CaculateRLeg();
        }
    }

    public void OnIdle()
    {
        stateStickMan = StateStickMan.Idle;
        curAngle = 0.9599311f;//55 angle
        curPos = torso.localPosition.y;
        dir = -1f;
    }
    #endregion
    public void OnShooting()
    {
        // Restores the rest height so the legs are solved against the unbobbed torso.
        torso.localPosition = startPosTorso;
        CaculateLLeg();
        CaculateRLeg();
    }
    /// <summary>
    /// Finds the knee where two circles of radius r0 meet, one centred on the upper joint and one
    /// on the lower joint, then aims each segment at it. The Atan2 angle gets +90° for the upper
    /// part and -90° for the lower part. For example, a knee directly right of the upper joint
    /// (Atan2 of 0) gives the upper part a 90° rotation.
    /// </summary>
    public void CaculateLLeg()
    {
        float centerAX = L_LegUpper.position.x;
        float centerAY = L_LegUpper.position.y;
        float centerBX = L_LegLower.position.x;
        float centerBY = L_LegLower.position.y;
        Vector2 IntersectingPoint = new Vector2();
        float upperAngle;
        float lowerAngle;
        if (stickMan.dirFire == DirectionFire.Right)
        {
            // The two branches differ only in the final flag, which is false when firing right and
            // true otherwise.
            IntersectingPoint = GamePlayProcess.FindCircleIntersection(centerAX, centerAY, r0, centerBX, centerBY, r0, false);
            upperAngle = (
                      (Mathf.Atan2(IntersectingPoint.y - centerAY, IntersectingPoint.x - centerAX) + 90 * Mathf.Deg2Rad));
            lowerAngle = (
                      (Mathf.Atan2(IntersectingPoint.y - centerBY, IntersectingPoint.x - centerBX) - 90 * Mathf.Deg2Rad));
        }
        else
        {
            IntersectingPoint = GamePlayProcess.FindCircleIntersection(centerAX, centerAY, r0, centerBX, centerBY, r0, true);
            upperAngle = (
                      (Mathf.Atan2(IntersectingPoint.y - centerAY, IntersectingPoint.x - centerAX) + 90 * Mathf.Deg2Rad));
            lowerAngle = (
                      (Mathf.Atan2(IntersectingPoint.y - centerBY, IntersectingPoint.x - centerBX) - 90 * Mathf.Deg2Rad));
        }
        // These are world rotations about z, so the parent's current rotation does not affect the
        // result.
        L_LegUpper.transform.rotation = Quaternion.AngleAxis(upperAngle * Mathf.Rad2Deg, Vector3.forward);
        L_LegLower.transform.rotation = Quaternion.AngleAxis(lowerAngle * Mathf.Rad2Deg, Vector3.forward);
    }

    /// <summary>
    /// Same solve as CaculateLLeg, applied to the right leg's joints.
    /// </summary>
    public void CaculateRLeg()
    {
        float centerCX = R_LegUpper.position.x;
        float centerCY = R_LegUpper.position.y;
        float centerDX = R_LegLower.position.x;
        float centerDY = R_LegLower.position.y;
        Vector2 IntersectingPoint = new Vector2();
        float upperAngle;
        float lowerAngle;
        if (stickMan.dirFire == DirectionFire.Right)
        {
            IntersectingPoint = GamePlayProcess.FindCircleIntersection(centerCX, centerCY, r0, centerDX, centerDY, r0, false);
            upperAngle = (
                      (Mathf.Atan2(IntersectingPoint.y - centerCY, IntersectingPoint.x - centerCX) + 90 * Mathf.Deg2Rad));
            lowerAngle = (
                      (Mathf.Atan2(IntersectingPoint.y - centerDY, IntersectingPoint.x - centerDX) - 90 * Mathf.Deg2Rad));
        }
        else
        {
            IntersectingPoint = GamePlayProcess.FindCircleIntersection(centerCX, centerCY, r0, centerDX, centerDY, r0, true);
            upperAngle = (
                      (Mathf.Atan2(IntersectingPoint.y - centerCY, IntersectingPoint.x - centerCX) + 90 * Mathf.Deg2Rad));
            lowerAngle = (
                      (Mathf.Atan2(IntersectingPoint.y - centerDY, IntersectingPoint.x - centerDX) - 90 * Mathf.Deg2Rad));
        }
        R_LegUpper.transform.rotation = Quaternion.AngleAxis(upperAngle * Mathf.Rad2Deg, Vector3.forward);
        R_LegLower.transform.rotation = Quaternion.AngleAxis(lowerAngle * Mathf.Rad2Deg, Vector3.forward);
    }
}
