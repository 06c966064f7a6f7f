/*
 * After a delay, moves the VIP benefit display to the next item once. The wait is 2 s, or 3 s when
 * the benefit index is a multiple of 4, which includes 0. It then stays idle until ResetAutoScroll
 * runs, either on enable or when called from elsewhere.
 */
using UnityEngine;

public class VipAccessScroll : MonoBehaviour
{
    float curTime;

    bool isAutoScroll;

    void OnEnable()
    {
        ResetAutoScroll();
    }

    void Update()
    {
        if (!isAutoScroll)
        {
            curTime += Time.deltaTime;
            int time = 2;
            if (UIManager.instance.curBenefitVipAccess % 4 == 0)
            {
                time = 3;
            }

            // isAutoScroll stops the timer, so each reset allows only one advance.
            if (curTime >= time)
            {
                isAutoScroll = true;
                AutoScroll();
            }
        }
    }

    public void AutoScroll()
    {
        UIManager.instance.curBenefitVipAccess++;
        UIManager.instance.SetOuterGlowVipAccessPanel(false, true);
    }

    public void ResetAutoScroll()
    {
        curTime = 0f;
        isAutoScroll = false;
    }
}
