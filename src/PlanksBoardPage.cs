/*
 * Builds a square board of border-path tiles on which the player marks borders, and paints wood
 * planks over finished three-tile pieces. The puzzle details give a layout, where 'O' marks a nail
 * head, and a solution with one character per tile. The wood backgrounds are never stored.
 * FillPlanks rebuilds them from the current borders after load, after each border tap, and after
 * undo or restart. CheckSolution compares each tile's marked path with the solution in row-major
 * order and stops at the first mismatch.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.Media;
using System.Linq;

using AutoFitText;

namespace RenteTo
{
	[Activity (ScreenOrientation=ScreenOrientation.Sensor)]			
	public class PlanksBoardPage : BorderPathBaseBoardPage
	{
		public PlanksBoardPage() : base(GameType.Planks) 
		{
			allowBoardBorderTaps = false;
            // Undo and restart change borders without a border tap, so both handlers rerun
            // FillPlanks to bring the wood backgrounds back in line.
            UndoFired += PlanksBoardPage_UndoFired;
            RestartFired += PlanksBoardPage_RestartFired;
		}

		string woodH = "Images/TileContent/wood_horizontal.jpg";
		string woodV = "Images/TileContent/wood_vertical.jpg";

        protected override void OnPuzzleLoadCompleted()
        {
            // FillPlanks runs after the base load so it reads the board as the load left it.
            base.OnPuzzleLoadCompleted();
			FillPlanks();
        }

        private void PlanksBoardPage_UndoFired(object sender, EventArgs e)
        {
			FillPlanks();
        }

        private void PlanksBoardPage_RestartFired(object sender, EventArgs e)
        {
            FillPlanks();
        }

        protected override void SetupBoard()
		{
			// Index 2 is the layout read by CreateBoardTile and FillPlanks, and index 3 is the
			// solution read by CheckSolution.
			initialSetup = puzzleDetails[2];
			solutionString = puzzleDetails[3];

			tileWidth = MiddleBarView.Frame.Width / boardSize;

			SetupBoardGrid(boardSize, 0);

			int counter = 0;
			BoardTile newTile = null;

			for (int i = 0; i < boardSize; i++)
			{
				for (int j = 0; j < boardSize; j++)
				{
					// The counter runs from 0 to boardSize²−1 in row-major order, so tiles[i *
					// boardSize + j] in FillPlanks and CheckSolution is the tile at row i, column
					// j.
					newTile = CreateBoardTile(counter);
					AddTileToBoardGrid(newTile, i, j);
					counter++;
				}
			}

			DrawOuterBorder();
		}

		protected override BoardTile CreateBoardTile(int tileIndex)
		{
			BorderPathBoardTile newTile = new BorderPathBoardTile(this, tileWidth, tileIndex, ContentBrush.Accent, 0.6f);
			// Handlers run in subscription order, so tile_BorderTapped runs before the planks are
			// refilled. Because the delegate returns a value, the caller receives the last
			// handler's result, which here is always true.
			newTile.BorderTapped += tile_BorderTapped;
            newTile.BorderTapped += plankTile_BorderTapped;
			newTile.RestoreBorderTriggered += tile_RestoreBorderTriggered;

			newTile.SetBorder(TileBorders.MinTileBorders); //сразу ставим невидимые границы

			// A nail matters later because FillPlanks paints a plank only when at least one of its
			// three tiles has one.
			if (initialSetup[tileIndex] == 'O')
            {
                newTile.SetBackgroundItem2(BoardTileContentType.Image, image: "Images/TileContent/nail_head.png");
			}

			tiles.Add(newTile);
			return newTile;
		}

		protected bool plankTile_BorderTapped(BorderPathBoardTile sender, TileSide tapPosition)
		{
			FillPlanks();
			return true;
		}

		/// <summary>
		/// Проверка решения
		/// </summary>
		protected override bool CheckSolution(bool highlightError)
		{
			if (String.IsNullOrEmpty(solutionString))
				return false;

			for (int i = 0; i < boardSize * boardSize; i++)
			{
				BorderPathBoardTile tl = (BorderPathBoardTile)tiles[i];

				// ParseCharEsa, called with 'F', turns the solution character into an integer that
				// must equal the tile's TileSide cast to int. One mismatch fails the whole check.
				int solValue = ParseCharEsa(solutionString[i], 'F');

				if (solValue != (int)tl.MarkedBorderPath)
				{
					if (highlightError)
					{
						HighlightError(tl);
						// The planks are refilled right after HighlightError so the wood matches
						// the tile as it now stands.
						FillPlanks();
					}
					return false;
				}
			}

			return true;
		}

		private void FillPlanks()
		{
			// This list holds the tiles claimed by a plank in this call. A tile joins at most one
			// plank, and every tile left off the list loses its background at the end.
			List<BorderPathBoardTile> planksWithBg = new List<BorderPathBoardTile>(); //список регионов с картинками

			for (int i = 0; i < boardSize; i++)
			{
				for (int j = 0; j < boardSize; j++)
				{
					BorderPathBoardTile tl = (BorderPathBoardTile)tiles[i * boardSize + j];

			        //horizontal
			        if (j < boardSize - 2)
			        {
						BorderPathBoardTile tl11 = (BorderPathBoardTile)tiles[i * boardSize + j + 1];
						BorderPathBoardTile tl12 = (BorderPathBoardTile)tiles[i * boardSize + j + 2];

						// A horizontal plank is three tiles whose marked paths read Right, Left
						// and RightLong from left to right.
						if (tl.MarkedBorderPath == TileSide.Right && tl11.MarkedBorderPath == TileSide.Left && tl12.MarkedBorderPath == TileSide.RightLong)
						{
							if (initialSetup[tl.Index] == 'O' || initialSetup[tl11.Index] == 'O' || initialSetup[tl12.Index] == 'O')
							{
		                        // A triple that overlaps an already claimed tile is skipped whole,
		                        // so the first match in scan order wins.
		                        if (!planksWithBg.Contains(tl) && !planksWithBg.Contains(tl11) && !planksWithBg.Contains(tl12))
		                        {
		                            if (tl.BackgroundContentType != BoardTileContentType.Image)
		                            {
		                                tl.SetBackgroundItem(BoardTileContentType.Image, "", woodH, opacity: 1 / 1f, isFixed: true);
		                            }
		                            if (tl11.BackgroundContentType != BoardTileContentType.Image)
		                            {
		                                tl11.SetBackgroundItem(BoardTileContentType.Image, "", woodH, opacity: 1/ 1f, isFixed: true);
		                            }
		                            if (tl12.BackgroundContentType != BoardTileContentType.Image)
		                            {
		                                tl12.SetBackgroundItem(BoardTileContentType.Image, "", woodH, opacity: 1/ 1f, isFixed: true);
		                            }
		                            planksWithBg.Add(tl);
		                            planksWithBg.Add(tl11);
		                            planksWithBg.Add(tl12);
		                        }
							}
						}
					}
				}
			}

            // The vertical pass runs after the horizontal one and shares its claim list. Where two
            // planks overlap, the horizontal one is painted.
            for (int i = 0; i < boardSize; i++)
			{
				for (int j = 0; j < boardSize; j++)
				{
					BorderPathBoardTile tl = (BorderPathBoardTile)tiles[i * boardSize + j];

			        //vertical
                    if (i < boardSize - 2)
                    {
						BorderPathBoardTile tl11 = (BorderPathBoardTile)tiles[(i+1) * boardSize + j];
						BorderPathBoardTile tl12 = (BorderPathBoardTile)tiles[(i+2) * boardSize + j];

                        // A vertical plank reads Bottom, Top and BottomLong from top to bottom and
                        // needs a nail, just as a horizontal one does.
                        if (tl.MarkedBorderPath == TileSide.Bottom && tl11.MarkedBorderPath == TileSide.Top && tl12.MarkedBorderPath == TileSide.BottomLong)
                        {
							if (initialSetup[tl.Index] == 'O' || initialSetup[tl11.Index] == 'O' || initialSetup[tl12.Index] == 'O')
							{
		                        if (!planksWithBg.Contains(tl) && !planksWithBg.Contains(tl11) && !planksWithBg.Contains(tl12))
		                        {
		                            if (tl.BackgroundContentType != BoardTileContentType.Image)
		                            {
		                                tl.SetBackgroundItem(BoardTileContentType.Image, "", woodV, opacity: 1/ 1f, isFixed: true);
		                            }
		                            if (tl11.BackgroundContentType != BoardTileContentType.Image)
		                            {
		                                tl11.SetBackgroundItem(BoardTileContentType.Image, "", woodV, opacity: 1/ 1f, isFixed: true);
		                            }
		                            if (tl12.BackgroundContentType != BoardTileContentType.Image)
		                            {
		                                tl12.SetBackgroundItem(BoardTileContentType.Image, "", woodV, opacity: 1 / 1f, isFixed: true);
		                            }
		                            planksWithBg.Add(tl);
		                            planksWithBg.Add(tl11);
		                            planksWithBg.Add(tl12);
		                        }
							}
                        }
                    }
				}
			}

            // Any tile not claimed this time is reset to EmptyUndefined, which clears wood left
            // over from a plank that no longer matches. Tiles already at EmptyUndefined are
            // skipped.
            for (int i = 0; i < tiles.Count; i++)
            {
                if (!planksWithBg.Contains(tiles[i]))
                {
                    if (tiles[i].BackgroundContentType != BoardTileContentType.EmptyUndefined)
                    {
                        tiles[i].SetBackgroundItem(BoardTileContentType.EmptyUndefined, isFixed: true);
                    }
                }
            }
		}
	}

}
