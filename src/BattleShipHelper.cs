namespace RenteTo
{
    /// <summary>
    /// The letters of ship pieces in battleship records: X a middle piece (square), O a one-tile
    /// ship (circle), L, R, U and D the ends pointing left, right, up and down. '.' and 'W' are sea.
    /// </summary>
    public static class BattleShipHelper
    {
        public static FillShape GetFillShapeFromLetter(char letter) => letter switch
        {
            'O' => FillShape.Circle,
            'L' => FillShape.LeftEnding,
            'R' => FillShape.RightEnding,
            'U' => FillShape.UpEnding,
            'D' => FillShape.DownEnding,
            _ => FillShape.Square,
        };

        /// <summary>Whether the tile shows what the solution letter asks: sea, or that ship piece.</summary>
        public static bool CompareLetterAndShipPiece(BoardTile tile, char solutionLetter)
        {
            bool ship = tile.CurrentContentType == BoardTileContentType.FullSure;
            if (solutionLetter == '.' || solutionLetter == 'W')
                return !ship;
            return ship && tile.GetCurrentFullShape() == GetFillShapeFromLetter(solutionLetter);
        }
    }
}
