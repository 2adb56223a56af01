using UnityEngine;

public class PieceScript : MonoBehaviour {
	/// <summary>
	/// A per-piece flag; the class has no behaviour of its own.
	/// </summary>
	public bool isHint;
}
