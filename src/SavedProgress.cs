/*
 * Keeps each puzzle's move history as JSON in the private "Progress" settings file, under a key of
 * the puzzle's game type and internal index. Save turns each TileStatus and its PreviousStatus
 * chain into nested SavedStatus objects, and Load rebuilds them in the same order along with the
 * undo count. Object-typed values pass through Encode and Decode as tagged strings, so only
 * strings, ints, enums and arrays of enums of this assembly can be stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Android.Content;

namespace RenteTo
{
    /// <summary>
    /// The moves made on each puzzle, kept in the settings when the page is left and replayed
    /// when it opens again: the TileStatus history, each status with the one before it.
    /// </summary>
    public static class SavedProgress
    {
        const string SettingsName = "Progress";

        /// <summary>
        /// These properties are public with setters so that System.Text.Json can write and read
        /// them. Previous nests the whole earlier chain inside each move.
        /// </summary>
        sealed class SavedStatus
        {
            public int Tile { get; set; }
            public int Content { get; set; }
            public string Editable { get; set; }
            public string Note { get; set; }
            public string Extra { get; set; }
            public string State { get; set; }
            public SavedStatus Previous { get; set; }
        }

        sealed class SavedBoard
        {
            public int UndoCount { get; set; }
            public List<SavedStatus> Moves { get; set; }
        }

        /// <summary>
        /// Index 3 of a game type gives that type's name followed by "_3", so one entry exists for
        /// each puzzle.
        /// </summary>
        static string Key(GamePuzzle puzzle) => puzzle.GameType + "_" + puzzle.InternalPuzzleIndex;

        public static void Save(Context context, GamePuzzle puzzle, PuzzleStatus history)
        {
            // An ExtraValue or TileState of an unsupported type makes Encode throw here, before
            // anything is written.
            var board = new SavedBoard { UndoCount = history.UndoCount, Moves = history.Select(ToSaved).ToList() };
            context.GetSharedPreferences(SettingsName, FileCreationMode.Private).Edit()
                .PutString(Key(puzzle), JsonSerializer.Serialize(board))
                .Commit();
        }

        /// <summary>The saved moves of the puzzle, oldest first, and how many were undone; none when nothing is saved.</summary>
        public static (List<TileStatus> Moves, int UndoCount) Load(Context context, GamePuzzle puzzle)
        {
            // A missing key returns null, which leads to an empty history with no undone moves.
            string json = context.GetSharedPreferences(SettingsName, FileCreationMode.Private).GetString(Key(puzzle), null);
            if (json == null)
                return (new List<TileStatus>(), 0);
            var board = JsonSerializer.Deserialize<SavedBoard>(json);
            return (board.Moves.Select(FromSaved).ToList(), board.UndoCount);
        }

        /// <summary>
        /// The recursion follows PreviousStatus until it reaches null, so a long chain becomes a
        /// deeply nested object.
        /// </summary>
        static SavedStatus ToSaved(TileStatus status) => status == null ? null : new SavedStatus
        {
            Tile = status.TileIndex,
            Content = status.ContentIndex,
            Editable = status.EditableText,
            Note = status.NoteText,
            Extra = Encode(status.ExtraValue),
            State = Encode(status.TileState),
            Previous = ToSaved(status.PreviousStatus),
        };

        static TileStatus FromSaved(SavedStatus saved) => saved == null ? null : new TileStatus(saved.Tile, saved.Content)
        {
            EditableText = saved.Editable,
            NoteText = saved.Note,
            ExtraValue = Decode(saved.Extra),
            TileState = Decode(saved.State),
            PreviousStatus = FromSaved(saved.Previous),
        };

        /// <summary>A value a status keeps: a string "s:text", an int "i:5", an enum "e:Type:5", an array of enums "a:Type:0,1".</summary>
        static string Encode(object value) => value switch
        {
            null => null,
            string text => "s:" + text,
            int number => "i:" + number,
            Enum item => "e:" + item.GetType().FullName + ":" + Convert.ToInt32(item),
            Array items => "a:" + items.GetType().GetElementType().FullName + ":" + string.Join(",", items.Cast<object>().Select(Convert.ToInt32)),
            _ => throw new NotSupportedException("A tile status keeps no " + value.GetType()),
        };

        static object Decode(string text)
        {
            if (text == null)
                return null;
            // The first two characters are the tag and its colon, so "i:5" leaves "5".
            string body = text.Substring(2);
            switch (text[0])
            {
                case 's': return body;
                case 'i': return int.Parse(body);
            }
            // The last colon splits the type name from the values. "e:Kind:5" gives the name
            // "Kind" and the value "5", and the name is looked up only in this assembly.
            int colon = body.LastIndexOf(':');
            Type type = typeof(SavedProgress).Assembly.GetType(body.Substring(0, colon));
            string values = body.Substring(colon + 1);
            if (text[0] == 'e')
                return Enum.ToObject(type, int.Parse(values));
            // An empty value list gives a zero-length array. Splitting "" would yield one empty
            // item, which int.Parse rejects.
            var numbers = values.Length == 0 ? new string[0] : values.Split(',');
            var array = Array.CreateInstance(type, numbers.Length);
            for (int i = 0; i < numbers.Length; i++)
                array.SetValue(Enum.ToObject(type, int.Parse(numbers[i])), i);
            return array;
        }
    }
}
