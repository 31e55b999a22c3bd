using System.Collections.Generic;

namespace RenteTo
{
    /// <summary>
    /// Regions of a board from its borders layout, the same string BaseBoardPage.BorderUp draws:
    /// a hex digit a tile whose TileSide bits are the tile's thick sides. A region is the tiles
    /// reached from one another without crossing a thick side.
    /// </summary>
    public static class RegionHelper
    {
        /// <summary>The region of each tile, numbered from 0 in the order of their first tiles.</summary>
        public static int[] FindRegions(string bordersLayout, int boardSize)
        {
            int count = boardSize * boardSize;
            var regions = new int[count];
            for (int i = 0; i < count; i++)
                regions[i] = -1;
            int region = 0;
            for (int start = 0; start < count; start++)
            {
                if (regions[start] >= 0)
                    continue;
                var todo = new Stack<int>();
                regions[start] = region;
                todo.Push(start);
                while (todo.Count > 0)
                {
                    int i = todo.Pop();
                    var sides = (TileSide)BaseBoardPage.ParseCharEsa(bordersLayout[i], 'F');
                    void Reach(TileSide side, bool inside, int next, TileSide back)
                    {
                        if (inside && !sides.HasFlag(side) && regions[next] < 0 &&
                            !((TileSide)BaseBoardPage.ParseCharEsa(bordersLayout[next], 'F')).HasFlag(back))
                        {
                            regions[next] = regions[i];
                            todo.Push(next);
                        }
                    }
                    Reach(TileSide.Left, i % boardSize > 0, i - 1, TileSide.Right);
                    Reach(TileSide.Right, i % boardSize < boardSize - 1, i + 1, TileSide.Left);
                    Reach(TileSide.Top, i >= boardSize, i - boardSize, TileSide.Bottom);
                    Reach(TileSide.Bottom, i < count - boardSize, i + boardSize, TileSide.Top);
                }
                region++;
            }
            return regions;
        }

        /// <summary>The first tile of the tile's region, which keeps the region's state.</summary>
        public static int FindFirstRegionTileIndex(int[] regions, BoardTile tile) =>
            System.Array.IndexOf(regions, regions[tile.Index]);
    }
}
