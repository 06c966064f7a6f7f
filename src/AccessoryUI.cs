/*
 * Drives one outfit slot. Start builds the mission descriptions in three languages, and
 * UpdateMission picks one of three displays: owned, locked with no mission shown, or mission
 * progress. Progress is a stored PlayerPrefs counter divided by countMission. When that ratio
 * reaches 1, the slot unlocks, the manager's unlocked list is saved and SetLevelOutfit shows the
 * upgrade level. canUse is the shared flag: UpdateMission only ever sets it true, and
 * SetLevelOutfit and SetColorShopSlot read it to choose colors. Each time the name label is
 * touched, its text is sent through geten2ch, which hands it to a static Java method.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessoryUI : MonoBehaviour
{
	/// <summary>
	/// Fills contentMission1, 2 and 3 with English, Chinese and German text that embeds
	/// countMission, e.g. countMission 50 with ShootNArrow gives "Shoot 50 arrows". A mission type
	/// outside the six cases leaves all three unchanged.
	/// </summary>
	public void Start()
	{
		switch (this.missionToAchiveOutFit)
		{
		case MissionToAchiveOutFit.PlayGameNDays:
			this.contentMission1 = "Play game " + this.countMission + " days";
			this.contentMission2 = "玩游戏 " + this.countMission + " 天";
			this.contentMission3 = "Spiel spielen " + this.countMission + " tage";
			break;
		case MissionToAchiveOutFit.ShootNArrow:
			this.contentMission1 = "Shoot " + this.countMission + " arrows";
			this.contentMission2 = "射击 " + this.countMission + " 箭";
			this.contentMission3 = "Schießen " + this.countMission + " pfeile";
			break;
		case MissionToAchiveOutFit.HeadshotNTime:
			this.contentMission1 = "HeadShot " + this.countMission + " times";
			this.contentMission2 = "完美 " + this.countMission + " 次";
			this.contentMission3 = "Kopfschuss " + this.countMission + " mal";
			break;
		case MissionToAchiveOutFit.KillNEnemy:
			this.contentMission1 = "Kill " + this.countMission + " enemies";
			this.contentMission2 = "击败 " + this.countMission + " 敌人";
			this.contentMission3 = "Töten " + this.countMission + " feind";
			break;
		case MissionToAchiveOutFit.KillNBoss:
			this.contentMission1 = "Kill " + this.countMission + " bosses";
			this.contentMission2 = "击败 " + this.countMission + " 首领";
			this.contentMission3 = "Töten " + this.countMission + " bosse";
			break;
		case MissionToAchiveOutFit.EarnGold:
			this.contentMission1 = "Earn " + this.countMission + " coins";
			this.contentMission2 = "获得 " + this.countMission + " 金币";
			this.contentMission3 = "Verdiene " + this.countMission + " Münzen";
			break;
		}
	}

	/// <summary>
	/// Checks isUse first, then value, then the mission type. Returns an AccessoryUI from this
	/// GameObject only when a mission completes during this call. Every other path returns null.
	/// </summary>
	public AccessoryUI UpdateMission(bool isUse, int value)
	{
		if (isUse)
		{
			// Owned slot: the background gets unLockColor and the name gets lockColor, the reverse
			// of the locked look, and the mission panel is hidden.
			this.canUse = true;
			this.shopSlotImg.color = this.unLockColor;
			this.nameOutfitTxt.color = this.lockColor;
			this.mission.transform.parent.gameObject.SetActive(false);
			this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
			this.nameOutfit = this.nameOutfitTxt.text;
		}
		else if (value > 0)
		{
			// Positive value without ownership: locked look with the mission panel hidden, so no
			// progress is shown.
			this.shopSlotImg.color = this.lockColor;
			this.nameOutfitTxt.color = this.unLockColor;
			this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
			this.nameOutfit = this.nameOutfitTxt.text;
			this.mission.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			// Every mission case follows one pattern: read a stored counter, divide it by
			// countMission, fill the bar, and unlock at a ratio of 1 or more. For example, 3 of 10
			// days gives 0.3 and "3/10", while 12 of 10 gives 1.2 and unlocks. With countMission
			// 0, a positive counter gives infinity and unlocks, and a zero counter gives NaN,
			// which fails the test.
			switch (this.missionToAchiveOutFit)
			{
			case MissionToAchiveOutFit.PlayGameNDays:
			{
				this.valueCurrent = PlayerPrefs.GetInt("Day");
				this.valueMission = this.countMission;
				float progress = (float)this.valueCurrent / this.valueMission;
				this.progressBar.fillAmount = progress;
				if (progress >= 1f)
				{
					this.canUse = true;
				}
				// canUse is never cleared here, so a slot that is already usable takes this unlock
				// path whatever its progress.
				if (this.canUse)
				{
					this.mission.transform.parent.gameObject.SetActive(false);
					this.shopSlotImg.color = this.unLockColor;
					this.nameOutfitTxt.color = this.lockColor;
					this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
					this.nameOutfit = this.nameOutfitTxt.text;
					// Saves the manager's current list of unlocked outfits; this method does not
					// add to that list itself.
					PlayerPrefsX.SetIntArray("OutfitUnlocked", UIManager.instance.outfitUnlockeds.ToArray());
					// Called here for any ID, unlike the ID check at the end, which this early
					// return skips.
					this.SetLevelOutfit();
					return base.GetComponent<AccessoryUI>();
				}
				// Locked with progress: the character preview is shrunk to 0.17 and raised 11
				// units, and the text shows current/target.
				this.character.transform.localScale = new Vector3(0.17f, 0.17f, 1f);
				this.character.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 11f, 0f);
				this.mission.text = PlayerPrefs.GetInt("Day") + "/" + this.countMission;
				this.shopSlotImg.color = this.lockColor;
				this.nameOutfitTxt.color = this.unLockColor;
				this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
				this.nameOutfit = this.nameOutfitTxt.text;
				break;
			}
			case MissionToAchiveOutFit.ShootNArrow:
			{
				// Counter of arrows shot.
				this.valueCurrent = PlayerPrefs.GetInt("ArrowShootedCount");
				this.valueMission = this.countMission;
				float progress = (float)this.valueCurrent / this.valueMission;
				this.progressBar.fillAmount = progress;
				if (progress >= 1f)
				{
					this.canUse = true;
				}
				if (this.canUse)
				{
					this.mission.transform.parent.gameObject.SetActive(false);
					this.shopSlotImg.color = this.unLockColor;
					this.nameOutfitTxt.color = this.lockColor;
					this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
					this.nameOutfit = this.nameOutfitTxt.text;
					PlayerPrefsX.SetIntArray("OutfitUnlocked", UIManager.instance.outfitUnlockeds.ToArray());
					this.SetLevelOutfit();
					return base.GetComponent<AccessoryUI>();
				}
				this.character.transform.localScale = new Vector3(0.17f, 0.17f, 1f);
				this.character.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 11f, 0f);
				this.mission.text = PlayerPrefs.GetInt("ArrowShootedCount") + "/" + this.countMission;
				this.shopSlotImg.color = this.lockColor;
				this.nameOutfitTxt.color = this.unLockColor;
				this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
				this.nameOutfit = this.nameOutfitTxt.text;
				break;
			}
			case MissionToAchiveOutFit.HeadshotNTime:
			{
				// Counter of headshots.
				this.valueCurrent = PlayerPrefs.GetInt("HeadshotCount");
				this.valueMission = this.countMission;
				float progress = (float)this.valueCurrent / this.valueMission;
				this.progressBar.fillAmount = progress;
				if (progress >= 1f)
				{
					this.canUse = true;
				}
				if (this.canUse)
				{
					this.mission.transform.parent.gameObject.SetActive(false);
					this.shopSlotImg.color = this.unLockColor;
					this.nameOutfitTxt.color = this.lockColor;
					this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
					this.nameOutfit = this.nameOutfitTxt.text;
					PlayerPrefsX.SetIntArray("OutfitUnlocked", UIManager.instance.outfitUnlockeds.ToArray());
					this.SetLevelOutfit();
					return base.GetComponent<AccessoryUI>();
				}
				this.character.transform.localScale = new Vector3(0.17f, 0.17f, 1f);
				this.character.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 11f, 0f);
				this.mission.text = PlayerPrefs.GetInt("HeadshotCount") + "/" + this.countMission;
				this.shopSlotImg.color = this.lockColor;
				this.nameOutfitTxt.color = this.unLockColor;
				this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
				this.nameOutfit = this.nameOutfitTxt.text;
				break;
			}
			case MissionToAchiveOutFit.KillNEnemy:
			{
				// Counter of enemies killed.
				this.valueCurrent = PlayerPrefs.GetInt("EnemyCount");
				this.valueMission = this.countMission;
				float progress = (float)this.valueCurrent / this.valueMission;
				this.progressBar.fillAmount = progress;
				if (progress >= 1f)
				{
					this.canUse = true;
				}
				if (this.canUse)
				{
					this.mission.transform.parent.gameObject.SetActive(false);
					this.shopSlotImg.color = this.unLockColor;
					this.nameOutfitTxt.color = this.lockColor;
					this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
					this.nameOutfit = this.nameOutfitTxt.text;
					PlayerPrefsX.SetIntArray("OutfitUnlocked", UIManager.instance.outfitUnlockeds.ToArray());
					this.SetLevelOutfit();
					return base.GetComponent<AccessoryUI>();
				}
				this.character.transform.localScale = new Vector3(0.17f, 0.17f, 1f);
				this.character.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 11f, 0f);
				this.mission.text = PlayerPrefs.GetInt("EnemyCount") + "/" + this.countMission;
				this.shopSlotImg.color = this.lockColor;
				this.nameOutfitTxt.color = this.unLockColor;
				this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
				this.nameOutfit = this.nameOutfitTxt.text;
				break;
			}
			case MissionToAchiveOutFit.KillNBoss:
			{
				// Bosses killed are counted as the stored level minus one; a fresh install is at
				// level 1.
				this.valueCurrent = PlayerPrefs.GetInt("Level", 1) - 1;
				this.valueMission = this.countMission;
				float progress = (float)this.valueCurrent / this.valueMission;
				this.progressBar.fillAmount = progress;
				if (progress >= 1f)
				{
					this.canUse = true;
				}
				if (this.canUse)
				{
					this.mission.transform.parent.gameObject.SetActive(false);
					this.shopSlotImg.color = this.unLockColor;
					this.nameOutfitTxt.color = this.lockColor;
					this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
					this.nameOutfit = this.nameOutfitTxt.text;
					PlayerPrefsX.SetIntArray("OutfitUnlocked", UIManager.instance.outfitUnlockeds.ToArray());
					this.SetLevelOutfit();
					return base.GetComponent<AccessoryUI>();
				}
				this.character.transform.localScale = new Vector3(0.17f, 0.17f, 1f);
				this.character.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 11f, 0f);
				this.mission.text = PlayerPrefs.GetInt("Level", 1) - 1 + "/" + this.countMission;
				this.shopSlotImg.color = this.lockColor;
				this.nameOutfitTxt.color = this.unLockColor;
				this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
				this.nameOutfit = this.nameOutfitTxt.text;
				break;
			}
			case MissionToAchiveOutFit.EarnGold:
			{
				// Reads the value stored under MaxGold, not a current balance.
				this.valueCurrent = PlayerPrefs.GetInt("MaxGold");
				this.valueMission = this.countMission;
				float progress = (float)this.valueCurrent / this.valueMission;
				this.progressBar.fillAmount = progress;
				if (progress >= 1f)
				{
					this.canUse = true;
				}
				if (this.canUse)
				{
					this.mission.transform.parent.gameObject.SetActive(false);
					this.shopSlotImg.color = this.unLockColor;
					this.nameOutfitTxt.color = this.lockColor;
					this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
					this.nameOutfit = this.nameOutfitTxt.text;
					PlayerPrefsX.SetIntArray("OutfitUnlocked", UIManager.instance.outfitUnlockeds.ToArray());
					this.SetLevelOutfit();
					return base.GetComponent<AccessoryUI>();
				}
				this.character.transform.localScale = new Vector3(0.17f, 0.17f, 1f);
				this.character.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 11f, 0f);
				this.mission.text = PlayerPrefs.GetInt("MaxGold") + "/" + this.countMission;
				this.shopSlotImg.color = this.lockColor;
				this.nameOutfitTxt.color = this.unLockColor;
				this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
				this.nameOutfit = this.nameOutfitTxt.text;
				break;
			}
			default:
				// Any other mission type: panel hidden, locked colors, canUse left as it was.
				this.mission.transform.parent.gameObject.SetActive(false);
				this.shopSlotImg.color = this.lockColor;
				this.nameOutfitTxt.color = this.unLockColor;
				this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
				this.nameOutfit = this.nameOutfitTxt.text;
				break;
			}
		}
		// IDs up to 18 refresh their level label on every path that reaches here. Higher IDs keep
		// whatever the label already showed.
		if (this.ID <= 18)
		{
			this.SetLevelOutfit();
		}
		return null;
	}

	/// <summary>
	/// When canUse is set, shows "+level" from UpgradeManager's outfitLevel at index ID − 1 and
	/// colors both labels by tier ceil(level / 5). Level 0 is tier 0, levels 1 to 5 are tier 1, and
	/// level 7 gives ceil(1.4) = 2. Otherwise it hides the level label and resets the name color.
	/// </summary>
	public void SetLevelOutfit()
	{
		if (this.canUse)
		{
			this.levelOutfitTxt.text = "+" + UpgradeManager.instance.outfitLevel[this.ID - 1];
			this.levelOutfitTxt.color = UIManager.instance.colorLevelUpgrade[Mathf.CeilToInt(UpgradeManager.instance.outfitLevel[this.ID - 1] / 5f)];
			this.levelOutfitTxt.gameObject.SetActive(true);
			this.nameOutfitTxt.color = UIManager.instance.colorLevelUpgrade[Mathf.CeilToInt(UpgradeManager.instance.outfitLevel[this.ID - 1] / 5f)];
		}
		else
		{
			this.levelOutfitTxt.gameObject.SetActive(false);
			this.nameOutfitTxt.color = this.unLockColor;
			this.nameOutfitTxt.text = this.geten2ch(this.nameOutfitTxt.text);
		}
	}

	/// <summary>
	/// Changes only the slot background, leaving the labels alone.
	/// </summary>
	public void SetColorShopSlot()
	{
		if (this.canUse)
		{
			this.shopSlotImg.color = this.unLockColor;
		}
		else
		{
			this.shopSlotImg.color = this.lockColor;
		}
	}

	/// <summary>
	/// Passes the text, two empty strings and this class's name to a static Java method through
	/// AndroidJavaClass and returns its string. Callers pass the label's current text, which may
	/// already be the result of an earlier call.
	/// </summary>
	public string geten2ch(string enstr)
	{
		return new AndroidJavaClass("com.yyxx.infa.u2jgame").CallStatic<string>("en2ch", new object[]
		{
			enstr,
			string.Empty,
			string.Empty,
			"AccessoryUI"
		});
	}

	/// <summary>
	/// Index base 1: SetLevelOutfit reads outfitLevel[ID - 1].
	/// </summary>
	public int ID;

	public string IDAnim;

	public int value;

	/// <summary>
	/// Set true by UpdateMission when owned or when a mission completes; read by SetLevelOutfit and
	/// SetColorShopSlot.
	/// </summary>
	public bool canUse;

	public bool isVipAccess;

	public bool isNoel;

	public Image shopSlotImg;

	/// <summary>
	/// A usable slot uses unLockColor for its background and lockColor for its name; a locked slot
	/// uses the reverse.
	/// </summary>
	public Color lockColor;

	public Color unLockColor;

	public GameObject character;

	public MissionToAchiveOutFit missionToAchiveOutFit;

	/// <summary>
	/// Mission target and divisor of the progress ratio.
	/// </summary>
	public int countMission;

	/// <summary>
	/// Its parent GameObject is the mission panel, hidden whenever no progress is shown.
	/// </summary>
	public Text mission;

	public Text nameOutfitTxt;

	/// <summary>
	/// Set to the raw ratio; Image.fillAmount clamps it to the range 0 to 1.
	/// </summary>
	public Image progressBar;

	/// <summary>
	/// contentMission1 to 3 are written by Start in English, Chinese and German.
	/// </summary>
	[HideInInspector]
	public string contentMission1;

	public string contentMission2;

	public string contentMission3;

	public Transform pick;

	/// <summary>
	/// Last counter read and the target copied from countMission.
	/// </summary>
	[Header("Outfit")]
	[HideInInspector]
	public int valueCurrent;

	[HideInInspector]
	public int valueMission;

	/// <summary>
	/// Copy of the name label after it passes through geten2ch.
	/// </summary>
	public string nameOutfit;

	public GameObject mask;

	/// <summary>
	/// Shows "+level" and is visible only while canUse is set.
	/// </summary>
	public Text levelOutfitTxt;
}
