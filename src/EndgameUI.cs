/*
 * Runs the results screen after a round. Show saves the map best and starts fireworks on a new
 * best. It then starts one coroutine that counts each score label up in turn, credits the coin
 * bonus, reveals the double-coin button and stops recording. A second coroutine fills the goal bar
 * and, when the goal is met, pays its reward and shows the next goal. A rating dialog appears once
 * every ten results until the player rates or declines.
 */
using System.Collections;
using UnityEngine;
using System;

public class EndgameUI : GameUI
{
    GameplayController gamePlayController;
    [SerializeField]
    private GameObject X2Button;
    [SerializeField]
    UILabel damage;
    [SerializeField]
    UILabel air;
    [SerializeField]
    UILabel flip;
    [SerializeField]
    UILabel breakbone;
    [SerializeField]
    UILabel vehicleBreak;
    [SerializeField]
    UILabel tearBonus;
    [SerializeField]
    UILabel totalCoin;
    [SerializeField]
    GoalUI goalUI;
    /// <summary>
    /// Coin bonus of the last result: one coin per 50 points with the remainder dropped, so 1234
    /// gives 24. It is credited at the end of coroShowLabel and again by callinitx2.
    /// </summary>
    int coinx2 = 0;
    public GameObject highScore;
    public GameObject highScoreTweener;
    public TweenAlpha highTweener;
    public GameObject watchReplayButton;
    public GameObject phaohoaObject;
    int EndCount = 0;
    public GameObject dialog;
    private void Awake()
    {
        gamePlayController = GameplayController.instance;
    }

    public void Show(PlayerScore playerScore, Goal oldGoal, float goalProgress)
    {
        watchReplayButton.SetActive(false);
        X2Button.SetActive(false);

        coinx2 = playerScore.TotalScore/50;
        var isHighscore = GameData.Instance.SaveMapBest(gamePlayController.activeMap.MapID, playerScore.TotalScore);
        highScore.SetActive(isHighscore);
        highTweener.gameObject.SetActive(isHighscore);
        if (isHighscore)
        {
			GameObject.FindObjectOfType<ScoreUI>().ChangeBest(playerScore.TotalScore);
            // This must come before the count-up coroutines start, because showFireworks stops
            // every coroutine on this component.
            showFireworks();
            highScore.GetComponent<TweenScale>().ResetToBeginning();
            highScore.GetComponent<TweenScale>().PlayForward();
            highScore.GetComponent<TweenAlpha>().ResetToBeginning();
            highScore.GetComponent<TweenAlpha>().PlayForward();
            highTweener.ResetToBeginning();
            highTweener.PlayForward();
        }
        damage.text = "0";
        air.text = "0";
        flip.text = "0";
        breakbone.text = "0";
        vehicleBreak.text = "0";
        tearBonus.text = "0";
        totalCoin.text = "0";
        // The goal panel starts from the old goal at zero progress. coroShowGoal then advances it
        // toward goalProgress against the current goal's amount.
        goalUI.SetUI(oldGoal._type, oldGoal._goalString, 0, oldGoal._amount, oldGoal._reward);
        UILabel[] labels = new UILabel[]{damage, air, flip, breakbone, vehicleBreak, tearBonus, totalCoin};
        int[] numbers = new int[]{playerScore.DamageScore, playerScore.AirScore, playerScore.FlipScore, playerScore.BreakScore, playerScore.VehicleScore, playerScore.TearScore, coinx2};
        StartCoroutine(coroShowLabel(labels, numbers));
        StartCoroutine(coroShowGoal(goalProgress, GameplayController.instance.CurrentGoal._amount));
        this.Show();
        ShowRateDialog();
    }

    IEnumerator coroShowLabel(UILabel[] list_label, int[] list_number)
    {
        for (int j = 0; j < list_label.Length; j++)
        {
            yield return new WaitForSeconds(0.05f);
            var label = list_label[j];
            var number = list_number[j];
            int curr = 0;
            // Each step is sized to finish in about 0.3 s of frames and is at least 1. With number
            // 300 and deltaTime 0.02 the step is 20, so the count takes 15 steps. For number 0 the
            // step is 1, curr clamps back to 0 and the loop runs once, showing 0.
            int step = Mathf.Clamp((int)(number * Time.deltaTime / 0.3f), 1, number);
            do
            {
                curr = Mathf.Clamp(curr + step, 0, number);
                label.text = curr + string.Empty;
                yield return new WaitForFixedUpdate();
            } while (curr < number);
        }
        // Coins are credited only after every label has finished counting.
        GameData.Instance.Coin += coinx2;
        if (coinx2 > 0)
        {
            X2Button.SetActive(true);
        }
        else
        {
            X2Button.SetActive(false);

        }
        GameplayController.instance.StopRecordGame();
        watchReplayButton.SetActive(true);
    }

