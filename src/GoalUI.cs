/*
 * Draws a goal panel: an icon chosen by goal type, the goal text, a progress bar with its count,
 * and the coin reward. SetUI resets the whole panel and can shake it. TweenGoal only updates the
 * count and the bar, so it can be called on each step of an animation.
 */
using UnityEngine;

public class GoalUI : MonoBehaviour
{
    [SerializeField]
    TweenPosition tweenPosition;
    [SerializeField]
    private bool isShaking;

    [SerializeField]
    UILabel goalName;
    [SerializeField]
    UILabel goalCoinReward;
    [SerializeField]
    UILabel goalCurrent;
    [SerializeField]
    UISprite goalBar;
    [SerializeField]
    UISprite goalIconSprite;

    public void SetUI(GOALTYPE goalType, string goal, float curr, float target, int coinReward)
    {
        // ALIVE and TNT share the same icon. A type not listed here keeps the previous sprite.
        switch (goalType)
        {
            case GOALTYPE.AIR:
                goalIconSprite.spriteName = "fly";
                break;
            case GOALTYPE.ALIVE:
                goalIconSprite.spriteName = "scoreWOhead";
                break;
            case GOALTYPE.ARROW:
                goalIconSprite.spriteName = "arrows";
                break;
            case GOALTYPE.BONE:
                goalIconSprite.spriteName = "bonebreak";
                break;
            case GOALTYPE.FLIP:
                goalIconSprite.spriteName = "flip";
                break;
            case GOALTYPE.METER:
                goalIconSprite.spriteName = "move";
                break;
            case GOALTYPE.SAW:
                goalIconSprite.spriteName = "saw";
                break;
            case GOALTYPE.SCORE:
                goalIconSprite.spriteName = "score";
                break;
            case GOALTYPE.TNT:
                goalIconSprite.spriteName = "scoreWOhead";
                break;
            case GOALTYPE.VEHICLEPART:
                goalIconSprite.spriteName = "vehiclebreak";
                break;
            case GOALTYPE.VELOCITY:
                goalIconSprite.spriteName = "velocity";
                break;
            case GOALTYPE.WITHOUTVEHICLE:
                goalIconSprite.spriteName = "scoreWOvehicle";
                break;
        }
        goalIconSprite.MakePixelPerfect();
        goalName.text = goal;
        goalCurrent.text = curr + "/" + target;
        // Bar width is progress scaled to 390 pixels and clamped, so 150 of 300 gives 195, and
        // anything past the target stays at 390.
        goalBar.width = Mathf.Clamp(Mathf.RoundToInt(curr * 390/target), 0, 390);

        goalCoinReward.text = coinReward + string.Empty;
        // The shake runs only from SetUI, not from TweenGoal.
        if (isShaking)
        {
            tweenPosition.ResetToBeginning();
            tweenPosition.PlayForward();
        }
    }

    public void TweenGoal(float curr, float target)
    {
        // The 0.# format shows at most one decimal, so 12.34 reads as 12.3, and whole numbers show
        // no decimal point.
        goalCurrent.text = curr.ToString("0.#") + "/" + target;
        goalBar.width = Mathf.Clamp(Mathf.RoundToInt(curr*390/target), 0, 390);
    }
}
