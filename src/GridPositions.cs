using UnityEngine;

// Cells are one unit apart from (0, 0): x is the column, y the row from the bottom.
public static class GridPositions
{
	public static Vector2 GetVector(int x, int y)
	{
		return new Vector2(x, y);
	}

	// The cell nearest to a world point.
	public static int CellX(Vector3 p) { return (int)System.Math.Floor(p.x + 0.5f); }
	public static int CellY(Vector3 p) { return (int)System.Math.Floor(p.y + 0.5f); }
}
