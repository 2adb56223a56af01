using UnityEngine;

public class PlayingPiece
{
	public GameObject Piece;
	public PieceColour Type;
	public bool Selected;
	public bool bSpecialLevel1;	// 4-match piece: destroys its row and column
	public bool bSpecialLevel2;	// 5-match MULTICOLOR piece

	public PlayingPiece(GameObject piece, PieceColour type)
	{
		Piece = piece;
		Type = type;
	}

	// Read through Piece, so a piece put in later brings its own script.
	public PieceScript pieceScript { get { return Piece.GetComponent<PieceScript>(); } }
}
