/*
 * Runs a daily reward for time spent online. A timer counts seconds, and each threshold in second
 * unlocks the matching coin prize. OnlineStage keeps the day and the last collected stage in
 * PlayerPrefs as one colon-separated string. tempOStage parses a fresh copy on every get and saves
 * on set. Start resets the stage on a new day and starts increaseTime, which stops once a new
 * stage is reached and shows the collect view. Collect pays every prize between the saved stage
 * and the reached one, saves the new stage and restarts the timer.
 */
using UnityEngine;
using System;

public class OnlineItem : MonoBehaviour {
    public UILabel lbPrize;
    public UILabel lbTime;
    public GameObject tick;
    public UISprite nen;

    /// <summary>
    /// A true state marks a reached prize: the backing turns grey, the tick shows and the time is
    /// hidden. Two-digit formatting turns 5 seconds into 05.
    /// </summary>
    public void SetItem(int prize,int min,int sec,bool state) {
        lbPrize.text = prize + "";
        lbTime.text = min.ToString("00") + ":" + sec.ToString("00");
        if (state) {
            nen.color = new Color32(190, 190, 190, 255);
            tick.SetActive(true);
            lbTime.gameObject.SetActive(false);
        } else {
            nen.color = new Color32(255, 255, 255, 255);
            tick.SetActive(false);
            lbTime.gameObject.SetActive(true);
        }
    }
}

public class OnlineReward : MonoBehaviour {
    /// <summary>
    /// These are parallel tables: second[i] is the online time that reaches stage i, and prize[i]
    /// is its coins. Index 0 is the starting stage and carries no prize.
    /// </summary>
    int[] second = new int[] { 0, 600, 1200, 1800, 2400, 3000, 3600 };
    int[] prize = new int[] { 0, 100, 200, 300, 500, 800, 1300 };
    int currentTime;
    int watchVideoID;
    public GameObject dialog;
    public OnlineItem[] listItem;
    public BoxCollider collectBox;
    public UILabel title;
    public UILabel collectLabel;
    public UILabel minLabel;
    public UILabel secLabel;
    public UILabel lbTimeOutSide;
    public GameObject timeRunOBJ;
    public TweenRotation giftBox;
    /// <summary>
    /// Every get parses PlayerPrefs again, so a change only sticks through the setter or
    /// UpdateStage, both of which save.
    /// </summary>
    OnlineStage tempOStage {
        get {
            return new OnlineStage(PlayerPrefs.GetString("OnlineReward", "18:12:1995:0"));
        }
        set {
            value.Save();
        }
    }
    // Use this for initialization
    void Start() {
        title.text = GameData.Instance.usingLangPack["onlinetitle"].Value;
        collectLabel.text = GameData.Instance.usingLangPack["collect"].Value;

        DateTime temp = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
        // A saved date before today means a new day, so the stage goes back to 0 and is saved.
        if (tempOStage.tempdate < temp) {
            tempOStage = new OnlineStage(temp, 0);
        }
        // The clock starts at the threshold of the last collected stage plus the seconds since
        // launch. Once past the last threshold, no timer is started.
        currentTime = (int)Time.time + second[tempOStage.currentstage];
        if (currentTime < second[second.Length - 1]) {
            InvokeRepeating("increaseTime", 0f, 1f);
        }
    }

    void increaseTime() {
        currentTime++;
        minLabel.text = (currentTime / 60).ToString("00");
        secLabel.text = (currentTime % 60).ToString("00");
        lbTimeOutSide.text = (currentTime / 60).ToString("00") + ":" + (currentTime % 60).ToString("00");
        if (hasReward()) {
            CancelInvoke("increaseTime");
            ShowCollect(CheckTime(currentTime));
        }
    }

    void increaseNoReward() {
        currentTime++;
        minLabel.text = (currentTime / 60).ToString("00");
        secLabel.text = (currentTime % 60).ToString("00");
    }

