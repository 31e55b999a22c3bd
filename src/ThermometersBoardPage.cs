/*
 * Runs a thermometer puzzle: a square grid is covered by thermometers, each cell can be marked
 * filled or empty, and hints sit in an extra row and column. OnCreate loads the three thermometer
 * part images in empty and filled forms and makes three rotated copies of each. That gives twelve
 * images of each kind, which OnDestroy disposes. SetupBoard parses thermometers and hints, places
 * hint tiles along the bottom row and right column, and creates one tile per thermometer cell with
 * the image for its part and direction. The tile list is then sorted by index for CheckSolution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace RenteTo {
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public partial class ThermometersBoardPage : BaseBoardPage {
        /// <summary>
        /// Hint texts: the first boardSize are the column hints under the grid, the next boardSize
        /// the row hints to its right.
        /// </summary>
        private string[] borderHints;

        /// <summary>
        /// Index is part plus 3 times the rotation step: parts 0, 1 and 2 are a thermometer's
        /// first, middle and last cell, and steps 0 to 3 are 0, 90, 180 and 270 degrees.
        /// </summary>
        private BitmapDrawable[] emptyImages = new BitmapDrawable[12];
        private BitmapDrawable[] filledImages = new BitmapDrawable[12];

        private List<Thermometer> thermometers = new List<Thermometer>();

        public ThermometersBoardPage() : base(GameType.Thermometers, " ?") {
			hasQuickInputPanel = false;
		}

		protected override void OnCreate(Bundle savedInstanceState) {
			base.OnCreate(savedInstanceState);

			Init();
		}

		protected override void OnDestroy() {
			base.OnDestroy();

			for (int i = 0; i < 12; i++) {
				emptyImages[i].Dispose();
				filledImages[i].Dispose();
			}
		}

        private void Init() {
            System.GC.Collect();
            
			//Load images and rotations
            emptyImages[0] = ImageHelper.GetBitmapDrawable(this, "TileContent_thermometer1A.png");
            emptyImages[1] = ImageHelper.GetBitmapDrawable(this, "TileContent_thermometer2A.png");
            emptyImages[2] = ImageHelper.GetBitmapDrawable(this, "TileContent_thermometer3A.png");

            filledImages[0] = ImageHelper.GetBitmapDrawable(this, "TileContent_thermometer1B.png");
            filledImages[1] = ImageHelper.GetBitmapDrawable(this, "TileContent_thermometer2B.png");
            filledImages[2] = ImageHelper.GetBitmapDrawable(this, "TileContent_thermometer3B.png");
			
			// Rotated copies go to j + 3*i, e.g. the middle part turned 180 degrees (i 2, j 1)
			// lands at index 7.
			for(int i = 1; i <= 3; i++) {
				for (int j = 0; j < 3; j++) {
					Matrix matrix = new Matrix();
					matrix.PostRotate(90 * i);

					Bitmap image = emptyImages[j].Bitmap;
					Bitmap rotatedBitmap = Bitmap.CreateBitmap(image, 0, 0, image.Width, image.Height, matrix, true);
					emptyImages[j + 3 * i] = new BitmapDrawable(Resources, rotatedBitmap);
					rotatedBitmap.Dispose();

					image = filledImages[j].Bitmap;
					rotatedBitmap = Bitmap.CreateBitmap(image, 0, 0, image.Width, image.Height, matrix, true);
					filledImages[j + 3 * i] = new BitmapDrawable(Resources, rotatedBitmap);
					rotatedBitmap.Dispose();

					matrix.Dispose();
				}
			}
		}

		protected override void SetupBoard() {
			//Setup thermometers
			string thermometerString = puzzleDetails[2];
            // Each comma-separated entry is one thermometer written as "start|direction|length".
            string[] thermometerStrings = thermometerString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in thermometerStrings) {
                Thermometer therm = new Thermometer(s);
                thermometers.Add(therm);
            }

			string borderHintsStr = puzzleDetails[3];
			borderHints = borderHintsStr.Split(new char[] { '|' }, StringSplitOptions.None);
            
            //Solution
            solutionString = puzzleDetails[4];

			//Compute tile width
			int nbTile = boardSize + 1;
			// One extra row and column hold the hints, so each tile is a (boardSize + 1)th of the
			// bar width.
			tileWidth = (float)MiddleBarView.Frame.Width / nbTile;

			//Add board grid to Activity
			SetupBoardGrid(nbTile);

			int tileIndex = 0;
			int rowY = 0;
			BoardTile boardTile = null;

			//Bottom
			for (int i = 0; i < nbTile - 1; i++) {
				// Hint tiles are placed in the grid but not added to tiles, so tiles holds only
				// thermometer cells.
				boardTile = CreateOuterBoardTile(tileIndex, borderHints[i]);
				AddTileToBoardGrid(boardTile, nbTile  - 1, i);
			}

			//Right
			for (int i = 0; i < nbTile - 1; i++) {
				boardTile = CreateOuterBoardTile(tileIndex, borderHints[i + boardSize]);
				AddTileToBoardGrid(boardTile, i, nbTile  - 1);
				rowY++;
			}

            foreach (Thermometer thermometer in thermometers) {
                CreateThermometerTiles(thermometer);
            }

            // Thermometer tiles were added in thermometer order; sorting by Index makes tiles[i]
            // the cell at grid index i, which CheckSolution relies on, provided the thermometers
            // cover each cell once.
            tiles.Sort((BoardTile b1, BoardTile b2) => b1.Index - b2.Index);
		}

        private void CreateThermometerTiles(Thermometer thermometer) {
			//Create thermometer
			BoardTile boardTile;
			// The first cell takes part 0, the last part 2 and any cell between them part 1; a
			// one-cell thermometer gets part 0.
			for (int i = 0; i < thermometer.length; i++) {

				int nbPart;
				if (i == 0) {
					nbPart = 0;
				} else if (i == thermometer.length - 1) {
					nbPart = 2;
				} else {
					nbPart = 1;
				}

                int nextPositionIndex;
                // The direction picks the step between cells and the rotation offset: Up moves
                // back one row per cell with no offset, while Right adds 3, Down adds 6 and Left
                // adds 9. Example: boardSize 5, start 22, Up, length 3 gives cells 22, 17 and 12
                // in column 2.
                switch (thermometer.direction) {
                    case Direction.Up:
                        nextPositionIndex = thermometer.startPosition - (i * boardSize);
                        break;
                    case Direction.Right:
                        nextPositionIndex = thermometer.startPosition + (i);
						nbPart += 3;
						break;

                    case Direction.Down:
                        nextPositionIndex = thermometer.startPosition + (i * boardSize);
						nbPart += 6;
						break;

                    case Direction.Left:
                        nextPositionIndex = thermometer.startPosition - (i);
						nbPart += 9;
						break;

                    default:
                        throw new Exception();
				}

                boardTile = CreateBoardTile(nextPositionIndex, emptyImages[nbPart], filledImages[nbPart]);
				// tile_Tapped was subscribed first in CreateBoardTile, so this handler runs after
				// the tile's own state change.
				boardTile.Tapped += thermometerTile_Tapped;
				// Encodes the thermometer id and the cell's place along it, e.g. thermometer 2,
				// cell 1 gives 201.
				boardTile.Tag = thermometer.id * 100 + i;
				boardTile.BorderThickness = new TileBorders(SizeHelper.ValueOf(0.5f));
				tiles.Add(boardTile);

				int row = nextPositionIndex / boardSize;
				int column = nextPositionIndex % boardSize;

				AddTileToBoardGrid(boardTile, row, column);

			}
		}
		
		/// <summary>
		/// Create a tile for the the element boundary (out of the main grid)
		/// </summary>
		/// <returns>The outer board tile.</returns>
		/// <param name="tileIndex">Tile index.</param>
		private BoardTile CreateOuterBoardTile(int tileIndex, string outerBoardFixedValue) {
			BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);

			// A "." hint shows as a blank.
			if (outerBoardFixedValue == ".") {
				outerBoardFixedValue = " "; //Empty char
			}

			boardTile.AddPossibleContent(BoardTileContentType.TextFixed, outerBoardFixedValue, brush: ContentBrush.Subtle);
			boardTile.CycleContent();

			boardTile.SetBorder(TileBorders.NoTileBorders);
			boardTile.FadeIn();
			return boardTile;
        }

        protected BoardTile CreateBoardTile(int tileIndex, BitmapDrawable emptyImage, BitmapDrawable filledImage) {
            BoardTile boardTile = new BoardTile(this, tileWidth, tileIndex);

            // The empty thermometer image stays as the background; the tap cycle is undefined, the
            // empty mark, then the filled image on top.
            BoardTileContent backgroundTileContent = boardTile.SetBackgroundItem(BoardTileContentType.Image, null, brush: ContentBrush.Normal);
            backgroundTileContent.Image = emptyImage;

			boardTile.AddPossibleContent(BoardTileContentType.EmptyUndefined);
			boardTile.AddPossibleContent(BoardTileContentType.EmptySure, brush: ContentBrush.Subtle);

			BoardTileContent filledTileContent = boardTile.AddPossibleContent(BoardTileContentType.Image);
            filledTileContent.Image = filledImage;

			boardTile.Tapped += tile_Tapped;
            return boardTile;
        }

		protected override bool CheckSolution(bool highlightError) {

            if (string.IsNullOrEmpty(solutionString)) {
                return false;
            }

            for (int i = 0; i < boardSize * boardSize; i++) {
				BoardTile boardTile = tiles[i];

				// Only a tile showing the filled image counts as filled and must match 'X'; every
				// other state must match '.'.
				if (boardTile.CurrentContentType == BoardTileContentType.Image) {
					if (solutionString[i] != 'X') {
						if (highlightError) {
							HighlightError(boardTile);
						}

						return false;
					}
				} else {
					if (solutionString[i] != '.') {
						if (highlightError) {
							HighlightError(boardTile);
						}

						return false;
					}
				}
			}

			return true;
		}

		protected override void HighlightError(BoardTile tile) {
			TileStatus tileStatus;

			// Any solution character other than 'X' is treated as empty.
			if (solutionString[tile.Index] == 'X') {
				tileStatus = tile.SelectImage();
			} else {
				tileStatus = tile.SelectEmptySure();
			}

			puzzleStatus.Add(tileStatus);

            tile.Blink();
		}

		void thermometerTile_Tapped(object sender, EventArgs e) {
			UpdateTileThermometer((BoardTile)sender);
		}

		private class Thermometer {
            public int id;
            /// <summary>
            /// Static, so ids keep counting up across every Thermometer created in the process
            /// rather than restarting per board.
            /// </summary>
            private static int idCounter;

			public int startPosition;
			public Direction direction;
			public int length;

            public Thermometer(string tString) {
                id = idCounter++;
                // Fields are parsed in order: start position, direction as the Direction enum's
                // numeric value, and length.
                string[] thermString = tString.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                startPosition = int.Parse(thermString[0]);
                direction = (Direction)int.Parse(thermString[1]);
                length = int.Parse(thermString[2]);
            }
		}
	}
}
