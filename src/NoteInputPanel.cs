namespace RenteTo
{
    /// <summary>The panel of characters a player notes in a tile.</summary>
    public class NoteInputPanel
    {
        public NoteInputPanel(string availableNoteChars)
        {
            AvailableNoteChars = availableNoteChars;
        }

        public string AvailableNoteChars { get; set; }
    }
}
