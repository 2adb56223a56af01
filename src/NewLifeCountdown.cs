/*
 * Regenerates lives over time and shows them, granting one life per lifeRegenTime minutes until
 * UserLife reaches maxRegenLives. The start of the current wait is kept as DateTime ticks in the
 * static timeOfLifeLost and saved under TimeLifeWasLost. Each granted life advances that start by
 * one period, so leftover time carries over. Update drives the on-screen countdown, while the
 * static CalculateLifes applies the same catch-up without touching any labels.
 */
using UnityEngine;

public class NewLifeCountdown : MonoBehaviour {

	public static int maxRegenLives  = 5;
	float timeTillNextUpdate = 1.0f;
	public UILabel countdownText;
	public UILabel lifeText;
	static long timeOfLifeLost;
	bool bShouldShow = false;
	
	/// <summary>
	/// Minutes per life. It becomes 5 once the LifeRegen key is set and, being static, stays 5 for
	/// the rest of the session.
	/// </summary>
	static int lifeRegenTime = 20;

	// Update is called once per frame
	void Update () {

		if (PlayerPrefs.GetInt ("LifeRegen") >= 1)
		{
			lifeRegenTime = 5;
		}

		timeTillNextUpdate -= Time.deltaTime;
		if (timeTillNextUpdate < 0)//updating
		{
			timeTillNextUpdate = 1.0f;
			lifeText.text = "" + PlayerPrefs.GetInt("UserLife");
		}

		if (bShouldShow)
		{
			int timeElapsedInSeconds = (int)((System.DateTime.Now.Ticks - timeOfLifeLost) / System.TimeSpan.TicksPerSecond);
			int minutes = 0;
			// At most 60 whole minutes are taken out of the elapsed seconds per call.
			for (int i = 60; timeElapsedInSeconds >= 60 && i > 0; --i)
			{// 60 is a pretty good cap to not get landslided
				timeElapsedInSeconds -= 60;
				++minutes;
			}

			for(;minutes >= lifeRegenTime && PlayerPrefs.GetInt("UserLife") < maxRegenLives; minutes -= lifeRegenTime)
			{
				PlayerPrefs.SetInt("UserLife", PlayerPrefs.GetInt("UserLife") + 1);
				lifeText.text = "" + PlayerPrefs.GetInt("UserLife");
				if (PlayerPrefs.GetInt("UserLife") < maxRegenLives)
				{
					timeOfLifeLost += lifeRegenTime * 60 * System.TimeSpan.TicksPerSecond;
					PlayerPrefs.SetString("TimeLifeWasLost",""+timeOfLifeLost);
					
				}
				else
				{
					bShouldShow = false;
					countdownText.gameObject.SetActive(false);
				}
			}

			// Example with 20-minute regen: 1250 elapsed seconds give 20 minutes and 50 seconds.
			// One life is granted, leaving 0 minutes, so the label reads 19:10.
			minutes = lifeRegenTime - minutes - (timeElapsedInSeconds > 0 ? 1 : 0);
			timeElapsedInSeconds = (60 - timeElapsedInSeconds) % 60;
			countdownText.text = "" + minutes + ":" + (timeElapsedInSeconds < 10 ? "0" : "") + timeElapsedInSeconds;
		}
	}
	
	void Start()
	{
		if (PlayerPrefs.GetInt ("LifeRegen") >= 1)
		{
			lifeRegenTime = 5;
		}

		// With no saved time, the wait starts now.
		timeOfLifeLost = long.Parse(PlayerPrefs.GetString("TimeLifeWasLost",""+System.DateTime.Now.Ticks));

		if (PlayerPrefs.GetInt("UserLife") < maxRegenLives)
		{
			bShouldShow = true;
			countdownText.gameObject.SetActive(true);
		}
		else
		{
			bShouldShow = false;
			countdownText.gameObject.SetActive(false);
		}

		lifeText.text = "" + PlayerPrefs.GetInt("UserLife");

	}
	
	
	public static int CalculateLifes()
	{
		if (PlayerPrefs.GetInt ("LifeRegen") >= 1)
		{
			lifeRegenTime = 5;
		}

		// A full count returns early without touching the saved time.
		if (PlayerPrefs.GetInt("UserLife") >= maxRegenLives)
			return PlayerPrefs.GetInt("UserLife");
		
		timeOfLifeLost = long.Parse(PlayerPrefs.GetString("TimeLifeWasLost",""+System.DateTime.Now.Ticks));
		int timeElapsedInSeconds = (int)((System.DateTime.Now.Ticks - timeOfLifeLost) / System.TimeSpan.TicksPerSecond);
		int minutes = 0;
		for (int i = 60; timeElapsedInSeconds >= 60 && i > 0; --i)
		{// 60 is a pretty good cap to not get landslided
			timeElapsedInSeconds -= 60;
			++minutes;
		}
		
		for(;minutes >= lifeRegenTime && PlayerPrefs.GetInt("UserLife") < maxRegenLives; minutes -= lifeRegenTime)
		{
			PlayerPrefs.SetInt("UserLife", PlayerPrefs.GetInt("UserLife") + 1);
			if (PlayerPrefs.GetInt("UserLife") < maxRegenLives)
			{
				timeOfLifeLost += lifeRegenTime * 60 * System.TimeSpan.TicksPerSecond;
				PlayerPrefs.SetString("TimeLifeWasLost",""+timeOfLifeLost);
				
			}
		}
		return PlayerPrefs.GetInt("UserLife");
		
		
	}



	void BoughtLifeRegen()
	{
		lifeRegenTime = 5;
	}

	public void UpdateText()
	{
		lifeText.text = "" + PlayerPrefs.GetInt("UserLife");
	}
}
