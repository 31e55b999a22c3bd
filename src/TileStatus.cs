using System.Collections.Generic;

namespace RenteTo
{
    /// <summary>
    /// A snapshot of one tile: the unit of the undo history and of saved progress. A status made
    /// by a move carries the tile's status before it, which undo restores.
    /// </summary>
    public class TileStatus
    {
        public TileStatus(BoardTile tile) : this(tile, null)
        {
        }

        public TileStatus(BoardTile tile, TileStatus previous)
        {
            TileIndex = tile.Index;
            ContentIndex = tile.ContentIndex;
            PreviousStatus = previous;
            tile.SaveState(this);
        }

        /// <summary>A status read back from saved progress.</summary>
        internal TileStatus(int tileIndex, int contentIndex)
        {
            TileIndex = tileIndex;
            ContentIndex = contentIndex;
        }

        public int TileIndex { get; }
        public int ContentIndex { get; }
        public object ExtraValue { get; set; }
        public TileStatus PreviousStatus { get; set; }

        /// <summary>The text of the tile's editable item.</summary>
        internal string EditableText { get; set; }

        /// <summary>The characters noted in the tile.</summary>
        internal string NoteText { get; set; }

        /// <summary>What a kind of tile keeps beside its content, such as the state of its sides.</summary>
        internal object TileState { get; set; }
    }

    /// <summary>The moves of a board, in order, and how many of them were undone.</summary>
    public class PuzzleStatus : List<TileStatus>
    {
        public int UndoCount { get; set; }
    }
}
