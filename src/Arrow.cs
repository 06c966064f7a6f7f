using UnityEngine;

/// <summary>
/// A pooled arrow. It waits on its bow until fired, then flies by its own speeds and gravity along
/// the path BowScript.CaculateHintFire draws, and hits the first fighter of the other side it
/// touches.
/// </summary>
public class Arrow : MonoBehaviour
{
    public int ID;//ID of the archer that shot it
    public OwnArrow ownArrow;
    public bool isFly;//Flying and able to hit
    public bool isFree;//Let go by a dead archer; it falls and hits nobody
    public float horizontalSpeed;
    public float verticalSpeed;
    public float gravity;
    public bool isFireArrow;
    public bool isIceArrow;
    public bool isBombArrow;

    private float damage;
    private float timeDie;
    private float timeFreeze;
    private Rigidbody2D rigid;
    private Vector3 startScale;
    private GameObject effectItem;//The fire or ice look worn by this arrow

    private void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
        startScale = transform.localScale;
    }

    /// <summary>
    /// Readies an arrow taken from the pool for the archer with this ID: held on the bow, plain,
    /// and out of the physics until it is fired.
    /// </summary>
    public void OnPreStart(int id)
    {
        ID = id;
        isFly = false;
        isFree = false;
        isFireArrow = false;
        isIceArrow = false;
        isBombArrow = false;
        if (effectItem != null)
        {
            Destroy(effectItem);
        }
        transform.localScale = startScale;
        rigid.bodyType = RigidbodyType2D.Kinematic;
        rigid.velocity = Vector2.zero;
        rigid.simulated = false;
    }

    public void OnAddItem()
    {
        if (isFireArrow)
        {
            effectItem = Instantiate(Manager.instance.effectFireArrow, transform);
        }
        else if (isIceArrow)
        {
            effectItem = Instantiate(Manager.instance.effectIceArrow, transform);
        }
    }

    /// <summary>
    /// Lets the arrow leave the bow with the speeds BowScript has set.
    /// </summary>
    public void OnStart(float damage, float timeDie, float timeFreeze, float damageFreeze)
    {
        this.damage = damage;
        this.timeDie = timeDie;
        this.timeFreeze = timeFreeze;
        transform.parent = null;
        rigid.simulated = true;
        isFly = true;
    }

    private void FixedUpdate()
    {
        if (isFly)
        {
            // Move first, then apply gravity: after i steps this gives
            // y0 + i*v*dt - (i-1)*i/2*g*dt^2, the hint's formula.
            transform.position += new Vector3(horizontalSpeed, verticalSpeed, 0) * Time.fixedDeltaTime;
            verticalSpeed -= gravity * Time.fixedDeltaTime;
            transform.rotation = Quaternion.AngleAxis(GetAngle(), Vector3.forward);
        }
        // Out of play once below the screen; the top is open and the side walls end at the screen
        // height, so an arrow lobbed past them comes down here.
        if ((isFly || isFree) && transform.position.y < -GameController.instance.height)
        {
            RecycleArrow();
        }
    }

    //Flight angle in degrees
    private float GetAngle()
    {
        return Mathf.Atan2(verticalSpeed, horizontalSpeed) * Mathf.Rad2Deg;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isFly)
        {
            return;
        }

        CheckTeleport checkTeleport = other.GetComponent<CheckTeleport>();
        if (checkTeleport != null)
        {
            // The boss dodges a player's arrow; the arrow flies on.
            if (ownArrow == OwnArrow.Player)
            {
                Manager.instance.BossTeleport(checkTeleport.boss);
            }
            return;
        }

        // The screen edges (CreateEdge puts them on layer 12) and the barrier stop it.
        if (other.gameObject.layer == 12 || other.GetComponent<BarrierController>() != null)
        {
            RecycleArrow();
            return;
        }

        StickMan stickMan;
        string bodyPart = other.gameObject.name;
        if (other.GetComponent<BodyPart>() != null)
        {
            stickMan = other.GetComponent<BodyPart>().stickMan;
        }
        else if (other.GetComponent<Helmet>() != null)
        {
            stickMan = other.GetComponent<Helmet>().stickMan;
            bodyPart = "Head";
        }
        else
        {
            return;
        }

        if (stickMan.isDie || !IsEnemyOf(stickMan))
        {
            return;
        }

        if (stickMan.isShield)
        {
            RecycleArrow();
        }
        else if (isBombArrow)
        {
            GameObject explosion = Instantiate(Manager.instance.effectExplosionArrow, other.transform);
            explosion.transform.position = transform.position;
            explosion.SetActive(true);
            explosion.GetComponent<ParticleSystem>().Play();
            stickMan.GetBomb(damage);
            RecycleArrow();
        }
        else
        {
            // The blood is left on the part that was hit; GetHit plays it.
            GameObject blood = Instantiate(bodyPart.Equals("Head") ? Manager.instance.effectBloodHead : Manager.instance.effectBloodBody, other.transform);
            blood.transform.position = transform.position;
            ParticleSystem effect = blood.GetComponent<ParticleSystem>();
            // The arrow stays stuck in the part and goes with it.
            isFly = false;
            rigid.simulated = false;
            transform.parent = other.transform;
            stickMan.GetHit(damage, bodyPart, effect, effect, GetAngle());
            if (isFireArrow)
            {
                stickMan.GetFireArrow(timeDie);
            }
            else if (isIceArrow)
            {
                stickMan.GetIceArrow(timeFreeze);
            }
        }
    }

    //Campaign: the player against everyone else. Two-player match: against the other ID.
    private bool IsEnemyOf(StickMan stickMan)
    {
        if (GameController.instance.modePlay == Mode.PvP)
        {
            return stickMan.ID != ID;
        }
        return (ownArrow == OwnArrow.Player) != stickMan.isPlayer;
    }

    private void RecycleArrow()
    {
        isFly = false;
        isFree = false;
        gameObject.Recycle();
    }
}
