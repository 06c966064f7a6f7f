/*
 * Runs a horizontal page scroller of accessories, either bows or outfits depending on isOutfit. It
 * snaps to pages after a drag, opens an item or its info panel on a tap, and buys a random locked
 * item on the current page. Pointer handlers record where a press began and what was pressed, and
 * Update on release decides between tap and drag. A purchase disables scrolling, waits, then walks
 * a highlight over the page's locked items in Update. A coroutine then reports the item it stopped
 * on and refreshes the page.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SuperScrollUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Screen x where the current drag began, set by OnValueScrollChanged; AutoScroll compares the
    /// release x against it to get the drag direction.
    /// </summary>
    [SerializeField] private float startPosXScroll;
    /// <summary>
    /// Width of one page in content units; the page index is the content offset divided by it.
    /// </summary>
    [SerializeField] private int sizeX;
    [SerializeField] private Vector2 sizeBox;
    private Vector3 mousePos;
    private bool isClick;

    [SerializeField] private GameObject infoObj;
    private bool isInfoObjActive;

    [SerializeField] private bool isOutfit = false;

    private bool isClickBtn;

    [SerializeField] private List<GameObject> listAccessoryLockeds = new List<GameObject>();

    [SerializeField] private RectTransform contentScroll;
    [SerializeField] private Color notContent;
    [SerializeField] private Color isContent;

    /// <summary>
    /// Index of the shown page; it selects the price in valueAccessory and the ID range in
    /// SetValueContentScroll.
    /// </summary>
    private int curContent;

    [SerializeField] private Image[] scrollHorizontal;
    private RectTransform curUiClicked;
    private RectTransform curUIOfInfo;

    public ScrollRect scroll;

    [SerializeField] public int[] valueAccessory;
    [SerializeField] private GameObject unlock;
    [SerializeField] private Text valueUnlock;

    public GameObject randomSpin;

    private float curTime;
    private bool isRandomAccessory;
    /// <summary>
    /// Final step count of the spin. The highlight stops on the item at rdAccessory %
    /// listAccessoryLockeds.Count.
    /// </summary>
    private int rdAccessory;
    private int curAccessory;

    /// <summary>
    /// Clears tap, drag and spin counters each time the panel opens, so a release left over from
    /// before does not count as a tap.
    /// </summary>
    private void OnEnable()
    {
        isClick = false;
        isClickBtn = false;
        curTime = 0f;
        rdAccessory = 0;
        curAccessory = 0;
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // A release within 20 pixels of the press position counts as a tap; anything farther
            // is treated as a drag.
            if (Vector3.Distance(mousePos, Input.mousePosition) < 20f)
            {
                if (isClickBtn)
                {
                    // A tap on the info button, flagged in OnPointerDown, opens that panel.
                    // Otherwise the tapped item is remembered as curUIOfInfo so a later info press
                    // can scale it.
                    if (isInfoObjActive)
                    {
                        if (isOutfit)
                        {
                            UIManager.instance.PressedInfoBtnOutfitPanel();
                        }
                        else
                        {
                            UIManager.instance.PressedInfoBtnBowStorePanel();
                        }

                        isInfoObjActive = false;
                    }
                    else
                    {
                        curUIOfInfo = curUiClicked;
                        if (isOutfit)
                        {
                            UIManager.instance.PressedOutfitBtnOutfitPanel(curUiClicked.GetComponent<AccessoryUI>());
                        }
                        else
                        {
                            UIManager.instance.PressedBowBtnBowStorePanel(curUiClicked.GetComponent<BowUI>());
                        }
                    }
                }
            }
            else
            {
                isInfoObjActive = false;
            }

            // Runs after the tap check, so a drag that began a scroll still snaps to a page on
            // release.
            if (isClick)
            {
                AutoScroll(Input.mousePosition.x);
            }
        }

        // Checked after the mouse-up handling, so a press clears the drag flag for the next
        // gesture.
        if (Input.GetMouseButtonDown(0))
        {
            isClick = false;
        }

        //random
        if (isRandomAccessory)
        {
            // One step every 0.1 s moves the highlight to the next locked item, wrapping by
            // modulo. This continues until curAccessory passes rdAccessory, giving rdAccessory + 1
            // steps in all.
            if (curAccessory <= rdAccessory)
            {
                curTime += Time.deltaTime;
                if (curTime > 0.1f)
                {
                    randomSpin.transform.position =
                        listAccessoryLockeds[curAccessory % listAccessoryLockeds.Count].transform.position;
                    randomSpin.SetActive(true);

                    curTime = 0f;
                    curAccessory++;
                    SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.spin);
                }
            }
            else
            {
                // The coroutine clears isRandomAccessory before its first yield, so this branch
                // starts it only once.
                StartCoroutine(EndRandomBowCompleteBlackList());
            }
        }
    }

    public IEnumerator EndRandomBowCompleteBlackList()
    {
        isRandomAccessory = false;
        curAccessory = 0;
        yield return new WaitForSeconds(0.25f);
        randomSpin.GetComponent<TweenUI>().OnStartTweenColor();
        yield return new WaitForSeconds(1.5f);
        randomSpin.SetActive(false);

        // The winner is read from listAccessoryLockeds before SetValueContentScroll clears and
        // rebuilds that list. Doing this after the refresh would pick from the new list.
        if (!isOutfit)
        {
            UIManager.instance.GetBowUnlockBowStorePanel(
                listAccessoryLockeds[rdAccessory % listAccessoryLockeds.Count].GetComponent<BowUI>());
            listAccessoryLockeds[rdAccessory % listAccessoryLockeds.Count].GetComponent<BowUI>().SetInfoBow();
        }
        else
        {
            UIManager.instance.GetOutfitUnlockOutfitPanel(
                listAccessoryLockeds[rdAccessory % listAccessoryLockeds.Count].GetComponent<AccessoryUI>());
            listAccessoryLockeds[rdAccessory % listAccessoryLockeds.Count].GetComponent<AccessoryUI>().
                SetLevelOutfit();
        }

        SetValueContentScroll();

        if (!isOutfit)
        {
            for (int i = 0; i < listAccessoryLockeds.Count; i++)
            {
                listAccessoryLockeds[i].GetComponent<BowUI>().SetColorBow();
            }
        }

        scroll.enabled = true;
    }

    /// <summary>
    /// Does nothing unless gold covers this page's price. The spend is passed to the coin effect as
    /// a negative amount.
    /// </summary>
    public void PressedUnlockBowBtn()
    {
        if (GameController.instance.gold >= valueAccessory[curContent])
        {
            infoObj.SetActive(false);
            StartCoroutine(UIManager.instance.EffectCoinMoneyPanel(-valueAccessory[curContent], false));
            if (listAccessoryLockeds.Count > 1)
            {
                // Random.Range with ints excludes the top, so the spin takes two to three laps.
                // For example, with 4 items rdAccessory is 8 to 11, and a value of 9 lands on
                // index 9 % 4 = 1.
                rdAccessory = Random.Range(listAccessoryLockeds.Count * 2, listAccessoryLockeds.Count * 3);
            }
            else
            {
                rdAccessory = 0;
            }

            // Scrolling stays off until EndRandomBowCompleteBlackList turns it back on, so the
            // page and its list stay fixed during the spin.
            scroll.enabled = false;

            unlock.SetActive(false);

            if (!isOutfit)
            {
                for (int i = 0; i < listAccessoryLockeds.Count; i++)
                {
                    listAccessoryLockeds[i].GetComponent<BowUI>().SetColorBeforeRandom();
                }
            }

            // Kills any fading tween left from an earlier spin and resets the colour before the
            // highlight is shown again.
            randomSpin.GetComponent<Image>().DOKill();
            randomSpin.GetComponent<Image>().color = Color.white;
            StartCoroutine(UnlockBow());
        }
    }

    /// <summary>
    /// Waits 0.3 s before raising the flag that Update uses to drive the spin.
    /// </summary>
    public IEnumerator UnlockBow()
    {
        yield return new WaitForSeconds(0.3f);
        isRandomAccessory = true;
    }

    //click

    public void AutoScroll(float posMouseUpX)
    {
        // The snap only runs when the content x is at or below 0, or at or above five pages.
        if (contentScroll.anchoredPosition.x >= sizeX * 5 || contentScroll.anchoredPosition.x <= 0)
        {
            //Đoạn code này là kiểm tra xem content có chạy vào biên hay chưa
            //5: là số button -1
            //scrollHorizontal.length là số bong bóng tab
            int checkSize = (int) Mathf.Abs(contentScroll.anchoredPosition.x) % sizeX;
            // The page index comes from the whole pages scrolled, and checkSize from the remainder
            // into the next page. For example, with sizeX 600 and x -150, the page is 0 and the
            // remainder is 150.
            curContent = (int) Mathf.Abs(contentScroll.anchoredPosition.x) / sizeX;
            if (posMouseUpX - startPosXScroll < 0)
            {
                // Dragging left past 12.5 % of a page moves on to the next page unless this is the
                // last dot. In the example above, 150 ≥ 75 goes to page 1 at x -600, over 0.5 ×
                // 450 / 300 = 0.75 s.
                if (checkSize >= sizeX * 0.125f)
                {
                    if (curContent >= scrollHorizontal.Length - 1)
                    {
                        return;
                    }

                    curContent++;
                    contentScroll.DOAnchorPos(new Vector2(-curContent * sizeX, contentScroll.anchoredPosition.y),
                        0.5f *(Mathf.Abs(sizeX - checkSize) / (sizeX / 2f))).SetEase(Ease.Linear);
                    SetValueContentScroll();
                }
                else
                {
                    // Below the threshold it slides back to the current page, with a duration
                    // proportional to the remainder: half a page takes 0.5 s.
                    contentScroll.DOAnchorPos(
                        new Vector2(-curContent * sizeX, contentScroll.anchoredPosition.y),
                        0.50f * (checkSize / (sizeX / 2f))).SetEase(Ease.Linear);
                }
            }
            else
            {
                // When the release x is not left of the start, the page index still goes up only
                // if the remainder reaches 87.5 % of a page; otherwise the content snaps back to
                // the current page.
                if (checkSize >= sizeX * 0.875f)
                {
                    curContent++;
                    contentScroll.DOAnchorPos(new Vector2(-curContent * sizeX, contentScroll.anchoredPosition.y),
                        0.5f *(Mathf.Abs(sizeX - checkSize) / (sizeX / 2f))).SetEase(Ease.Linear);
                }
                else
                {
                    contentScroll.DOAnchorPos(
                        new Vector2(-curContent * sizeX, contentScroll.anchoredPosition.y),
                        0.50f * (checkSize / (sizeX / 2f))).SetEase(Ease.Linear);
                    SetValueContentScroll();
                }
            }

            // Highlights the one dot whose index equals the page and dims the rest.
            for (int i = 0; i < scrollHorizontal.Length; i++)
            {
                if (i == curContent)
                {
                    scrollHorizontal[i].color = isContent;
                }
                else
                {
                    scrollHorizontal[i].color = notContent;
                }
            }
        }
    }

    /// <summary>
    /// Skipped during a spin, so the list being walked is not rebuilt under it.
    /// </summary>
    public void SetValueContentScroll()
    {
        if (!isRandomAccessory)
        {
            if (!isOutfit)
            {
                listAccessoryLockeds.Clear();

                int accesoryLocked = 0;
                for (int i = 0; i < UIManager.instance.bowUI.Count; i++)
                {
                    // Bows on page p have IDs from 6p to 6p + 5; for page 1 that is 6 to 11. The
                    // break on the first larger ID assumes bowUI is sorted by ID.
                    if (UIManager.instance.bowUI[i].ID >= curContent * 6)
                    {
                        if (UIManager.instance.bowUI[i].ID < (curContent + 1) * 6)
                        {
                            listAccessoryLockeds.Add(UIManager.instance.bowUI[i].gameObject);
                            accesoryLocked++;
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                if (accesoryLocked > 0)
                {
                    unlock.SetActive(true);
                    valueUnlock.text = string.Concat(string.Empty, valueAccessory[curContent]);
                }
                else
                {
                    unlock.SetActive(false);
                }
            }
            else
            {
                listAccessoryLockeds.Clear();

                int accesoryLocked = 0;
                for (int i = 0; i < UIManager.instance.outfitLockeds.Count; i++)
                {
                    // Outfit pages are shifted by one compared with bows: page p takes IDs above
                    // 6p up to 6(p + 1), so page 1 holds IDs 7 to 12. The same sorted order is
                    // assumed.
                    if (UIManager.instance.outfitLockeds[i].ID > curContent * 6)
                    {
                        if (UIManager.instance.outfitLockeds[i].ID <= (curContent + 1) * 6)
                        {
                            listAccessoryLockeds.Add(UIManager.instance.outfitLockeds[i].gameObject);
                            accesoryLocked++;
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                if (accesoryLocked > 0)
                {
                    unlock.SetActive(true);
                    valueUnlock.text = string.Concat(string.Empty, valueAccessory[curContent]);
                }
                else
                {
                    unlock.SetActive(false);
                }
            }

            // Runs after the button was just activated above, so a zero price can still hide it
            // again.
            SetUnlockBtn();
        }
    }

    public void SetUnlockBtn()
    {
        // A price of 0 hides the button. If gold is short, the button is dimmed to alpha 0.15 with
        // clicks and animation off. Otherwise it is fully shown and its animation restarts from
        // the beginning.
        if (valueAccessory[curContent] == 0)
        {
            unlock.gameObject.SetActive(false);
        }
        else if (GameController.instance.gold < valueAccessory[curContent])
        {
            unlock.transform.localScale = new Vector3(1f, 0.8f, 1f);
            unlock.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.15f);
            unlock.GetComponent<Image>().raycastTarget = false;
            unlock.GetComponent<Animator>().enabled = false;
        }
        else
        {
            unlock.transform.localScale = new Vector3(1f, 0.8f, 1f);
            unlock.GetComponent<Image>().color = Color.white;
            unlock.GetComponent<Image>().raycastTarget = true;
            unlock.GetComponent<Animator>().enabled = true;
            unlock.GetComponent<Animator>().Play(0, 0, 0f);
        }
    }

    //drag scroll
    public void OnValueScrollChanged()
    {
        // Only the first value change after a press counts as the drag start. isClick then stays
        // true until the next mouse-down.
        if (!isClick)
        {
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.scroll);
            startPosXScroll = Input.mousePosition.x;
        }

        isClick = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        mousePos = eventData.position;
        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            GameObject obj = eventData.pointerCurrentRaycast.gameObject;

            // A press on an item tagged "HetTenDep" marks its parent as the tapped item and
            // shrinks it. Update opens that item only if the release stays within 20 pixels.
            if (obj.CompareTag("HetTenDep"))
            {
                isClickBtn = true;
                curUiClicked = obj.transform.parent.GetComponent<RectTransform>();
                curUiClicked.localScale = new Vector3(0.9f, 0.9f, 1f);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.clickButtonInfoScroll);
            }
            else if (obj.CompareTag("Info"))
            {
                isClickBtn = true;
                obj.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                // Also shrinks the item whose info is shown, using the item remembered from the
                // last item tap.
                curUIOfInfo.localScale = new Vector3(0.9f, 0.9f, 1f);
                isInfoObjActive = true;
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.scroll);
            }
            else
            {
                isClickBtn = false;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (curUiClicked != null)
        {
            curUiClicked.localScale = Vector3.one;
        }

        // Restores infoObj and the remembered item to full scale after an info press.
        if (isInfoObjActive)
        {
            infoObj.transform.localScale = Vector3.one;
            curUIOfInfo.localScale = Vector3.one;
        }
    }
}
