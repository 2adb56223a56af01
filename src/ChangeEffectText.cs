using UnityEngine;

public class ChangeEffectText : MonoBehaviour {
	/// <summary>
	/// Sets the first UILabel found on this object or below it.
	/// </summary>
	public void ChangeText(string text)
	{
		GetComponentInChildren<UILabel>().text = text;
	}
}