    /// <summary>
    /// Returns the highest stage whose threshold has been reached, scanning from the top. For
    /// example, 1250 gives 2 because 1250 &gt;= 1200, and anything under 600 gives 0.
    /// </summary>
    int CheckTime(int currentTime) {
        for (int i = second.Length - 1; i > 0; i--) {
            if (currentTime >= second[i]) {
                return i;
            }
        }
        return 0;
    }

    public void ShowDiaglog() {
        int index = CheckTime(currentTime);
        int temp = tempOStage.currentstage;
        if (index > temp) {
            ShowCollect(index);
        } else {
            ShowTime();
        }
        dialog.SetActive(true);
    }

    public void Collect() {
        // watchVideoID holds the stage chosen by the last ShowCollect.
        int index = watchVideoID;
        int temp = tempOStage.currentstage;
        int pr = 0;
        // Sums every stage reached since the last collect. From stage 0 with index 2, this adds
        // 100 + 200 = 300.
        for (int i = temp + 1; i <= index; i++) {
            pr += prize[i];
        }
        GameData.Instance.Coin += pr;
        tempOStage.UpdateStage(index);
        Debug.Log("update ostage: " + index);
        ShowTime();
        // After the last stage, the clock keeps running through increaseNoReward, which updates
        // only the dialog labels.
        if (currentTime < second[second.Length - 1]) {
            InvokeRepeating("increaseTime", 1f, 1f);
        } else {
            InvokeRepeating("increaseNoReward", 1f, 1f);
        }
    }

    void ShowCollect(int collectid) {
        for (int i = 0; i < listItem.Length; i++) {
            // Item i shows stage i + 1, so listItem may hold at most six entries. An item is
            // ticked once the clock has reached its stage.
            listItem[i].SetItem(prize[i + 1], second[i + 1] / 60, second[i + 1] % 60, (CheckTime(currentTime) > i));
        }
        collectBox.enabled = true;
        collectLabel.gameObject.SetActive(true);
        timeRunOBJ.gameObject.SetActive(false);
        watchVideoID = collectid;
        ShakeGiftBox();
    }

    void ShowTime() {
        for (int i = 0; i < listItem.Length; i++) {
            listItem[i].SetItem(prize[i + 1], second[i + 1] / 60, second[i + 1] % 60, (CheckTime(currentTime) > i));
        }
        collectBox.enabled = false;
        collectLabel.gameObject.SetActive(false);
        timeRunOBJ.gameObject.SetActive(true);
        StopGiftBox();
    }

    bool hasReward() {
        return CheckTime(currentTime) > tempOStage.currentstage;
    }

    public void Hide() {
        dialog.SetActive(false);
    }

    void ShakeGiftBox() {
        giftBox.ResetToBeginning();
        giftBox.PlayForward();
    }

    void StopGiftBox() {
        giftBox.ResetToBeginning();
        giftBox.enabled = false;
    }
}

public class OnlineStage {
    public DateTime tempdate;
    public int currentstage;

    public OnlineStage(DateTime day, int stage) {
        tempdate = day;
        currentstage = stage;
    }

    /// <summary>
    /// Expects day:month:year:stage, as ToString writes it. Fewer than four parts or a non-number
    /// throws.
    /// </summary>
    public OnlineStage(string online) {
        string[] dayList = online.Split(':');
        int day = int.Parse(dayList[0]);
        int month = int.Parse(dayList[1]);
        int year = int.Parse(dayList[2]);
        currentstage = int.Parse(dayList[3]);
        tempdate = new DateTime(year, month, day);
    }

    public void UpdateStage(int id) {
        currentstage = id;
        Save();
    }

    public void Save() {
        PlayerPrefs.SetString("OnlineReward", this.ToString());
    }

    public override string ToString() {
        return tempdate.Day + ":" + tempdate.Month + ":" + tempdate.Year + ":" + currentstage;
    }
}