    IEnumerator coroShowGoal(float total, float target)
    {
        float curr = 0f;
        do
        {
            // Progress rises by 100 per fixed step and is clamped to the total, so a total of 0
            // still passes once before the goal check.
            curr = Mathf.Clamp(curr + 100, 0f, total);
            goalUI.TweenGoal(curr, target);
            yield return new WaitForFixedUpdate();
        } while (curr < total);
        if (GameplayController.instance.CheckGoalStatus())
        {
            GameData.Instance.Coin += GameplayController.instance.CurrentGoal._reward;
            GameplayController.instance.LoadNewGoalData();
            yield return new WaitForSeconds(0.5f);
            Goal newGoal = GameplayController.instance.CurrentGoal;

            goalUI.SetUI(newGoal._type, newGoal._goalString, 0, newGoal._amount, newGoal._reward);
        }
    }

    private void Again()
    {
        ShowAdmob.Instance.ShowInterstitial();
        GameplayController.instance.StopRecordGame();
        // Stopping the coroutines here halts any count-up still running, along with the coin,
        // button and goal updates that come after it.
        StopAllCoroutines();
        gamePlayController.ResetSimulate(false);
        GameplayController.instance.PreGameUI.ShowBundleAgain(false);
    }

    private void ToMenu()
    {
        ShowAdmob.Instance.ShowInterstitial();
        GameplayController.instance.StopRecordGame();
        StopAllCoroutines();
        gamePlayController.ShowUI(0, false);
        GameplayController.instance.PreGameUI.ShowBundleAgain(false);
    }

    // ADS
    private void X2Coin()
    {
        UnityEngine.Events.UnityEvent someEvent = new UnityEngine.Events.UnityEvent();
        // callinitx2 is handed to ShowAd as the event to invoke, and the bonus is paid when that
        // event fires.
        someEvent.AddListener(new UnityEngine.Events.UnityAction(this.callinitx2));
        ShowAdmob.Instance.ShowAd(someEvent);
    }

    public void callinitx2()
    {
        // Adds coinx2 a second time on top of the credit from coroShowLabel, so the label shows
        // the doubled amount. Hiding the button limits it to one use per result.
        GameData.Instance.Coin += coinx2;
        totalCoin.text = string.Empty + coinx2 * 2;
        X2Button.SetActive(false);
    }

    public void WatchPrevEveryplay()
    {
        GameplayController.instance.ReplayPrevious();
    }

    void showFireworks()
    {
        StopAllCoroutines();
        StartCoroutine(coroFireworks());
    }

    IEnumerator coroFireworks()
    {
        // Ten bursts spaced 0.4 s apart at random spots, each destroyed after 2.5 s. Volume
        // follows the sound setting at spawn time.
        for (int i = 0; i < 10; i++)
        {
            var game = Instantiate(phaohoaObject, thisUI.transform);
            game.transform.localScale = Vector3.one;
            game.transform.localPosition = new Vector3(UnityEngine.Random.Range(-500, 500),
            UnityEngine.Random.Range(-300, 300),
            0);
            if (GameConfig.Instance.sound)
            {
                game.GetComponent<AudioSource>().volume = 1f;
            }
            else
            {
                game.GetComponent<AudioSource>().volume = 0f;
            }
            Destroy(game, 2.5f);
            yield return new WaitForSeconds(0.4f);
        }
    }

    bool IsRatedGame
    {
        get { return PlayerPrefs.GetInt("RateGame", 0) == 1; }

        set { PlayerPrefs.SetInt("RateGame", value ? 1 : 0); }

    }

    public void ShowRateDialog()
    {
        EndCount++;
        // On the tenth result without a rating choice, the dialog opens and the count restarts.
        // Later leaves the flag unset, so the dialog returns ten results later.
        if (EndCount >= 10 && !IsRatedGame)
        {
            EndCount = 0;
            dialog.SetActive(true);
        }
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.stuntgame");
        // Rate pays 1000 coins and sets the saved flag, while Never only sets the flag. Both stop
        // further prompts.
        GameData.Instance.Coin += 1000;
        IsRatedGame = true;
        dialog.SetActive(false);
    }

    public void Later()
    {
        dialog.SetActive(false);
    }

    public void Never()
    {
        IsRatedGame = true;
        dialog.SetActive(false);
    }
}
