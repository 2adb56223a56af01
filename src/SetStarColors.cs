/*
 * Shows a star rating by dimming three star renderers to half alpha and making the first numStars
 * of them opaque.
 */
using UnityEngine;

public class SetStarColors : MonoBehaviour {

	public Renderer star1;
	public Renderer star2;
	public Renderer star3;
	void SetStars () 
	{
	    int numStars = PlayerPrefs.GetInt("Level" + PlayerPrefs.GetInt("currentLevel") + "Rating");


		// While a Board instance exists, the rating from GameManager replaces the saved rating for
		// currentLevel.
		if (Board.Instance != null)
		{
			numStars = GameManager.rating;
		}

		star1.material.color = new Color(1,1,1,0.5f);
		star2.material.color = new Color(1,1,1,0.5f);
		star3.material.color = new Color(1,1,1,0.5f);

		if (numStars >= 1)
		{
			star1.material.color = new Color(1,1,1,1);
		}
		
		if (numStars >= 2)
		{
			star2.material.color = new Color(1,1,1,1);
		}

		if (numStars >= 3)
		{
			star3.material.color = new Color(1,1,1,1);
		}
	}
}
