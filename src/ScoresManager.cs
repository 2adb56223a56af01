using UnityEngine;

public class ScoresManager : MonoBehaviour {
	public UILabel scoreLabel;
	public GameObject[] stars;	// switched on as the score reaches starPoints[i]
	public int[] starPoints;

	public static event System.Action<int> ScoreChanged;	// the points added
	public static int Score;
	static ScoresManager instance;

	void Awake()
	{
		// The newest ScoresManager is the one that AddPoints and ResetScore redraw.
		instance = this;
	}

	public static void AddPoints(int points)
	{
		// Score is static, so it carries over between scenes until ResetScore.
		Score += points;
		if (instance != null) instance.Show();
		if (ScoreChanged != null) ScoreChanged(points);
	}

	public static void ResetScore()
	{
		Score = 0;
		if (instance != null) instance.Show();
	}

	void Show()
	{
		if (scoreLabel != null) scoreLabel.text = "" + Score;
		for (int i = 0; stars != null && i < stars.Length; i++)
			stars[i].SetActive(i < starPoints.Length && Score >= starPoints[i]);
	}
}
