using UnityEngine;

public class ScoreUI : MonoBehaviour {
    
	[SerializeField]
	UILabel
		lbScore;
	[SerializeField]
	UILabel
		lbBestScore;
	// Use this for initialization
	void Start () {
        lbScore.text = "0";
	    // Subscribed here and removed in OnDestroy, so no callback targets a destroyed label.
	    GameplayController.instance.currentplayerscore.OnScoreChange += OnScoreChange;
    }

    private void OnDestroy()
    {
        GameplayController.instance.currentplayerscore.OnScoreChange -= OnScoreChange;
    }


    // Update is called once per frame
    void Update () {
	}

	/// <summary>
	/// Only the total is shown; added is ignored.
	/// </summary>
	public void OnScoreChange(int total,int added) {
		lbScore.text = total + "";
	}

	public void ChangeBest(int bestScore) {
		lbBestScore.text = bestScore+"";
	}
}
