using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;

namespace RenteTo
{
    /// <summary>
    /// One puzzle of a game, from Assets/Puzzles/&lt;GameType&gt;.txt: a puzzle a line, its fields
    /// separated by tabs. Field 0 is the puzzle's number, field 1 its board size, the rest what
    /// the game's page reads.
    /// </summary>
    public class GamePuzzle
    {
        public const char FieldSeparator = '\t';

        GamePuzzle(GameType gameType, int internalPuzzleIndex, string[] details)
        {
            GameType = gameType;
            InternalPuzzleIndex = internalPuzzleIndex;
            Details = details;
        }

        public GameType GameType { get; }

        /// <summary>The puzzle's place among its game's puzzles, from 0.</summary>
        public int InternalPuzzleIndex { get; }

        public string[] Details { get; }

        public string Number => Details[0];

        public int BoardSize => int.Parse(Details[1]);

        public static List<GamePuzzle> Load(Context context, GameType gameType)
        {
            using (var reader = new StreamReader(context.Assets.Open("Puzzles/" + gameType + ".txt")))
                return reader.ReadToEnd().Split('\n')
                    .Select(line => line.TrimEnd('\r'))
                    .Where(line => line.Length > 0)
                    .Select((line, i) => new GamePuzzle(gameType, i, line.Split(FieldSeparator)))
                    .ToList();
        }
    }
}
