// The five colours come first (GameManager picks kill effects 0 to 4 by them); the rest never match.
public enum PieceColour { RED, ORANGE, YELLOW, GREEN, BLUE, MULTICOLOR, INGREDIENT }

public enum TileType { Done, ToClear }
