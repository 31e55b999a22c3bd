using System.Linq;

namespace RenteTo {
	/// <summary>The way a thermometer runs from its bulb; the value is its quarter turns from Up.</summary>
	public enum Direction {
		Up = 0,
		Right = 1,
		Down = 2,
		Left = 3,
	}

	public partial class ThermometersBoardPage {
		/// <summary>
		/// Mercury rises from the bulb without gaps. Once the tap has set the tile, a filled tile
		/// fills every cell between it and its bulb, and an emptied one empties the filled cells
		/// beyond it, as the tile now shows. Each change is a move of its own, so undo takes it back.
		/// </summary>
		void UpdateTileThermometer(BoardTile tile) {
			int id = (int)tile.Tag / 100, step = (int)tile.Tag % 100;
			bool filled = tile.CurrentContentType == BoardTileContentType.Image;
			bool changed = false;

			foreach (BoardTile other in tiles.Where(t => t.Tag is int tag && tag / 100 == id)) {
				int otherStep = (int)other.Tag % 100;
				bool otherFilled = other.CurrentContentType == BoardTileContentType.Image;
				if (filled && otherStep < step && !otherFilled) {
					puzzleStatus.Add(other.SelectImage());
					changed = true;
				} else if (!filled && otherStep > step && otherFilled) {
					puzzleStatus.Add(other.SelectContentType(tile.CurrentContentType));
					changed = true;
				}
			}

			if (changed) {
				CheckWinning();
			}
		}
	}
}
