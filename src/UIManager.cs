using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Events;
using Spine.Unity;

public enum StateGift { isNoGift, isGiftRunAnim, isGiftIdle }
public partial class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public GameObject bgMainPanel, bgInGame;
    public Transform canvas;
    public Image[] cloudImg1, cloudImg2;

    [Header("Store")]
    public List<BowUI> bowUI = new List<BowUI>();
    public List<AccessoryUI> outfitUI = new List<AccessoryUI>();

    public List<int> bowBlackLists = new List<int>();
    public List<int> outfitBlackLists = new List<int>();
    public List<int> outfitUnlockeds = new List<int>();
    public List<AccessoryUI> outfitLockeds = new List<AccessoryUI>();
    public List<int> bowUnlockeds = new List<int>();
    public List<BowUI> bowlockeds = new List<BowUI>();
    List<AccessoryUI> newOutfits = new List<AccessoryUI>();

    List<int> oldOutfitBlackLists = new List<int>();
    List<int> oldBowBlackLists = new List<int>();

    public Color[] colorLevelUpgrade;
    public Color enoughUpgrade, canUpgrade, notCanUpgrade;

    [Header("Panel")]
    public GameObject mainPanel;
    public GameObject takePhotoPanel, settingPanel, vipAccessPanel, blackListPanel, coinStorePanel, completeBlackListPanel, outfitPanel, bowStorePanel, modeCampainPanel, endLoseModeCampainPanel, endWinModeCampainPanel, mode2PlayerPanel, endgamePvPPanel, getNewWeaponPanel, goldPanel, EffectGoldGiftPanel, starterPackPanel, noelPackPanel, revivePanel, upgradeBowPanel, ratePanel, watchAdsBonusPanel, getVideoRewardPanel;

    [Header("AnimatorPanel")]
    public Animator vipAccessAnim;
    public Animator takePhotoAnim;
    public Animator endgamePvPAnim;

    [Header("MainPanel")]
    public Text goldTxtMainPanel;
    public Text levelTxtMainPanel, bestScoreTxtMainPanel, timeGiftTxt;
    bool isGiftCollected = false;
    int timeGiftCur = 0;
    [SerializeField]
    int timeGift = 0;
    public Image giftMainPanel;
    public GameObject vipAccessMainPanel;
    public Transform goldMainPanel;
    public ParticleSystem goldEffectMainPanel;
    public Image progressBlackListMainPanel;
    public Image progressOutfitMainPanel, progressBowStoreMainPanel;
    public SkeletonGraphic giftAnim;
    bool isRunGiftAnim;
    StateGift stateGift = StateGift.isNoGift;

    [Header("TakePhoto")]
    public Text levelTakePhotoPanel;
    public Text bestScoreTakePhotoPanel;
    public Transform oufitTakePhotoPanel, bowTakePhotoPanel;
    public Image[] playerTakePhoto;

    [Header("BlackList")]
    public GameObject contentBlackList;
    public Transform contentParentBlackList;
    public GameObject rewardBtnBlackList;

    [Header("Coin Store")]
    public GameObject itemTabShadowCoinStore;
    public GameObject coinTabShadowCoinStore, itemTabCoinStore, coinTabCoinStore, scrollItemCoinStore, scrollCoinCoinStore;

    [Header("SettingPanel")]
    public Text controlTxtSettingPanel;
    public Text languageTxtSettingPanel;
    public GameObject[] soundSettingPanel;
    public GameObject[] musicSettingPanel;
    public Text fbTxtSettingPanel;
    public Image fbImgSettingPanel;
    public Text insTxtSettingPanel;
    public Image insImgSettingPanel;
    public Transform vipTfSettingPanel;
    public Text vipAccessSettingPanel;

    #region VipAccess Panel
    [Header("VipAccess Panel")]
    public int curBenefitVipAccess = 0;
    public RectTransform contentVipAccess;
    public float lastAxisContent;
    public GameObject outerGlowArmor, infoArmor;
    public GameObject outerGlowDailyGift, infoDailyGift;
    public GameObject outerGlowMoney, infoMoney;
    public GameObject outerGlowRemoveAds, infoRemoveAds;
    public SkeletonGraphic animVipPanel;

    [HideInInspector]
    public int lastOpenedDaysVIP;

    #endregion
    #region Outfit Store Panel
    [Header("OutfitPanel")]
    public Transform outfitSelectedImgOutfitPanel, bowSelectedImgOutfitPanel, arrowSelectedImgOutfitPanel;
    public Text outfitSelectedTxtOutfitPanel;
    public Transform contentOutfitPanel;
    public SkeletonAnimation stickManAnim;
    [HideInInspector]
    public int outfitSelected;

    public GameObject infoObjOutfitPanel;
    public Color useColorOutfitPanel;
    public AccessoryUI curOutfitSelectedOutfitPanel;
    public GameObject infoCharOutfitPanel;
    public Image progressInfoCharOutfitPanel;
    public Text missionInfoCharOutfitPanel, progressTxtInfoOutfitPanel;
    int idCurrentOutfitUnlock;
    public GameObject watchAdsOutfitPanel;
    public Image progressDmgOutfit, progressHpOutfit;
    public Image upgradeBtnOutfitStore;
    public Text goldEnoughUpgradeOutfitStore;
    #endregion
    #region Bow Store Panel
    [Header("BowStorePanel")]
    public Transform outfitSelectedImgBowStorePanel;
    public Text bowSelectedTxtBowStorePanel;
    public Transform contentBowStorePanel;
    [HideInInspector]
    public int bowSelected;
    public GameObject infoObjBowStorePanel;
    public GameObject infoCharBowStorePanel;
    public Image infoBowBowStorePanel;
    public Text infoDamageBowStorePanel, infoRangeBowStorePanel, infoNameBowStorePanel;
    public Text infoHpBowStorePanel;
    public Image infoUpgradeBtnBowStore;
    public Text infoPieceBowBowStore;
    public Transform weaponSelectedBowStore;
    int idCurrentBowUnlock;
    public GameObject watchAdsBowStorePanel;
    public Image progressDmgBowStore, progressHpBowStore;

    public Image[] amountArrowBowStore;
    public Image upgradeBtnBowStore;
    public Text pieceBowBowStore;
    public Transform bowParentSelectedBowStore, arrowParentSelectedBowStore;
    public Animator animBowSelectedBowStore;
    #endregion
    #region ModeCampain Panel
    [Header("ModeCampainPanel")]
    public Text scoreTxtModeCampainPanel;
    public Text levelTxtModeCampainPanel;
    public Text healTxtModeCampainPanel;
    public GameObject healValueTxtModeCampainPanel;
    public Image healImgModeCampainPanel;
    public Text shieldTxtModeCampainPanel;
    public GameObject shieldValueTxtModeCampainPanel;
    public Image shieldImgModeCampainPanel;
    public Image progressBarModeCampainPanel, healthBarModeCampainPanel;
    public Transform item;
    Vector3 startPosItem;

    public GameObject animBoss;
    public Text nameBoss;

    public GameObject startHintFire1, endHintFire1, startHintFire2, endHintFire2;

    public LineRenderer lineHintFire1, lineHintFire2;

    public Animator animTutorial;
    public GameObject tay0, tay1;
    public GameObject valueHealModeCampain, valueShieldModeCampain;
    #endregion
    #region Mode 2 Player
    [Header("Mode2PlayerPanel")]
    public Text scorePlayer1TxtMode2Player;
    public Text scorePlayer2TxtMode2Player, timeMode2PlayerTxt;
    #endregion
    
    [Header("EndLoseGameModeCampain")]
    //Text
    public Text scoreTxtEndLoseGameModeCampain;
    public Text levelTxtEndLoseGameModeCampain;
    public GameObject watchAdsLoseGame;
    public Image bannerEndLoseGame;

    [Header("EndWinGameModeCampain")]
    //Text
    public Text scoreTxtEndWinGameModeCampain;
    public Text levelTxtEndWinGameModeCampain;
    public Text nameNextBossEndWinGameModeCampain;
    public GameObject fxWin;
    public Image[] skinStickManEndWinGameModeCampain;
    public GameObject watchAdsWinGame;

    [Header("Endgame ModePvP")]
    //Text
    public Text noticeEndgameModePvP;
    public Text score1EndPvP, score2EndPvP, headShot1EndPvP, headShot2EndPvP;

    [Header("CompleteBlackList")]
    //Gameobject
    public GameObject bowCompleteBlackList;
    public GameObject coinCompleteBlackList;
    int rdBowCompleteBlackList;
    //Image
    public Image[] gift;
    public GameObject[] giftRewardedImg;
    [SerializeField]
    int[] goldBonus;
    //Variable
    public bool isRandomGift = false;
    int curGift;
    float curTime = 0;
    [SerializeField]
    int minRd;
    [SerializeField]
    int maxRd;
    int rd;
    [SerializeField]
    int giftRewarded;
    public GameObject spinAgain;
    public GameObject backCompleteBlackList;
    public Transform contentCompleteBlackList, newBowGetNewWeaponPanel;
    public Animator animCompleteBlackList;

    //Gameobject
    public GameObject newBowPanel;
    public GameObject effectNewBow;
    public Text nameNewWeapon;
    public bool isEquipBow;
    public GameObject iconStarterPack, iconNoelPack;

    [Header("EffectGoldGift")]
    public Text goldAddEffectGoldGift;
    public ParticleSystem effectGoldGoldGift;

    public Text nameNewOutfitNotiPanel;


    [Header("Upgrade Panel")]
    public Transform bowParentUpgradePanel;
    public Transform arrowParentUpgradePanel;
    public Text nameUpgradePanel, damageAddedTxtUpgradePanel;

    [Header("WatchAdsBonusPanel")]
    public Transform[] bowParentWatchAdsBonusPanel;
    public GameObject[] glowBtntWatchAdsBonusPanel;
    public GameObject[] btnTabWatchAdsBonusPanel;
    public GameObject[] claimTabWatchAdsBonusPanel;
    public GameObject[] unClaimTabWatchAdsBonusPanel;
    int[] idBowBonusWatAdsBonusPanel;
    int curBonusWatAdsBonusPanel;
    public GameObject maskWatchAdsBonusPanel;
    //Text
    public Text txtWatchAdsBonusPanel;
    public Text raycastWatchAdsBonusPanel;
    public Transform contentWatchAdsBonusPanel;
    public Transform leftBtnWatchAdsBonusPanel, rightBtnWatchAdsBonusPanel;
    public GameObject watchAdsBonusIcon;
    bool isOpenWatchAdsPanel;

    [Header("GetVideoRewardPanel")]
    public Transform bowParentGetVideoRewardPanel;
    public Text shieldBonusGetVideoRewardPanel;
    public Text healBonusGetVideoRewardPanel;
    public GameObject coin1GetVideoRewardPanel, coin2GetVideoRewardPanel, healGetVideoRewardPanel, shieldGetVideoRewardPanel;

    [Header("Skeleton Graphic")]
    public SkeletonGraphicAnimtion animOutfit;
    public SkeletonGraphicAnimtion animGetNewWeapon;
    public SkeletonGraphicAnimtion animEndWinGame;
    Coroutine coInfoDmg;
    Coroutine coInfoHp;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        SoundAndAudioManager.instance.otherSource = GetComponent<AudioSource>();
        timeGift = PlayerPrefs.GetInt("TimeOfGift");
        yxlog("Awake");
        yxlog("UIManager Awake gameObject name:" + gameObject.name);
    }

     private void Start()
    {
        yxlog("Start");
        //Get startPos
        startPosItem = item.position;

        ChangeBGInGame();

        lastAxisContent = contentVipAccess.GetChild(contentVipAccess.childCount - 1).GetComponent<RectTransform>().anchoredPosition.x;

        int[] arrId = PlayerPrefsX.GetIntArray("BowUnlocked");
        for(int i=0; i < arrId.Length; i++)
        {
            bowUnlockeds.Add(arrId[i]);
            UpgradeManager.instance.bowPiece[arrId[i]]++;
        }

        int[] arrOutfitId = PlayerPrefsX.GetIntArray("OutfitUnlocked");
        for (int i = 0; i < arrOutfitId.Length; i++)
        {
            outfitUnlockeds.Add(arrOutfitId[i]);
        }

        bowBlackLists.Clear();
        int[] arrBow = PlayerPrefsX.GetIntArray("BowBoss");
        for (int i = 0; i < arrBow.Length; i++)
        {
            bowBlackLists.Add(arrBow[i]);
        }

        outfitBlackLists.Clear();
        int[] arrOutfit = PlayerPrefsX.GetIntArray("OutfitBoss");
        for (int i = 0; i < arrOutfit.Length; i++)
        {
            outfitBlackLists.Add(arrOutfit[i]);
        }

        if (bowBlackLists.Count == 0 || GameController.instance.endLv < GameController.instance.level)
            RandomBlackList();

        if (PlayerPrefs.GetInt("IsStarterPack") == 1)
            iconStarterPack.SetActive(false);

        if (PlayerPrefs.GetInt("IsNoelPack") == 1)
            iconNoelPack.SetActive(false);

        if (PlayerPrefs.GetInt("IsVipAccess") == 1) 
        {
            vipAccessMainPanel.gameObject.SetActive(false);
            vipAccessSettingPanel.gameObject.SetActive(false);
        }

        if (GameController.instance.countWatchAdsBonus < 5)
            watchAdsBonusIcon.SetActive(false);
        else
        {
            watchAdsBonusIcon.SetActive(false);
        }

        LanguageManager.instance.SetLanguageTxt();
        SetGoldTxtMainPanel(GameController.instance.gold);
        SetBestScoreTxtMainPanel();
        SetLevelTxtMainPanel();
        SetScoreTxtModeCampain(GameController.instance.score);
        SetControlSettingPanel();
        SetSoundSettingPanel();
        SetMusicSettingPanel();
        SetLanguageSettingPanel();
        SetFbTxtSettingPanel();
        SetInsTxtSettingPanel();
        OnStartBowStorePanel();
        giftRewarded = -2;

        UpdateListOutfitUnlockeds();
        OnHome();
        mainPanel.SetActive(true);
        GameObject.Find("Canvas/MainPanel/VipAccess").SetActive(false);
        GameObject.Find("Canvas/MainPanel/WatchAdsBonus").SetActive(true);
        GameObject.Find("Canvas/MainPanel/Gift").SetActive(false);
        GameObject.Find("Canvas/MainPanel/StarterPack").SetActive(false);
        GameObject.Find("Canvas/MainPanel/Bottom/CoinStore").SetActive(false);
        bowStorePanel.transform.Find("Bottom/Ads").gameObject.SetActive(false);
        outfitPanel.transform.Find("Bottom/Ads").gameObject.SetActive(false);
        settingPanel.transform.Find("Bottom").gameObject.SetActive(false);
        settingPanel.transform.Find("Middle/VipAccess").gameObject.SetActive(false);

        yxlog("UIManager Start gameObject name:" + gameObject.name);
    }

    private void FixedUpdate()
    {
        SetTimeGiftText();
    }

    private void Update()
    {
        if (isRandomGift)
        {
            if (curGift < rd)
            {
                curTime += Time.deltaTime;
                if (curTime > 0.1f)
                {
                    curTime = 0;
                    curGift++;
                    if (curGift % 5 == giftRewarded)
                    {
                        curGift++;
                    }
                    gift[curGift % 5].gameObject.SetActive(true);
                    gift[curGift % 5].GetComponent<Image>().DOKill();
                    gift[curGift % 5].GetComponent<Image>().color = Color.white;
                    if (curGift > 0)
                    {
                        if ((curGift - 1) % 5 == giftRewarded)
                        {
                            if (curGift > 1)
                            {
                                gift[(curGift - 2) % 5].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            gift[(curGift - 1) % 5].gameObject.SetActive(false);
                        }
                    }
                    SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.spin);
                }
            }
            else
            {
                StartCoroutine(EndRandomGiftCompleteBlackList());
                StartCoroutine(GetRewardGiftSpin());
            }
        }
    }

    public void ChangeBGInGame()
    {
        yxlog("ChangeBGInGame");

        bgInGame.GetComponent<Image>().sprite = GameController.instance.bg[GameController.instance.rdBG];
        bgMainPanel.GetComponent<Image>().sprite = GameController.instance.bg[GameController.instance.rdBG];
        for (int i = 0; i < cloudImg1.Length; i++)
        {
            cloudImg1[i].sprite = GameController.instance.cloud1[GameController.instance.rdBG];
            cloudImg2[i].sprite = GameController.instance.cloud2[GameController.instance.rdBG];
        }
    }

    public void OnHome()
    {
        yxlog("OnHome");

        yxlog("UIManager OnHome gameObject name:" + gameObject.name);

        progressBlackListMainPanel.fillAmount = (1f * (GameController.instance.level - GameController.instance.startLv)) / (GameController.instance.endLv - GameController.instance.startLv + 1);

        int countOutfit = outfitUnlockeds.Count;
        int countBow = 30 - bowlockeds.Count;

        if (GameController.instance.isVipAccess == 1)
        {
            countBow += 1;
            countOutfit += 1;
        }
        if (PlayerPrefs.GetInt("IsStarterPack") == 1)
        {
            countBow += 1;
        }
        if (PlayerPrefs.GetInt("IsNoelPack") == 1)
        {
            countOutfit += 1;
            countBow += 2;
        }

        if (PlayerPrefs.GetInt("IsRewarded") == 1)
            countBow += 1;

        progressBowStoreMainPanel.fillAmount = (1f * countBow) / 35;
        progressOutfitMainPanel.fillAmount = (1f * countOutfit) / 20;
        DailyBonusManager.instance.UpdateMissionIconOnHome();
    }

    public void PressedSettingBtnMainPanel()
    {
        yxlog("PressedSettingBtnMainPanel");

        mainPanel.SetActive(false);
        settingPanel.SetActive(true);
        settingPanel.transform.Find("Bottom").gameObject.SetActive(false);
        settingPanel.transform.Find("Middle/VipAccess").gameObject.SetActive(false);
    }

    public void PressedTakePhotoBtnMainPanel()
    {
        yxlog("PressedTakePhotoBtnMainPanel");

        takePhotoPanel.SetActive(true);
        SetLevelTxtTakePhotoPanel();
        SetBestScoreTakePhotoPanel();
        SetOutfitAndBowTakePhotoPanel();
        takePhotoAnim.Play(0,0,0);
    }

    public void PressedAchiveBtnMainPanel()
    {
    }

    public void PressedModeCampainBtnMainPanel()
    {
        yxlog("PressedModeCampainBtnMainPanel");
        UnityEvent onComplete = new UnityEvent();
        onComplete.AddListener(() =>
        {
            mainPanel.SetActive(false);
            bgMainPanel.SetActive(false);
            item.gameObject.SetActive(true);
            bgInGame.SetActive(true);
            modeCampainPanel.SetActive(true);
            Manager.instance.OnStartGameModeCampain();
            OnStartModeCampain();
            GameController.instance.stateGame = StateGame.RunningGame;
            if (GameController.instance.sound == 1)
            {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });
        LormeTix.Bridge.BridgeController.instance.ShowIntersitialAd(false, onComplete);
#if UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass ajc = new AndroidJavaClass("com.eldario.infa.u2jgame");
        ajc.CallStatic("showPosAds", new object[] { "intervalstartgame", "UIManager PressedModeCampainBtnMainPanel" });
#endif
    }

    public void PressedMode2PlayerBtnMainPanel()
    {
        yxlog("PressedMode2PlayerBtnMainPanel");
        UnityEvent onComplete = new UnityEvent();
        onComplete.AddListener(() =>
        {
            mainPanel.SetActive(false);
            bgMainPanel.SetActive(false);
            item.gameObject.SetActive(true);
            bgInGame.SetActive(true);
            mode2PlayerPanel.SetActive(true);
            Manager.instance.OnStartGameMode2Player();
            OnStartMode2Player();
            GameController.instance.stateGame = StateGame.RunningGame;
            if (GameController.instance.sound == 1)
            {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });
        LormeTix.Bridge.BridgeController.instance.ShowIntersitialAd(false, onComplete);
#if UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass ajc = new AndroidJavaClass("com.eldario.infa.u2jgame");
        ajc.CallStatic("showPosAds", new object[] { "intervalstartgame", "UIManager PressedMode2PlayerBtnMainPanel" });
#endif
    }

    public void PressedVipAccessBtnMainPanel()
    {
        yxlog("PressedVipAccessBtnMainPanel");
        goldPanel.SetActive(false);
        vipAccessPanel.SetActive(true);
        vipAccessAnim.Play(0,0,0);
        SetOuterGlowVipAccessPanel(false, false);
    }

    public void PressedNoelPackBtnMainPanel()
    {
        yxlog("PressedNoelPackBtnMainPanel");
        goldPanel.SetActive(false);
        noelPackPanel.SetActive(true);
    }

    public void PressedBlackListBtnMainPanel()
    {
        yxlog("PressedBlackListBtnMainPanel");
        OnStartBlackListPanel(false);
    }

    public void PressedOutFitBtnMainPanel()
    {
        yxlog("PressedOutFitBtnMainPanel");

        mainPanel.SetActive(false);
        outfitPanel.SetActive(true);
        DeepFindChild(outfitPanel.transform, "outfitPanel");

        outfitPanel.transform.Find("Bottom/Ads").gameObject.SetActive(false);
        watchAdsOutfitPanel.SetActive(false);

        OnStartOutfitPanel();

        if (GameController.instance.currentOutfit <= 0)
        {
            animOutfit.SetSkinAndWeapon("0", Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
        }
        else
        {
            animOutfit.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
        }
        animOutfit.OnCompleteTweenEndAnim();
        float value = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().damage;
        if(UpgradeManager.instance.bowLevel[GameController.instance.currentBow] > 0)
        {
            value += UpgradeManager.instance.bowLevel[GameController.instance.currentBow] * 0.3f * value;
        }
        progressDmgOutfit.fillAmount = value / 25;
        value = 6;
        if(GameController.instance.currentOutfit >= 0)
        {
            if (UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit] > 0)
            {
                value += UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit];
            }
        }
        progressHpOutfit.fillAmount = value / 60;
        SetValueUpgradeOutfitSelectedOufitStorePanel(GameController.instance.currentOutfit);
        JalvenorCoiLamCCGiKoBiet.instance.OnStartShop();
    }
   
}
