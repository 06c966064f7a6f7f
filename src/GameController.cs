/*
 * Singleton holding player settings and progress read from PlayerPrefs, the screen extents in
 * world units, and the bow catalog sorted by arrow pattern. Awake registers the first instance and
 * keeps its object across scene loads. Start picks a random background, reads the saved values and
 * sorts the indexes of the first thirty bows into five lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    public Mode modePlay;
    public StateGame stateGame;

    public int startLv;
    public int endLv;
    [HideInInspector]
    public int curBlackBlist = -1;

    [HideInInspector]
    public int control;
    public int sound;
	public int music;
    [HideInInspector]
    public int language;

    [HideInInspector]
    public int gold;
    public int maxGold;
    [HideInInspector]
    public int level;
    [HideInInspector]
    public int bestScore;
    [HideInInspector]
    public int score;
    [HideInInspector]
    public int currentBow;
    [HideInInspector]
    public int currentOutfit;
    [HideInInspector]
    public int isVipAccess;
    [HideInInspector]
    public int isPlayTutorial;
    [HideInInspector]
    public int maxLevel;
    [HideInInspector]
    public int heal;
    [HideInInspector]
    public int shield;
    [HideInInspector]
    public int countWatchAdsBonus;
    [HideInInspector]
    public int exp;

    [HideInInspector]
    public int score1;
    [HideInInspector]
    public int score2;
    [HideInInspector]
    public int headShot1;
    [HideInInspector]
    public int headShot2;

    [HideInInspector]
    public int countPlay;
    [HideInInspector]
    public int isSpawnSuperHintFire;
    [HideInInspector]
    public int countArrow;
    public bool isShowRatePanel;

    /// <summary>
    /// Index of the background sprite picked at random in Start.
    /// </summary>
    public int rdBG;
    public Image bgImg;
    public Sprite[] bg;
    public Sprite[] cloud1;
    public Sprite[] cloud2;

    /// <summary>
    /// World y of the top screen edge, with width holding the world x of the right edge, both set
    /// in Start.
    /// </summary>
    [HideInInspector]
    public float height;
    [HideInInspector]
    public float width;

    public GameObject[] bows;
    public OutfitOfPlayer[] outfitOfPlayers;

    /// <summary>
    /// Indexes into bows, filled in Start from each BowScript's arrow flags; bows with none of the
    /// flags go to bow1.
    /// </summary>
    public List<int> bow1;
    public List<int> bow2Together;
    public List<int> bow2Discrete;
    public List<int> bow3Discrete;
    public List<int> bow3Together;

	public bool isPlayMode2Player;
	public bool isEndMode2Player;
	public int timeMode2Player;
	public float timePlayCurMode2Player;

	public bool isSpawnVideo;
	public bool isVideoReady;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // Random.Range with int bounds excludes the upper one, so the index is valid for a
        // non-empty bg.
        rdBG = Random.Range(0, bg.Length);
        bgImg.sprite = bg[rdBG];

        // Computed once with the main camera at Start, so the values depend on where that camera
        // sits then.
        width = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
        height = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y;

        // PlayerPrefs keys that are not present load as 0, and the level as 1.
        startLv = PlayerPrefs.GetInt("StartLv");
        endLv = PlayerPrefs.GetInt("EndLv");
        control = PlayerPrefs.GetInt("Control");
        level = PlayerPrefs.GetInt("Level", 1);
        gold = PlayerPrefs.GetInt("Gold");
        maxGold = PlayerPrefs.GetInt("MaxGold");
        sound = PlayerPrefs.GetInt("Sound");
		// Music is read from the key Audio.
		music = PlayerPrefs.GetInt ("Audio");
        language = PlayerPrefs.GetInt("Language");
        bestScore = PlayerPrefs.GetInt("BestScore");
        score = PlayerPrefs.GetInt("CurScore");
        currentBow = PlayerPrefs.GetInt("CurBow");
        currentOutfit = PlayerPrefs.GetInt("CurOutfit");
        isVipAccess = PlayerPrefs.GetInt("IsVipAccess");
        maxLevel = PlayerPrefs.GetInt("MaxLevel");
        heal = PlayerPrefs.GetInt("Heal");
        shield = PlayerPrefs.GetInt("Shield");
        isPlayTutorial = PlayerPrefs.GetInt("IsPlayTutorial");
        countWatchAdsBonus = PlayerPrefs.GetInt("CountWatchAdsBonus");

        // countPlay is not loaded from PlayerPrefs and starts at 0 on each run.
        countPlay = 0;

        // Passes this object's AudioSource to the sound manager, so the object needs one.
        SoundAndAudioManager.instance.SetSound(GetComponent<AudioSource>());

        // Reads exactly the first 30 bows, each needing a BowScript; checks run in order, so a bow
        // with several flags lands only in the first matching list, and indexes are appended to
        // whatever the lists already hold.
        for (int i = 0; i < 30; i++)
        {
            if (bows[i].GetComponent<BowScript>().isDoubleArrowDiscrete)
            {
                bow2Discrete.Add(i);
            }
            else if (bows[i].GetComponent<BowScript>().isDoubleArrowTogether)
            {
                bow2Together.Add(i);
            }
            else if (bows[i].GetComponent<BowScript>().isTrippleArrowDiscrete)
            {
                bow3Discrete.Add(i);
            }
            else if (bows[i].GetComponent<BowScript>().isTrippleArrowTogether)
            {
                bow3Together.Add(i);
            }
            else
            {
                bow1.Add(i);
            }
        }
    }
}
