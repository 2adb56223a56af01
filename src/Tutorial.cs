/*
 * Shows a tutorial panel with instruction text for each level and, in levels 2 and 3, turns the
 * piece at Board.specialSwap into an enlarged special piece. Each LevelN method sets the label and
 * enables the panel's TweenPosition. Levels 2 and 3 then start a coroutine that waits and edits
 * the shared static Board state at that one cell: PlayingPieces, gridDescriptor and grid. The
 * tutorial panel is separate from the object this component sits on, and EnableTutorial and Close
 * each act on a different one of these.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour
{

    public GameObject tutorial;
    public UILabel tutorialLBL;
    public Board board;

    public bool tutorialActive;

    void Start()
    {
        if (Board.BoardNumber == 1)
        {
        }
    }

    public void Level1()
    {
        // Unlike the other levels, this does not call SetActive on the panel, so the panel only
        // shows if it is already active.
        tutorial.GetComponent<TweenPosition>().enabled = true;
        tutorialLBL.text = "Welcome to Fenratia Crush, slide my jewels here to make a match!";
    }

    public void Level2()
    {
        tutorial.SetActive(true);
        tutorial.GetComponent<TweenPosition>().enabled = true;
        tutorialLBL.text = "Combine 4 like tiles and get a special heart piece! Try matching a heart to see what happens!";
        StartCoroutine(YieldLevel2());
    }
    /// <summary>
    /// Waits 3 seconds, then swaps the piece only if Board.hintActive is set at that moment. If the
    /// flag is false, the cell is left untouched.
    /// </summary>
    IEnumerator YieldLevel2()
    {
        yield return new WaitForSeconds(3);

        if(Board.hintActive)
        {
            print ("level 2, ACTIVATE!");
            // The colour is read before the old piece is destroyed so that the replacement matches
            // it. For example, a colour whose enum value is 2 selects piecesToUse4Match[2].
            PieceColour eColor = Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Type;
            Vector2 currentPosition = GridPositions.GetVector((int)Board.specialSwap.x, (int)Board.specialSwap.y);

            GameObject.Destroy(Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Piece);

            Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Piece = Instantiate(Board.piecesToUse4Match[(int)eColor], new Vector3(currentPosition.x, currentPosition.y, board.zPiecePosition), Quaternion.identity) as GameObject;
            // The new piece is flagged as a hint, and the cell is later marked with
            // bSpecialLevel1. This is how the level 2 piece is told apart from the level 3 one.
            Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].pieceScript.isHint = true;
           

            if (Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y] == null)
            {
                Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y] = new PlayingPiece(null, eColor);
            }
            Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Selected = false;
            Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Piece.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            Board.gridDescriptor[(int)Board.specialSwap.x, (int)Board.specialSwap.y] = 0;
            Board.grid[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Type = TileType.Done;
            Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].bSpecialLevel1 = true;
            Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Type = eColor;
        }
    }

    public void Level3()
    {
        tutorial.SetActive(true);
        tutorial.GetComponent<TweenPosition>().enabled = true;
        tutorialLBL.text = "Combine 5 like tiles and get an EXPLOSION piece! Try matching it with any color to see what happens!";
        StartCoroutine(YieldLevel3());
    }

    /// <summary>
    /// Unlike level 2, this waits only half a second and has no hintActive check, so the swap
    /// always runs. It also ignores the old colour: it always uses piecesToUse5Match[0] and sets
    /// the type to MULTICOLOR.
    /// </summary>
    IEnumerator YieldLevel3()
    {
        yield return new WaitForSeconds(0.5f);
        Vector2 currentPosition = GridPositions.GetVector((int)Board.specialSwap.x, (int)Board.specialSwap.y);
        
        GameObject.Destroy(Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Piece);
        
        Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Piece = Instantiate(Board.piecesToUse5Match[0], new Vector3(currentPosition.x, currentPosition.y, board.zPiecePosition), Quaternion.identity) as GameObject;
        Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].pieceScript.isHint = true;
        Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Selected = false;
        Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Piece.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        Board.gridDescriptor[(int)Board.specialSwap.x, (int)Board.specialSwap.y] = 0;
        Board.grid[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Type = TileType.Done;
        Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].bSpecialLevel2 = true;
        Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y].Type = PieceColour.MULTICOLOR;
    }

    public void Level4()
    {
        tutorial.SetActive(true);
        tutorial.GetComponent<TweenPosition>().enabled = true;
        tutorialLBL.text = "You have to make matches to clear the tiles in this type of level. When you make a match the tile changes. Clear them all to complete the level!";
    }

    void Update()
    {

    }

    /// <summary>
    /// Activates the GameObject holding this script, not the tutorial panel field.
    /// </summary>
    public void EnableTutorial()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides only the panel; the object holding this script stays active.
    /// </summary>
    public void Close()
    {
        tutorial.SetActive(false);
    }
}
