/*
 * Poses and fires a stick figure's 2D bow from a drag or aim vector. SetBeginFire, reached through
 * BeginBowDraw from OnStart, spawns the nocked arrow and any extra arrows. ContinueBowDraw (for
 * input) or EnemyContinueBowDraw (for AI) then runs on each update to rotate the bow shaft, head
 * and arms and to pull the arrow back. FireArrow converts the same angle and a capped force into
 * horizontal and vertical speeds, then starts a short coroutine that clears the arrow fields and,
 * for the player, re-arms the bow. Several members share the field diffToLineBow: the draw methods
 * write it, and RenderBowString and CaculateArmToLineBow read it to place the string and the
 * drawing hand. CaculateAngleAndForceToTarget fills angleAutoFire and forceAutoFire for AI shots,
 * using the same stepped-gravity model that CaculateHintFire uses for its trajectory dots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BowScript : MonoBehaviour {
    [Tooltip("Allow the bow to rotate this much in radians (+/-) from the bow start angle. 90 degrees would be about 1.6.")]
		public float MaxRotationAngleRadians = .6f;
    public GameObject bowUI;
    public GameObject arrowUI;
    public string idAnim;
    /// <summary>
    /// Counts draw updates whose drag is past the 0.2 dead zone. The draw sound plays only while it
    /// is 0, so once per draw, and FireArrow resets it to 0 on every call.
    /// </summary>
    public int countKeoCung = 0;
    /// <summary>
    /// SetBeginFire sets this to zero while isInitial is true, and otherwise to the mouse position
    /// converted to world space.
    /// </summary>
    public Vector3 startPos;
    /// <summary>
    /// Stays as it is until ReleaseBow enables its simulation and pushes it.
    /// </summary>
    [SerializeField] private Rigidbody2D rigid;
    /// <summary>
    /// Offset of the bent string's pull point from MinDrawAnchor, and at most the full
    /// MinDrawAnchor-to-MaxDrawAnchor vector. A zero value means the string is at rest:
    /// RenderBowString then draws a straight string, and CaculateArmToLineBow aims the hand at the
    /// midpoint between the two anchors.
    /// </summary>
    private Vector3 diffToLineBow = Vector3.zero;
    /// <summary>
    /// Set by both OnStart overloads, after each player re-arm, and by FireArrow when the drag is
    /// too short. While it is true, SetBeginFire uses a zero startPos instead of reading the mouse.
    /// </summary>
    public bool isInitial = false;
    /// <summary>
    /// Set only by ReleaseBow.
    /// </summary>
    public bool isRelease = false;
    /// <summary>
    /// BeginBowDraw passes this to SetBeginFire, which calls AddItemToArrow only when it is true.
    /// </summary>
    public bool isAddItem = false;
    public StickMan stickMan;
    /// <summary>
    /// The parameterless OnStart raises this by 30% of itself per upgrade level of the current bow.
    /// For example, base 10 at level 2 gives 10 + 0.3 * 2 * 10 = 16. Every arrow receives this
    /// value through Arrow.OnStart.
    /// </summary>
    public float damage;
    /// <summary>
    /// When the super hint is enabled, CaculateHintFire uses this as both the sample step and the
    /// span. For example, range 5 samples i = 1, 6, 11, 16, 21 (i &lt; 25), which gives five dots.
    /// </summary>
    public int range;
    /// <summary>
    /// Distance from centre to the bow shaft, captured along x only by OnStart. Every posing method
    /// places the shaft on a circle of this radius around centre at the aim angle. Until OnStart
    /// runs it is 0, and the shaft sits on centre.
    /// </summary>
    private float radiusBowRotate = 0;
    [SerializeField] private float ratioForAngleRotateBow;
    /// <summary>
    /// Aim limit in degrees. Each angle pipeline clamps the radian angle to plus or minus maxAngle
    /// / Rad2Deg; for example, 60 gives about plus or minus 1.047 rad.
    /// </summary>
    [SerializeField] private float maxAngle;
    [SerializeField] private Transform centre;
    /// <summary>
    /// Converts force into arrow speed. The horizontal speed is force * ratioPerForce, and the
    /// vertical speed is -tan(angle) times that.
    /// </summary>
    [SerializeField] private float ratioPerForce;
    /// <summary>
    /// Upper bound on the drag magnitude used as force, both in FireArrow and in the hint preview.
    /// </summary>
    [SerializeField] private float maxForce;
    /// <summary>
    /// Dot prefab spawned under Manager.instance.poolTF. ClearHintFire removes only children tagged
    /// "HintFire", so the dots are cleared only if the prefab carries that tag.
    /// </summary>
    public GameObject hintFire;
    [Header("Bow Structure")]
		[Tooltip("Bow shaft game object. This is the object that should be rotated and moved to change the bow position in the world.")]
		public GameObject BowShaft;
    /// <summary>
    /// Origin of the hint trajectory. The bow arm is also rotated along the line from this object
    /// to armToBowParent.
    /// </summary>
    public GameObject armFollow;
		[Tooltip("Top anchor of the bow, usually attached to the top end of the bow.")]
		public GameObject TopAnchor;
    [Tooltip("Bottom anchor of the bow, usually attached to the bottom end of the bow.")]
		public GameObject BottomAnchor;
		[Tooltip("Used to determine the minimum draw strength of the bow string.")]
		public GameObject MinDrawAnchor;
		[Tooltip("Used to determine the maximum draw strength of the bow string. Distance from this to MinDrawAnchor is compared against how far they actually drew back the bow string to calculate final arrow velocity.")]
		public GameObject MaxDrawAnchor;
		[Header("Bow Firing")]
		[Tooltip("Arrow object to clone when firing.")]
		public GameObject Arrow;
    /// <summary>
    /// Draws the bow string: three world-space points while drawn, or a two-point local segment at
    /// rest.
    /// </summary>
    public LineRenderer bowStringLineRenderer1;
    public LineRenderer bowStringLineRenderer2;
    private AudioSource audioSource;
    /// <summary>
    /// Chooses between the bent and the straight string in RenderBowString. FireArrow (past the
    /// dead zone) and ReleaseBow clear it.
    /// </summary>
    public bool drawingBow = false;
    /// <summary>
    /// The main arrow, spawned under BowShaft. Extra arrows are parented to it until firing. The
    /// firing coroutines set it to null, and OnEndGame and ReleaseBow then skip it.
    /// </summary>
    [SerializeField] private GameObject currentArrow = null;
    /// <summary>
    /// First extra arrow, used by the double and triple modes. It is null when no extra arrow is
    /// spawned, or after a firing coroutine clears it.
    /// </summary>
    [SerializeField] private GameObject currentArrow1 = null;
    /// <summary>
    /// Second extra arrow, used only by the triple modes.
    /// </summary>
    [SerializeField] private GameObject currentArrow2 = null;
    private float cooldownTimer = 0;
    [HideInInspector]
    public float angleAutoFire = 0;
    [HideInInspector]
    public float forceAutoFire = 0;
    /// <summary>
    /// Local vertical spacing of the extra arrows in the "together" modes: plus and minus this
    /// value for triple, and a centered pair for double.
    /// </summary>
    [SerializeField] private float diffYToTrippleArrow = 0;
    /// <summary>
    /// Added directly to an extra arrow's vertical speed, so it acts as a speed offset rather than
    /// an angle. Triple together uses plus and minus this value; double together subtracts 1.5
    /// times it.
    /// </summary>
    [SerializeField] private float diffAngleToTrippleArrow = 0;
    /// <summary>
    /// Multi-arrow mode flags. AddItemToArrow and FireArrow test them in the order triple together,
    /// triple discrete, double together, double discrete, and the first true flag wins.
    /// </summary>
    public bool isTrippleArrowTogether = false;
    public bool isDoubleArrowTogether = false;
    public bool isTrippleArrowDiscrete;
    public bool isDoubleArrowDiscrete;
    /// <summary>
    /// Element flags. AddItemToArrow applies only the first true one, checking fire, then ice, then
    /// bomb.
    /// </summary>
    public bool isFireArrow = false;
    public bool isIceArrow = false;
    public bool isBombArrow = false;
    /// <summary>
    /// Passed unchanged, together with timeFreeze and damageFreeze, to every arrow's OnStart.
    /// </summary>
    public float timeDie = 0;
    public float timeFreeze = 0;
    public float damageFreeze = 0;
    [HideInInspector]
    public Coroutine fireArrowDicrete;
    /// <summary>
    /// Wraps angle1 - angle2 into the range -pi to pi by taking atan2 of its sine and cosine. For
    /// example, 3.0 and -3.0 give x = 6.0, which maps to 6.0 - 2pi, about -0.283.
    /// </summary>
    private float DifferenceBetweenAngles(float angle1, float angle2) {
        float x = angle1 - angle2;
        return Mathf.Atan2(Mathf.Sin(x), Mathf.Cos(x));
    }

    /// <summary>
    /// The string runs through the pull point only while drawing with a non-zero diffToLineBow.
    /// Otherwise it is a vertical local segment from the renderer's origin, as long as the distance
    /// between the anchors.
    /// </summary>
    public void RenderBowString () {
			Vector3 topAnchorPosition = TopAnchor.transform.position;
			Vector3 bottomAnchorPosition = BottomAnchor.transform.position;
			if (drawingBow) {
                
                // The non-zero check also keeps the division by diffToLineBow.magnitude below from
                // dividing by zero.
                if(diffToLineBow.magnitude != 0) {
                    bowStringLineRenderer1.useWorldSpace = true;
                    bowStringLineRenderer1.positionCount = 3;
                    bowStringLineRenderer1.SetPosition(0, topAnchorPosition);
                    // Equals MinDrawAnchor + diffToLineBow + 1.25 * arrowScaleX in the same
                    // direction. For example, |d| = 2 with scale 1 gives factor 1.625, a point
                    // 3.25 units out. CaculateArmToLineBow uses the same formula so the hand stays
                    // on the string.
                    bowStringLineRenderer1.SetPosition(1, MinDrawAnchor.transform.position + diffToLineBow * (1f + 1.25f / diffToLineBow.magnitude * Arrow.transform.localScale.x));
                    bowStringLineRenderer1.SetPosition(2, bottomAnchorPosition);
                }
                else {
                    // Reached right after SetBeginFire(true), before any drag has set an offset.
                    bowStringLineRenderer1.useWorldSpace = false;
                    bowStringLineRenderer1.positionCount = 2;
                    bowStringLineRenderer1.SetPosition(1, new Vector3(0, - Vector2.Distance(bottomAnchorPosition, topAnchorPosition)));
                    bowStringLineRenderer1.SetPosition(0, Vector2.zero);
                }
			} else {
                bowStringLineRenderer1.useWorldSpace = false;
                bowStringLineRenderer1.positionCount = 2;
                bowStringLineRenderer1.SetPosition(1, new Vector3(0, - Vector2.Distance(bottomAnchorPosition, topAnchorPosition)));
                bowStringLineRenderer1.SetPosition(0, Vector2.zero);
			}
		}

    /// <summary>
    /// Interpolates from MinDrawAnchor toward MaxDrawAnchor by |diff| / 5 and saturates at 5. For
    /// example, |diff| = 2.5 puts the arrow halfway. The callers pass diff * 5, so a raw drag of
    /// length 1 already reaches MaxDrawAnchor. Double-together mode lifts the result by 0.1 in y.
    /// </summary>
    Vector3 GetArrowPositionForDraw(Vector3 diff) {
        Vector3 position = new Vector3();
        position.z = 0;
        if(diff.magnitude >= 5) {
            if(isDoubleArrowTogether) {
                position = new Vector3(MaxDrawAnchor.transform.position.x + 0 , MaxDrawAnchor.transform.position.y + 0.1f, 0);
            }
            else {
                position = MaxDrawAnchor.transform.position;
            }
        }
        else {
            position = MinDrawAnchor.transform.position + (MaxDrawAnchor.transform.position - MinDrawAnchor.transform.position) * diff.magnitude / 5f;
            if(isDoubleArrowTogether) {
                position = new Vector3(position.x, position.y + 0.1f, 0);
            }
        }
        return position;
    }

    /// <summary>
    /// Each call spawns a fresh arrow and overwrites currentArrow. OnStart calls it once, and the
    /// firing coroutines call it again for the player after each shot.
    /// </summary>
    public void BeginBowDraw (bool isDrawlingBow) {
        currentArrow = Arrow.Spawn(BowShaft.transform);
        currentArrow.GetComponent<Arrow>().OnPreStart(stickMan.ID);
        SetBeginFire(isDrawlingBow, isAddItem);
    }

    /// <summary>
    /// Resets the string offset and sets arrow ownership from stickMan.isPlayer. The arrow is then
    /// either hidden, ready for a drag, or shown with the bow posed at a fixed 55 degree rest
    /// angle.
    /// </summary>
    public void SetBeginFire (bool isDrawlingBow, bool addItem) {
        diffToLineBow = Vector3.zero;
        if(!stickMan.isPlayer) {
            currentArrow.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
        }
        else {
            currentArrow.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
        }

        // When a drag follows, the arrow stays hidden until ContinueBowDraw or
        // EnemyContinueBowDraw activates it.
        if (isDrawlingBow) {
            currentArrow.SetActive(false);
        }
        else {
            currentArrow.SetActive(true);
            // 0.95993109 rad on the next line is 55 degrees, so the shaft is rotated and also
            // placed on its circle around centre at that same angle.
            BowShaft.transform.localRotation = Quaternion.AngleAxis(55, Vector3.forward);
            BowShaft.transform.localPosition = new Vector3(radiusBowRotate * Mathf.Cos(0.95993109f) + centre.transform.localPosition.x, radiusBowRotate * Mathf.Sin(0.95993109f) + centre.transform.localPosition.y, 0);
            stickMan.headParent.transform.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
            // Sets world rotation, not local. The sign depends on facing, so the arm mirrors
            // between the two directions.
            if(stickMan.dirFire == DirectionFire.Right) {
                stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis(- 55, Vector3.forward);
            }
            else {
                stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis(55, Vector3.forward);
            }
            currentArrow.transform.localRotation = Quaternion.AngleAxis(0, Vector3.forward);

            // Runs after the bow is posed, so the hand targets the new anchor midpoint
            // (diffToLineBow is zero here).
            CaculateArmToLineBow();
        }

        // A zero diff puts the arrow exactly on MinDrawAnchor.
        currentArrow.transform.position = GetArrowPositionForDraw(Vector3.zero);

        if(isInitial) {
            startPos = Vector3.zero;
        }
        else {
            startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        // Extra arrows are parented to currentArrow, so from here on they follow its position and
        // rotation.
        if(addItem) AddItemToArrow(isDrawlingBow);

        // Set just before RenderBowString so the string shape matches the chosen mode.
        drawingBow = isDrawlingBow;
        RenderBowString();
    }

    /// <summary>
    /// Per-update drag handler. Drags of 0.2 or less change nothing except re-rendering the string,
    /// and this forms the dead zone that FireArrow also uses.
    /// </summary>
    public void ContinueBowDraw (Vector3 diff, bool isAuto) {
        if (diff.magnitude > 0.2f) {
            if(countKeoCung == 0) {
                SoundAndAudioManager.instance.SetAudioHuman(stickMan.GetComponent<AudioSource>(), SoundAndAudioManager.instance.keoCung);
            }
            countKeoCung++;
            // Scaling by 5 makes |diff| = 1 a full draw, matching the diffToLineBow saturation
            // below.
            Vector3 position = GetArrowPositionForDraw(diff * 5f);
            float angleRotateBowRad = 0;

            // Reveals the arrows that SetBeginFire(true) hid.
            currentArrow.SetActive(true);
            if(isTrippleArrowTogether) {
                currentArrow1.SetActive(true);
                currentArrow2.SetActive(true);
            }
            else if(isDoubleArrowTogether) {
                currentArrow1.SetActive(true);
            }

            currentArrow.transform.position = position;
                    
            // turn the bow to arrow
            float angleArrowToHorizontal = Mathf.Atan2(diff.y, diff.x);
            if(stickMan.dirFire == DirectionFire.Right && !isAuto) {
                angleArrowToHorizontal = GamePlayProcess.CaculateAngle(angleArrowToHorizontal);
            }
            // For auto aim, an angle beyond plus or minus maxAngle is turned by pi, which reverses
            // a backward vector. For example, with maxAngle 60, an angle of 2.8 rad becomes about
            // -0.34.
            if(isAuto) {
                if(angleArrowToHorizontal < - maxAngle * Mathf.PI / 180f) {
                    angleArrowToHorizontal = angleArrowToHorizontal + Mathf.PI;
                }
                else if(angleArrowToHorizontal > maxAngle * Mathf.PI / 180f) {
                    angleArrowToHorizontal = angleArrowToHorizontal - Mathf.PI;
                }
            }

            // Clamp to plus or minus maxAngle in radians. For example, 1.3 rad with maxAngle 60
            // becomes about 1.047.
            if(angleArrowToHorizontal > (maxAngle / Mathf.Rad2Deg)) {
                angleArrowToHorizontal = maxAngle / Mathf.Rad2Deg;
            }
            else if(angleArrowToHorizontal < - maxAngle / Mathf.Rad2Deg) {
                angleArrowToHorizontal = - maxAngle / Mathf.Rad2Deg;
            }

            

            // The head tilt is limited to plus or minus pi/7.2, which is 25 degrees, while the bow
            // itself uses the full clamped angle.
            if(angleArrowToHorizontal > (Mathf.PI/7.2f)) {
                angleRotateBowRad = Mathf.PI/7.2f;
            }
            else if(angleArrowToHorizontal < -(Mathf.PI/7.2f)) {
                angleRotateBowRad = -(Mathf.PI/7.2f);
            }
            else {
                angleRotateBowRad = angleArrowToHorizontal;
            }

            BowShaft.transform.localRotation = Quaternion.AngleAxis(angleArrowToHorizontal * Mathf.Rad2Deg, Vector3.forward);
            // Places the shaft on the circle of radius radiusBowRotate around centre at the aim
            // angle.
            BowShaft.transform.localPosition = new Vector3(radiusBowRotate * Mathf.Cos(angleArrowToHorizontal) + centre.transform.localPosition.x, radiusBowRotate * Mathf.Sin(angleArrowToHorizontal) + centre.transform.localPosition.y, 0);
            stickMan.headParent.transform.localRotation = Quaternion.AngleAxis(- angleRotateBowRad * Mathf.Rad2Deg, Vector3.forward);
            // The angle is multiplied by both the bow's and the stickman's x scale, so one
            // mirrored (-1) scale flips the arrow and two mirrored scales cancel.
            currentArrow.transform.rotation = Quaternion.AngleAxis((angleArrowToHorizontal * transform.localScale.x) * stickMan.transform.localScale.x * Mathf.Rad2Deg, Vector3.forward);


            // String pull grows linearly with |diff| up to 1. For example, 0.4 gives 40% of the
            // MinDrawAnchor-to-MaxDrawAnchor vector, the same fraction the arrow moved above, so
            // arrow and string stay together.
            if(diff.magnitude >= 1) {
                diffToLineBow = (MaxDrawAnchor.transform.position - MinDrawAnchor.transform.position);
            }
            else {
                diffToLineBow = (MaxDrawAnchor.transform.position - MinDrawAnchor.transform.position) * diff.magnitude;
            }

            // Points the bow arm along the line from armFollow to armToBowParent. Facing right
            // adds pi so the arm points the other way along that line.
            float azimutArmAngle = Mathf.Atan2((stickMan.armToBowParent.transform.position - armFollow.transform.position).y, (stickMan.armToBowParent.transform.position - armFollow.transform.position).x);
            if(stickMan.dirFire == DirectionFire.Right) {
                stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis((azimutArmAngle + Mathf.PI) * Mathf.Rad2Deg, Vector3.forward);
            }
            else {
                stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis(azimutArmAngle * Mathf.Rad2Deg, Vector3.forward);
            }

            // Must come after diffToLineBow is updated, because the hand target is read from it.
            CaculateArmToLineBow();
            
            // Trajectory dots are drawn only for the player, and only in Endless mode.
            if(GameController.instance.modePlay == Mode.Endless && stickMan.isPlayer) {
                CaculateHintFire(diff, angleArrowToHorizontal);
            }
        }
        RenderBowString();
    }

    /// <summary>
    /// AI version of ContinueBowDraw. diff is scaled by force, with no dead zone. A force of 0
    /// keeps the arrow on MinDrawAnchor and the string straight while still aiming along diff. A
    /// negative force reverses diff and therefore its aim angle.
    /// </summary>
    public void EnemyContinueBowDraw (Vector3 diff, bool isAuto, float force) {
        Vector3 position = new Vector3();
        if(Mathf.Abs(force) > 0f) {
            // The direction of diff only matters through atan2, so scaling changes the draw
            // length; a negative force also flips the direction.
            diff = diff * force;
            position = GetArrowPositionForDraw(diff * 5f);
            if(countKeoCung == 0) {
                SoundAndAudioManager.instance.SetAudioHuman(stickMan.GetComponent<AudioSource>(), SoundAndAudioManager.instance.keoCung);
            }
            countKeoCung++;
        }
        else {
            position = GetArrowPositionForDraw(Vector3.zero);
        }

        float angleRotateBowRad = 0;

                currentArrow.SetActive(true);
                if(isTrippleArrowTogether) {
                    currentArrow1.SetActive(true);
                    currentArrow2.SetActive(true);
                }
                else if(isDoubleArrowTogether) {
                    currentArrow1.SetActive(true);
                }
                currentArrow.transform.position = position;
                        
                // turn the bow to arrow
                float arrowToHorizontalAngle = Mathf.Atan2(diff.y, diff.x);
                if(stickMan.dirFire == DirectionFire.Right && !isAuto) {
                    arrowToHorizontalAngle = GamePlayProcess.CaculateAngle(arrowToHorizontalAngle);
                }
                if(isAuto) {
                    if(arrowToHorizontalAngle < - maxAngle * Mathf.PI / 180f) {
                        arrowToHorizontalAngle = arrowToHorizontalAngle + Mathf.PI;
                    }
                    else if(arrowToHorizontalAngle > maxAngle * Mathf.PI / 180f) {
                        arrowToHorizontalAngle = arrowToHorizontalAngle - Mathf.PI;
                    }
                }

                if(arrowToHorizontalAngle > maxAngle / Mathf.Rad2Deg) {
                    arrowToHorizontalAngle = maxAngle / Mathf.Rad2Deg;
                }
                else if(arrowToHorizontalAngle < - maxAngle / Mathf.Rad2Deg) {
                    arrowToHorizontalAngle = - maxAngle / Mathf.Rad2Deg;
                }

                

                if(arrowToHorizontalAngle > (Mathf.PI/7.2f)) {
                    angleRotateBowRad = Mathf.PI/7.2f;
                }
                else if(arrowToHorizontalAngle < -(Mathf.PI/7.2f)) {
                    angleRotateBowRad = -(Mathf.PI/7.2f);
                }
                else {
                    angleRotateBowRad = arrowToHorizontalAngle;
                }

                BowShaft.transform.localRotation = Quaternion.AngleAxis(arrowToHorizontalAngle * Mathf.Rad2Deg, Vector3.forward);
                BowShaft.transform.localPosition = new Vector3(radiusBowRotate * Mathf.Cos(arrowToHorizontalAngle) + centre.transform.localPosition.x, radiusBowRotate * Mathf.Sin(arrowToHorizontalAngle) + centre.transform.localPosition.y, 0);
                stickMan.headParent.transform.localRotation = Quaternion.AngleAxis(- angleRotateBowRad * Mathf.Rad2Deg, Vector3.forward);
                currentArrow.transform.rotation = Quaternion.AngleAxis((arrowToHorizontalAngle * transform.localScale.x) * stickMan.transform.localScale.x * Mathf.Rad2Deg, Vector3.forward);
                // Pull follows the scaled diff as in ContinueBowDraw, but a zero force forces the
                // straight-string state.
                if(Mathf.Abs(force) > 0f) {
                    if(diff.magnitude >= 1) {
                        diffToLineBow = (MaxDrawAnchor.transform.position - MinDrawAnchor.transform.position);
                    }
                    else {
                        diffToLineBow = (MaxDrawAnchor.transform.position - MinDrawAnchor.transform.position) * diff.magnitude;
                    }
                }
                else {
                    diffToLineBow = Vector3.zero;
                }
                

                float azimutArmAngle = Mathf.Atan2((stickMan.armToBowParent.transform.position - armFollow.transform.position).y, (stickMan.armToBowParent.transform.position - armFollow.transform.position).x);
                if(stickMan.dirFire == DirectionFire.Right) {
                    stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis((azimutArmAngle + Mathf.PI) * Mathf.Rad2Deg, Vector3.forward);
                }
                else {
                    stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis(azimutArmAngle * Mathf.Rad2Deg, Vector3.forward);
                }

                CaculateArmToLineBow();
            
                if(GameController.instance.modePlay == Mode.Endless && stickMan.isPlayer) {
                    CaculateHintFire(diff, arrowToHorizontalAngle);
                }
        RenderBowString();
    }

    /// <summary>
    /// Poses the shaft, head and bow arm at a caller-given radian angle without clamping it to
    /// maxAngle. The arrow position, string offset and string renderer are left alone.
    /// </summary>
    public void OnStickManIdle(float angle) {
        float angleRotateBowRad = 0;
        if(angle > (Mathf.PI/7.2f)) {
            angleRotateBowRad = Mathf.PI/7.2f;
        }
        else if(angle < -(Mathf.PI/7.2f)) {
            angleRotateBowRad = -(Mathf.PI/7.2f);
        }
        else {
            angleRotateBowRad = angle;
        }

        BowShaft.transform.localRotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, Vector3.forward);
        BowShaft.transform.localPosition = new Vector3(radiusBowRotate * Mathf.Cos(angle) + centre.transform.localPosition.x, radiusBowRotate * Mathf.Sin(angle) + centre.transform.localPosition.y, 0);
        stickMan.headParent.transform.localRotation = Quaternion.AngleAxis(- angleRotateBowRad * Mathf.Rad2Deg, Vector3.forward);
        float azimutArmAngle = Mathf.Atan2((stickMan.armToBowParent.transform.position - armFollow.transform.position).y, (stickMan.armToBowParent.transform.position - armFollow.transform.position).x);
        if(stickMan.dirFire == DirectionFire.Right) {
            stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis((azimutArmAngle + Mathf.PI) * Mathf.Rad2Deg, Vector3.forward);
        }
        else {
            stickMan.armToBowParent.transform.rotation = Quaternion.AngleAxis(azimutArmAngle * Mathf.Rad2Deg, Vector3.forward);
        }
        // Uses whatever diffToLineBow the last draw left behind.
        CaculateArmToLineBow();
    }

    /// <summary>
    /// Launch handler. Past the 0.2 dead zone it launches the arrows and starts a re-arm coroutine;
    /// otherwise it only marks isInitial. In both cases the string is redrawn and the draw counter
    /// is reset.
    /// </summary>
    public void FireArrow (Vector3 diff, bool isAuto) {
        if (diff.magnitude > 0.2f) {
            drawingBow = false;
            SoundAndAudioManager.instance.SetAudioHuman(stickMan.audioSource, SoundAndAudioManager.instance.fire);
            if(isTrippleArrowTogether || isTrippleArrowDiscrete) {
                // Moves the extra arrows from currentArrow to BowShaft, so they stop inheriting
                // the main arrow's transform once it is launched.
                currentArrow1.transform.parent = BowShaft.transform;
                currentArrow2.transform.parent = BowShaft.transform;
            }
            else if(isDoubleArrowTogether || isDoubleArrowDiscrete) {
                currentArrow1.transform.parent = BowShaft.transform;
            }
            // Same angle pipeline as the draw methods, so the launch angle matches the pose the
            // player saw.
            float angle = Mathf.Atan2(diff.y, diff.x);
            if(stickMan.dirFire == DirectionFire.Right && !isAuto) {
                angle = GamePlayProcess.CaculateAngle(angle);
            }
            if(isAuto) {
                if(angle < - maxAngle * Mathf.PI / 180f) {
                    angle = angle + Mathf.PI;
                }
                else if(angle > maxAngle * Mathf.PI / 180f) {
                    angle = angle - Mathf.PI;
                }
            }
            
            // (maxAngle / 180) * pi equals maxAngle / Rad2Deg, so both branches clamp to the same
            // bound.
            if(angle > (maxAngle / Mathf.Rad2Deg)) {
                angle = (maxAngle / 180) * Mathf.PI;
            }
            else if(angle < -(maxAngle / Mathf.Rad2Deg)) {
                angle = -maxAngle / Mathf.Rad2Deg;
            }


            // For example, maxForce 3 with |diff| 4 gives force 3, and |diff| 2 gives 2.
            float forceValue = 0;
            if(diff.magnitude > maxForce) {
                forceValue = maxForce;
            }
            else {
                forceValue = diff.magnitude;
            }
            
            // Only the sign of the horizontal speed depends on facing. For example, angle -0.5
            // rad, force 2 and ratioPerForce 5 give horizontal 10 and vertical -tan(-0.5) * 10,
            // about 5.46.
            if(stickMan.dirFire == DirectionFire.Right) {
                currentArrow.GetComponent<Arrow>().horizontalSpeed = forceValue * ratioPerForce;
                currentArrow.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * forceValue * ratioPerForce;
            }
            else {
                currentArrow.GetComponent<Arrow>().horizontalSpeed = - forceValue * ratioPerForce;
                currentArrow.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * forceValue * ratioPerForce;
            }
            currentArrow.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);
            
            // The counter under "ArrowShootedCount" grows per arrow: +1 here, +2 more for triple
            // together, +1 more for double together, and +1 per extra arrow inside the discrete
            // coroutines.
            if(stickMan.isPlayer) {
                PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 1);
                JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(1);
            }

            // Triple together launches all three arrows in this frame with equal horizontal speed,
            // with the extra arrows' vertical speeds offset by plus and minus
            // diffAngleToTrippleArrow.
            if(isTrippleArrowTogether) {
                if(stickMan.isPlayer) {
                    PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 2);
                    JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(2);
                }
                if(stickMan.dirFire == DirectionFire.Right) {
                    currentArrow1.GetComponent<Arrow>().horizontalSpeed = forceValue * ratioPerForce;
                    currentArrow1.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * forceValue * ratioPerForce + diffAngleToTrippleArrow;
                    currentArrow2.GetComponent<Arrow>().horizontalSpeed = forceValue * ratioPerForce;
                    currentArrow2.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * forceValue * ratioPerForce - diffAngleToTrippleArrow;
                }
                else {
                    currentArrow1.GetComponent<Arrow>().horizontalSpeed = - forceValue * ratioPerForce;
                    currentArrow1.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * forceValue * ratioPerForce + diffAngleToTrippleArrow;
                    currentArrow2.GetComponent<Arrow>().horizontalSpeed = - forceValue * ratioPerForce;
                    currentArrow2.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * forceValue * ratioPerForce - diffAngleToTrippleArrow;
                }
                currentArrow1.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);
                currentArrow2.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);
                // The plain coroutine only waits 0.1 s and then re-arms.
                fireArrowDicrete = StartCoroutine(FireArrow());
            }
            else if(isTrippleArrowDiscrete) {
                // The main arrow is already launched; the coroutine launches the two stacked extra
                // arrows 0.1 s apart.
                fireArrowDicrete = StartCoroutine(FireTrippleArrowDiscrete(angle, forceValue));
            }
            else if(isDoubleArrowTogether) {
                if(stickMan.isPlayer) {
                    PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 1);
                    JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(1);
                }
                if(stickMan.dirFire == DirectionFire.Right) {
                    currentArrow1.GetComponent<Arrow>().horizontalSpeed = forceValue * ratioPerForce;
                    // The extra arrow's vertical speed is lowered by 1.5 times the offset. For
                    // example, an offset of 2 gives 3 less than the main arrow.
                    currentArrow1.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * forceValue * ratioPerForce - 1.5f * diffAngleToTrippleArrow;
                }
                else {
                    currentArrow1.GetComponent<Arrow>().horizontalSpeed = - forceValue * ratioPerForce;
                    currentArrow1.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * forceValue * ratioPerForce- 1.5f * diffAngleToTrippleArrow;
                }
                currentArrow1.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);
                fireArrowDicrete = StartCoroutine(FireArrow());
            }
            else if(isDoubleArrowDiscrete) {
                fireArrowDicrete = StartCoroutine(FireDoubleArrowDiscrete(angle, forceValue));
            }
            else {
                fireArrowDicrete = StartCoroutine(FireArrow());
            }
            // Firing stays blocked until the started coroutine sets canFire back to true.
            stickMan.canFire = false;
            ClearHintFire();
        }
        else {
            // A drag too short to fire leaves the arrow nocked; only isInitial changes.
            isInitial = true;
        }
        RenderBowString();
        countKeoCung = 0;
    }

    /// <summary>
    /// Damage must be finalized before the arrow is spawned. The radius must be captured before
    /// BeginBowDraw, because SetBeginFire places the shaft using it.
    /// </summary>
    public void OnStart () {
        if(UpgradeManager.instance.bowLevel[GameController.instance.currentBow] > 0) {
            damage = damage + 0.3f * UpgradeManager.instance.bowLevel[GameController.instance.currentBow] * damage;
        }
        isInitial = true;
        // Only the x difference is used, so any y offset between shaft and centre is not part of
        // the radius.
        radiusBowRotate = BowShaft.transform.localPosition.x - centre.transform.localPosition.x;
        BeginBowDraw(false);
    }

    /// <summary>
    /// Sets damage directly, without the bow-upgrade scaling of the parameterless overload.
    /// </summary>
    public void OnStart (float damage) {
        this.damage = damage;
        isInitial = true;
        radiusBowRotate = BowShaft.transform.localPosition.x - centre.transform.localPosition.x;
        BeginBowDraw(false);
    }

    /// <summary>
    /// Recycles every child of the shared pool tagged "HintFire", leaving other pooled objects in
    /// place.
    /// </summary>
    public void ClearHintFire() {
        foreach(Transform t in Manager.instance.poolTF) {
            if(t.CompareTag("HintFire")) {
                t.gameObject.Recycle();
            }
        }
    }

    /// <summary>
    /// Spawns the extra arrows needed by the first true mode flag, gives them the stickman's ID and
    /// ownership, and parents them to currentArrow. It then applies the first true element flag to
    /// every non-null arrow.
    /// </summary>
    public void AddItemToArrow(bool isDrawlingBow) {
        if(isTrippleArrowTogether) {
            currentArrow1 = Arrow.Spawn();
            currentArrow1.GetComponent<Arrow>().OnPreStart(stickMan.ID);
            currentArrow2 = Arrow.Spawn();
            currentArrow2.GetComponent<Arrow>().OnPreStart(stickMan.ID);
            // Local offsets of plus and minus diffYToTrippleArrow under currentArrow, with zero
            // rotation and unit scale relative to it, fan the three arrows vertically.
            currentArrow1.transform.parent = currentArrow.transform;
            currentArrow2.transform.parent = currentArrow.transform;
            currentArrow1.transform.localPosition = new Vector3(0, diffYToTrippleArrow, 0);
            currentArrow2.transform.localPosition = new Vector3(0, -diffYToTrippleArrow, 0);
            currentArrow1.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow2.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow1.transform.localScale = Vector3.one;
            currentArrow2.transform.localScale = Vector3.one;
            currentArrow1.GetComponent<Arrow>().ID = stickMan.ID;
            currentArrow2.GetComponent<Arrow>().ID = stickMan.ID;
            
            if(!stickMan.isPlayer) {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
                currentArrow2.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
            }
            else {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
                currentArrow2.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
            }
        }
        else if(isTrippleArrowDiscrete) {
            // The discrete extras sit at zero offset, hidden inside the main arrow until the
            // coroutine launches them one by one.
            currentArrow1 = Arrow.Spawn();
            currentArrow1.GetComponent<Arrow>().OnPreStart(stickMan.ID);
            currentArrow2 = Arrow.Spawn();
            currentArrow2.GetComponent<Arrow>().OnPreStart(stickMan.ID);
            currentArrow1.transform.parent = currentArrow.transform;
            currentArrow2.transform.parent = currentArrow.transform;
            currentArrow1.transform.localPosition = Vector3.zero;
            currentArrow2.transform.localPosition = Vector3.zero;
            currentArrow1.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow2.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow1.transform.localScale = Vector3.one;
            currentArrow2.transform.localScale = Vector3.one;
            currentArrow1.GetComponent<Arrow>().ID = stickMan.ID;
            currentArrow2.GetComponent<Arrow>().ID = stickMan.ID;
            
            if(!stickMan.isPlayer) {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
                currentArrow2.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
            }
            else {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
                currentArrow2.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
            }
        }
        else if(isDoubleArrowTogether) {
            // The main arrow moves up by half the spacing and the extra arrow sits one spacing
            // below it, so the pair is centered. For example, with spacing 0.4 and unit scale they
            // end up at +0.2 and -0.2.
            currentArrow.transform.localPosition = new Vector3(currentArrow.transform.localPosition.x, diffYToTrippleArrow / 2f, 0);
            currentArrow1 = Arrow.Spawn();
            currentArrow1.GetComponent<Arrow>().OnPreStart(stickMan.ID);
            currentArrow1.transform.parent = currentArrow.transform;
            currentArrow1.transform.localPosition = new Vector3(0, -diffYToTrippleArrow, 0);
            currentArrow1.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow1.transform.localScale = Vector3.one;
            currentArrow1.GetComponent<Arrow>().ID = stickMan.ID;
            if(!stickMan.isPlayer) {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
            }
            else {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
            }
        }
        else if(isDoubleArrowDiscrete) {
            currentArrow1 = Arrow.Spawn();
            currentArrow1.GetComponent<Arrow>().OnPreStart(stickMan.ID);
            currentArrow1.transform.parent = currentArrow.transform;
            currentArrow1.transform.localPosition = Vector3.zero;
            currentArrow1.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow1.transform.localScale = Vector3.one;
            currentArrow1.GetComponent<Arrow>().ID = stickMan.ID;
            if(!stickMan.isPlayer) {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Enemy;
            }
            else {
                currentArrow1.GetComponent<Arrow>().ownArrow = OwnArrow.Player;
            }
        }
        // Extra arrows left null by the mode checks are skipped; the main arrow always receives
        // the flag.
        if(isFireArrow) {
            if(currentArrow1 != null) {
                currentArrow1.GetComponent<Arrow>().isFireArrow = true;
                currentArrow1.GetComponent<Arrow>().OnAddItem();
            }
            if(currentArrow2 != null) {
                currentArrow2.GetComponent<Arrow>().isFireArrow = true;
                currentArrow2.GetComponent<Arrow>().OnAddItem();
            }
            currentArrow.GetComponent<Arrow>().isFireArrow = true;
            currentArrow.GetComponent<Arrow>().OnAddItem();
        }
        else if(isIceArrow) {
            if(currentArrow1 != null) {
                currentArrow1.GetComponent<Arrow>().isIceArrow = true;
                currentArrow1.GetComponent<Arrow>().OnAddItem();
            }
            if(currentArrow2 != null) {
                currentArrow2.GetComponent<Arrow>().isIceArrow = true;
                currentArrow2.GetComponent<Arrow>().OnAddItem();
            }
            currentArrow.GetComponent<Arrow>().isIceArrow = true;
            currentArrow.GetComponent<Arrow>().OnAddItem();
        }
        else if(isBombArrow) {
            if(currentArrow1 != null) {
                currentArrow1.GetComponent<Arrow>().isBombArrow = true;
                currentArrow1.GetComponent<Arrow>().OnAddItem();
            }
            if(currentArrow2 != null) {
                currentArrow2.GetComponent<Arrow>().isBombArrow = true;
                currentArrow2.GetComponent<Arrow>().OnAddItem();
            }
            currentArrow.GetComponent<Arrow>().isBombArrow = true;
            currentArrow.GetComponent<Arrow>().OnAddItem();
        }
    }

    /// <summary>
    /// Solves a two-segment arm. The shoulder is armToLineBowLowerParent and the hand target is the
    /// string's pull point (0.2 lower) or the anchor midpoint. Intersecting two circles of radius
    /// stickMan.r0 gives the elbow point. The bool picks which intersection is used, depending on
    /// facing.
    /// </summary>
    public void CaculateArmToLineBow() {
        float x1 = stickMan.armToLineBowLowerParent.transform.position.x;
        float y1 = stickMan.armToLineBowLowerParent.transform.position.y;
        float x2, y2;
        if(diffToLineBow.magnitude != 0) {
            // Same pull-point formula as RenderBowString, so the hand follows the drawn string.
            Vector3 posLine = MinDrawAnchor.transform.position + diffToLineBow * (1f + 1.25f / diffToLineBow.magnitude * Arrow.transform.localScale.x);
            x2 = posLine.x;
            y2 = posLine.y - 0.2f;
        }
        else {
            Vector3 tA = TopAnchor.transform.position;
            Vector3 bA = BottomAnchor.transform.position;
            Vector3 centerA = (tA + bA)/2f;
            x2 = centerA.x;
            y2 = centerA.y;
        }
        
        Vector2 point = new Vector2();
        float upperArmAngle, lowerArmAngle;
        if(stickMan.dirFire == DirectionFire.Right) {
            point = GamePlayProcess.FindCircleIntersection(x1, y1, stickMan.r0, x2, y2, stickMan.r0, true);
            upperArmAngle = Mathf.Atan2(point.y - y1, point.x - x1);
            lowerArmAngle = Mathf.Atan2(y2 - point.y, x2 - point.x);
        }
        else {
            point = GamePlayProcess.FindCircleIntersection(x1, y1, stickMan.r0, x2, y2, stickMan.r0, false);

            // Facing left adds pi to both segment angles.
            upperArmAngle = Mathf.Atan2(point.y - y1, point.x - x1) + Mathf.PI;
            lowerArmAngle = Mathf.Atan2(y2 - point.y, x2 - point.x) + Mathf.PI;
        }
        
        
        // The upper segment is moved to the elbow and rotated toward the hand, and the lower
        // segment is rotated toward the elbow.
        stickMan.armToLineBowUpperParent.transform.position = point;
        stickMan.armToLineBowUpperParent.transform.rotation = Quaternion.AngleAxis(lowerArmAngle * Mathf.Rad2Deg, Vector3.forward);

        stickMan.armToLineBowLowerParent.transform.rotation = Quaternion.AngleAxis(upperArmAngle * Mathf.Rad2Deg, Vector3.forward);
    }

    /// <summary>
    /// Predicts the flight that FireArrow would produce for this diff and angle, and respawns the
    /// dots. Each sample uses x0 + i * vx * dt and y0 + i * vy * dt - (i - 1) * i / 2 * g * dt
    /// squared. For example, i = 3, g = 10 and dt = 0.02 drop the dot by 0.012.
    /// </summary>
    public void CaculateHintFire(Vector3 diff, float angle) {
        int sampleStep = this.range;
        int sampleSpan = this.range;
        // A value of 0 selects the short fixed hint; any other value uses the range field.
        if(GameController.instance.isSpawnSuperHintFire == 0) {
            sampleSpan = 2 * 6;
            sampleStep = 2;
        }
        List<Vector3> listPos1 = new List<Vector3>();
        List<Vector3> listPos2 = new List<Vector3>();
        List<Vector3> listPos3 = new List<Vector3>();
        float forceValue = 0;
        if(diff.magnitude > maxForce) {
            forceValue = maxForce;
        }
        else {
            forceValue = diff.magnitude;
        }
        // Earlier dots are recycled first, so each call leaves only the current preview.
        ClearHintFire();
        Vector3 speed = new Vector3();
        Vector3 speed1 = new Vector3();
        Vector3 speed2 = new Vector3();
        // Gravity is read from the Arrow prefab's component, the same source
        // CaculateAngleAndForceToTarget uses.
        float gravity = this.Arrow.GetComponent<Arrow>().gravity;
        // Samples every sampleStep-th step up to 5*sampleSpan. With the non-super hint
        // (sampleStep=2, sampleSpan=12) this gives i = 1, 3, ..., 59, which is 30 dots. A range
        // field of 0 never advances i, and the loop does not end.
        for(int i = 1; i < 5 * sampleSpan; i += sampleStep) {
            if(stickMan.dirFire == DirectionFire.Right) {
                speed = new Vector3(forceValue * ratioPerForce, - Mathf.Tan(angle) * forceValue * ratioPerForce);
                listPos1.Add(new Vector3(armFollow.transform.position.x + i * speed.x * 1f * (Time.fixedDeltaTime), armFollow.transform.position.y + i * speed.y * 1f * (Time.fixedDeltaTime) - (i - 1) / 2f * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
            }
            else {
                speed = new Vector3(-forceValue * ratioPerForce, - Mathf.Tan(angle) * forceValue * ratioPerForce);
                listPos1.Add(new Vector3(armFollow.transform.position.x + i * speed.x * 1f * (Time.fixedDeltaTime), armFollow.transform.position.y + i * speed.y * 1f * (Time.fixedDeltaTime) - (i - 1) / 2f * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
            }

            if(isTrippleArrowTogether) {
                currentArrow1.SetActive(true);
                currentArrow2.SetActive(true);
                if(stickMan.dirFire == DirectionFire.Right) {
                    speed1 = new Vector3(forceValue * ratioPerForce, - Mathf.Tan(angle) * forceValue * ratioPerForce + diffAngleToTrippleArrow);
                    listPos2.Add(new Vector3(armFollow.transform.position.x + i * speed1.x * (Time.fixedDeltaTime), armFollow.transform.position.y + i * speed1.y * (Time.fixedDeltaTime) - (i - 1) / 2f * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
                    speed2 = new Vector3(forceValue * ratioPerForce, - Mathf.Tan(angle) * forceValue * ratioPerForce - diffAngleToTrippleArrow);
                    listPos3.Add(new Vector3(armFollow.transform.position.x + i * speed2.x * (Time.fixedDeltaTime), armFollow.transform.position.y + i * speed2.y * (Time.fixedDeltaTime) - (i - 1) / 2f * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
                }
                else {
                    speed1 = new Vector3(-forceValue * ratioPerForce, - Mathf.Tan(angle) * forceValue * ratioPerForce + diffAngleToTrippleArrow);
                    listPos2.Add(new Vector3(armFollow.transform.position.x + i * speed1.x * (Time.fixedDeltaTime), armFollow.transform.position.y + i * speed1.y * (Time.fixedDeltaTime) - (i - 1) / 2f * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
                    speed2 = new Vector3(-forceValue * ratioPerForce, - Mathf.Tan(angle) * forceValue * ratioPerForce - diffAngleToTrippleArrow);
                    listPos3.Add(new Vector3(armFollow.transform.position.x + i * speed2.x * (Time.fixedDeltaTime), armFollow.transform.position.y + i * speed2.y * (Time.fixedDeltaTime) - (i - 1) / 2f * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
                }
            }
            else if(isDoubleArrowTogether) {
                currentArrow1.SetActive(true);
                if(stickMan.dirFire == DirectionFire.Right) {
                    speed1 = new Vector3(forceValue * ratioPerForce, - Mathf.Tan(angle) * forceValue * ratioPerForce - 1.5f * diffAngleToTrippleArrow);
                    listPos2.Add(new Vector3(armFollow.transform.position.x + i * speed1.x * (Time.fixedDeltaTime), armFollow.transform.position.y + i * speed1.y * (Time.fixedDeltaTime) - (i - 1) / 2f * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
                }
                else {
                    speed1 = new Vector3(-forceValue * ratioPerForce, - Mathf.Tan(angle) * forceValue * ratioPerForce - 1.5f * diffAngleToTrippleArrow);
                    listPos2.Add(new Vector3(armFollow.transform.position.x + i * speed1.x * (Time.fixedDeltaTime), armFollow.transform.position.y + i * speed1.y * (Time.fixedDeltaTime) - (i - 1) / 2f * gravity * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
                }
            }
        }

        // listPos2 and listPos3 are filled in the same loop under the same flags, so index i is
        // valid in each branch that reads them.
        for(int i = 0; i < listPos1.Count; i++) {
            hintFire.Spawn(Manager.instance.poolTF, listPos1[i], Quaternion.identity);
            if(isTrippleArrowTogether) {
                hintFire.Spawn(Manager.instance.poolTF, listPos2[i], Quaternion.identity);
                hintFire.Spawn(Manager.instance.poolTF, listPos3[i], Quaternion.identity);
            }
            else if(isDoubleArrowTogether) {
                hintFire.Spawn(Manager.instance.poolTF, listPos2[i], Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// After 0.1 s, drops the bow: its rigidbody starts simulating and is pushed by the velocity of
    /// armToBowParent's child 0/0. The string straightens. Each arrow that has not flown is
    /// unparented, made dynamic, and pushed with 10 times the velocity of child 1/0. That hierarchy
    /// must exist under armToBowParent.
    /// </summary>
    public IEnumerator ReleaseBow () {
        yield return new WaitForSeconds(0.1f);
        isRelease = true;
        drawingBow = false;
        rigid.simulated = true;
        rigid.AddForce(stickMan.armToBowParent.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().velocity, ForceMode2D.Force);
        RenderBowString();
        // Arrows already flying are skipped so their launch is left untouched.
        if(currentArrow != null && !currentArrow.GetComponent<Arrow>().isFly) {
            currentArrow.transform.parent = null;
            currentArrow.GetComponent<Rigidbody2D>().simulated = true;
            currentArrow.GetComponent<Arrow>().isFree = true;
            currentArrow.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            currentArrow.GetComponent<Rigidbody2D>().AddForce(stickMan.armToBowParent.transform.GetChild(1).GetChild(0).GetComponent<Rigidbody2D>().velocity * 10f, ForceMode2D.Force);
        }

        if(currentArrow1 != null && !currentArrow1.GetComponent<Arrow>().isFly) {
            currentArrow1.transform.parent = null;
            currentArrow1.GetComponent<Rigidbody2D>().simulated = true;
            currentArrow1.GetComponent<Arrow>().isFree = true;
            currentArrow1.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            currentArrow1.GetComponent<Rigidbody2D>().AddForce(stickMan.armToBowParent.transform.GetChild(1).GetChild(0).GetComponent<Rigidbody2D>().velocity * 10f, ForceMode2D.Force);
        }
        if(currentArrow2 != null && !currentArrow2.GetComponent<Arrow>().isFly) {
            currentArrow2.transform.parent = null;
            currentArrow2.GetComponent<Rigidbody2D>().simulated = true;
            currentArrow2.GetComponent<Arrow>().isFree = true;
            currentArrow2.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            currentArrow2.GetComponent<Rigidbody2D>().AddForce(stickMan.armToBowParent.transform.GetChild(1).GetChild(0).GetComponent<Rigidbody2D>().velocity * 10f, ForceMode2D.Force);
        }
    }

    /// <summary>
    /// Destroys the arrows that have not been launched; launched ones keep flying.
    /// </summary>
    public void OnEndGame () {
        if(currentArrow != null && !currentArrow.GetComponent<Arrow>().isFly) {
            Destroy(currentArrow);
        }
        if(currentArrow1 != null && !currentArrow1.GetComponent<Arrow>().isFly) {
            Destroy(currentArrow1);
        }
        if(currentArrow2 != null && !currentArrow2.GetComponent<Arrow>().isFly) {
            Destroy(currentArrow2);
        }
    }

    /// <summary>
    /// The main arrow is already launched, so its reference is cleared at once. The first extra
    /// arrow launches at 0.1 s and the second at 0.2 s, each with the main arrow's force and angle,
    /// and re-arming follows at 0.3 s. Each reference is nulled after launch so OnEndGame and
    /// ReleaseBow skip it.
    /// </summary>
    public IEnumerator FireTrippleArrowDiscrete (float angle, float force) {
        currentArrow = null;
        yield return new WaitForSeconds(0.1f);
        if(stickMan.isPlayer) {
            PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 1);
            JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(1);
        }
        if(stickMan.dirFire == DirectionFire.Right) {
            currentArrow1.GetComponent<Arrow>().horizontalSpeed = force * ratioPerForce;
            currentArrow1.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * force * ratioPerForce;
        }
        else {
            currentArrow1.GetComponent<Arrow>().horizontalSpeed = - force * ratioPerForce;
            currentArrow1.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * force * ratioPerForce;
        }
        currentArrow1.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);
        currentArrow1 = null;
        yield return new WaitForSeconds(0.1f);
        if(stickMan.isPlayer) {
            PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 1);
            JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(1);
        }
        if(stickMan.dirFire == DirectionFire.Right) {
            currentArrow2.GetComponent<Arrow>().horizontalSpeed = force * ratioPerForce;
            currentArrow2.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * force * ratioPerForce;
        }
        else {
            currentArrow2.GetComponent<Arrow>().horizontalSpeed = - force * ratioPerForce;
            currentArrow2.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * force * ratioPerForce;
        }
        currentArrow2.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);
        currentArrow2 = null;
        yield return new WaitForSeconds(0.1f);
        stickMan.canFire = true;
        stickMan.isClick = false;
        if(stickMan.isPlayer && !stickMan.isDie) {
            BeginBowDraw(false);
            stickMan.stickManAnimation.stateStickMan = StateStickMan.Idle;
            stickMan.stickManAnimation.OnIdle();
            isInitial = true;
        }
    }

    /// <summary>
    /// Launches the single stacked extra arrow at 0.1 s, then clears all arrow references and
    /// re-arms the player at 0.2 s.
    /// </summary>
    public IEnumerator FireDoubleArrowDiscrete (float angle, float force) {
        yield return new WaitForSeconds(0.1f);
        if(stickMan.isPlayer) {
            PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 1);
            JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(1);
        }
        if(stickMan.dirFire == DirectionFire.Right) {
            currentArrow1.GetComponent<Arrow>().horizontalSpeed = force * ratioPerForce;
            currentArrow1.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * force * ratioPerForce;
        }
        else {
            currentArrow1.GetComponent<Arrow>().horizontalSpeed = - force * ratioPerForce;
            currentArrow1.GetComponent<Arrow>().verticalSpeed = - Mathf.Tan(angle) * force * ratioPerForce;
        }
        currentArrow1.GetComponent<Arrow>().OnStart(damage, timeDie, timeFreeze, damageFreeze);
        yield return new WaitForSeconds(0.1f);
        stickMan.canFire = true;
        stickMan.isClick = false;
        currentArrow = null;
        currentArrow1 = null;
        currentArrow2 = null;
        if(stickMan.isPlayer && !stickMan.isDie) {
            BeginBowDraw(false);
            stickMan.stickManAnimation.stateStickMan = StateStickMan.Idle;
            stickMan.stickManAnimation.OnIdle();
            isInitial = true;
        }
    }

    /// <summary>
    /// Re-arms after 0.1 s. Only the player gets a new arrow here, and only while alive; enemies
    /// just have canFire restored.
    /// </summary>
    public IEnumerator FireArrow () {
        yield return new WaitForSeconds(0.1f);
        stickMan.canFire = true;
        stickMan.isClick = false;
        currentArrow = null;
        currentArrow1 = null;
        currentArrow2 = null;
        if(stickMan.isPlayer && !stickMan.isDie) {
            BeginBowDraw(false);
            stickMan.stickManAnimation.stateStickMan = StateStickMan.Idle;
            stickMan.stickManAnimation.OnIdle();
            isInitial = true;
        }
    }

    /// <summary>
    /// Fills angleAutoFire and forceAutoFire. With no player the shot is random. In level 5 or
    /// below, with the player hurt, it aims at a point at least 5 units off. Otherwise it aims at
    /// the player, possibly via an offset point or a random shot.
    /// </summary>
    public void CaculateAngleAndForceToTarget (bool isShot) {
        int typeShot = 0;
        if(Manager.instance.player1 == null) {
            // Random.Range(0, 2) on ints returns 0 or 1. A 0 makes the force negative, so this
            // branch can yield a negative forceAutoFire.
            angleAutoFire = UnityEngine.Random.Range(-55f, 30f);
            angleAutoFire = angleAutoFire * Mathf.PI / 180;
            forceAutoFire = UnityEngine.Random.Range(2f, 5f);
            typeShot = UnityEngine.Random.Range(0, 2);
            if(typeShot == 0) {
                forceAutoFire = - forceAutoFire * Mathf.Cos(angleAutoFire);
            }
            else {
                forceAutoFire = forceAutoFire * Mathf.Cos(angleAutoFire);
            }
            return;
        }

        Transform bodyPlayer = Manager.instance.player1.bodyPart[1].transform;
        // The target is 2 units below bodyPart[1].
        Vector3 posPlayer = new Vector3(bodyPlayer.position.x, bodyPlayer.position.y - 2, 0);
        // The distance is truncated to an int before doubling, giving the flight time in fixed
        // steps. For example, 7.8 gives 7 * 2 = 14 steps.
        int T = (int) Vector3.Distance(posPlayer, stickMan.armToBowParent.transform.position) * 2;
        // The target is moved up by 1.5 times a value of 5 to 8.5, or down by 5 to 8.5, so the
        // computed shot passes well clear of the body point.
        if(GameController.instance.level <= 5 && Manager.instance.player1.curHp < Manager.instance.player1.hp) {
            float diffPosY = UnityEngine.Random.Range(5f, 8.5f);
            typeShot = UnityEngine.Random.Range(0, 2);
            switch(typeShot) {
                case 0:
                posPlayer = new Vector3(posPlayer.x, posPlayer.y + 1.5f * diffPosY, posPlayer.z);
                break;

                case 1:
                posPlayer = new Vector3(posPlayer.x, posPlayer.y - diffPosY, posPlayer.z);
                break;
            }
            float gravity = this.Arrow.GetComponent<Arrow>().gravity;
            float vectorSizeToCenter = (posPlayer - centre.position).magnitude;
            // Solves the hint model for the speed that reaches the target in T steps: vy = (dy +
            // (T - 1) * T * g * dt squared / 2) / (T * dt). For example, dy = 0, T = 10, g = 10
            // and dt = 0.02 give 0.18 / 0.2 = 0.9.
            float speedX = (posPlayer.x - stickMan.armToBowParent.transform.position.x) / (T * Time.fixedDeltaTime);
            float speedY = (posPlayer.y - stickMan.armToBowParent.transform.position.y + (T - 1) * gravity * T * Time.fixedDeltaTime * Time.fixedDeltaTime / 2) / (T * Time.fixedDeltaTime);
            float angle = Mathf.Atan2(speedY, speedX);
            // This is the horizontal component divided by ratioPerForce. Multiplying by cos(angle)
            // below gives the force value handed back for FireArrow, which scales it by
            // ratioPerForce again.
            float horizontalForce = speedX / ratioPerForce;
            float force = horizontalForce * Mathf.Cos(angle);
            // Control scheme 0 stores the angle from GamePlayProcess.CaculateAngle negated; any
            // other scheme stores the raw angle negated.
            if(GameController.instance.control == 0) {
                angleAutoFire = - GamePlayProcess.CaculateAngle(angle);
            }
            else {
                angleAutoFire = -angle;
            }
            // The sign is dropped because FireArrow takes the horizontal direction from the
            // stickman's facing.
            forceAutoFire = Mathf.Abs(force);
        }
        else {
            if(isShot) {
                // The rate grows by 8% per level and is clamped to 0.1 to 0.7. For example, level
                // 1 gives 0.097, which clamps to 0.1; level 10 gives about 0.194; and from level
                // 27 it stays at 0.7.
                float rate = Mathf.Clamp(0.09f * Mathf.Pow(1.08f, GameController.instance.level), 0.1f, 0.7f);
                float miss = UnityEngine.Random.Range(0f, 1f);
                // With probability rate, the aim point shifts 5 right or 8 up before solving.
                // Otherwise the shot is random and the method returns. When isShot is false,
                // neither happens and the unshifted point is used.
                if(miss < rate) {
                    typeShot = UnityEngine.Random.Range(0, 2);
                    switch(typeShot) {
                        case 0:
                        posPlayer = new Vector3(posPlayer.x + 5, posPlayer.y, posPlayer.z);
                        break;

                        case 1:
                        posPlayer = new Vector3(posPlayer.x, posPlayer.y + 8f, posPlayer.z);
                        break;
                    }
                }
                else {
                    angleAutoFire = UnityEngine.Random.Range(-55f, 30f);
                    angleAutoFire = angleAutoFire * Mathf.PI / 180;
                    forceAutoFire = UnityEngine.Random.Range(2f, 5f);
                    // Unlike the branch with no player, this random force is kept non-negative.
                    forceAutoFire = Mathf.Abs(forceAutoFire * Mathf.Cos(angleAutoFire));
                    return;
                }
            }

            // Same stepped-gravity solve as the early-level branch, here aimed at the possibly
            // shifted player point.
            float gravity = this.Arrow.GetComponent<Arrow>().gravity;
            float speedX = (posPlayer.x - stickMan.armToBowParent.transform.position.x) / (T * Time.fixedDeltaTime);
            float speedY = (posPlayer.y - stickMan.armToBowParent.transform.position.y + (T - 1) * gravity * T * Time.fixedDeltaTime * Time.fixedDeltaTime / 2) / (T * Time.fixedDeltaTime);
            float angle = Mathf.Atan2(speedY, speedX);
            float horizontalForce = speedX / ratioPerForce;
            float force = horizontalForce * Mathf.Cos(angle);
            if(GameController.instance.control == 0) {
                angleAutoFire = - GamePlayProcess.CaculateAngle(angle);
            }
            else {
                angleAutoFire = -angle;
            }
            forceAutoFire = Mathf.Abs(force);
        }
    }
}
