/*
 * Shows one cell of the daily bonus grid. MenuUI creates one cell per bonus row, and SetItem draws
 * it relative to the day offered now. Earlier days are checked and dimmed, the current day is
 * checked and not dimmed, and later days are unchecked and dimmed.
 */
using UnityEngine;

public class DailyBonusItem : MonoBehaviour {
    private MenuUI menuUI;
    public int day;
    public int reward;
    public UISprite sprHop;
    public UISprite sprCham;
    public GameObject dautickduoi;
    public GameObject mask;
    [SerializeField]
    private UILabel lbDay;
    [SerializeField]
    private UILabel lbReward;


    public void SetItem(int _day, int _reward, int currentDay, MenuUI mui)
    {
        menuUI = mui;
        day = _day;
        reward = _reward;
        // _day counts from 0, so day 0 shows as "DAY 1".
        lbDay.text = "DAY " + (_day + 1);
        lbReward.text = string.Empty + _reward;
        if (_day < currentDay)
        {
            dautickduoi.SetActive(true);
            mask.SetActive(true);
            sprCham.spriteName = "chamday";
        }
        else if (_day == currentDay)
        {
            dautickduoi.SetActive(true);
            mask.SetActive(false);
            sprCham.spriteName = "chamday";
        }
        else
        {
            dautickduoi.SetActive(false);
            mask.SetActive(true);
            sprCham.spriteName = "chamrong";
        }

        // The box sprite depends only on position, switching from index 4 onward, and not on
        // whether the day was collected.
        if (_day < 4)
        {
            sprHop.spriteName = "hopdanhan";
        }
        else
        {
            sprHop.spriteName = "hophomnay";
        }

        sprHop.MakePixelPerfect();
        transform.localScale = Vector3.one;
    }
}
