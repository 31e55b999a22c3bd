namespace RenteTo
{
    /// <summary>How much of the screen the large-number games give the board: the whole width, or room beside it for the number picker.</summary>
    public enum LargeBoardInterfaceLevel
    {
        BoardOnly = 0,
        Spinner = 1,
    }

    /// <summary>Where the picker moves after a number is placed: one step, or on past the numbers already placed, up or down.</summary>
    public enum AutoAdvanceMode
    {
        Manual = 0,
        Up,
        Down,
    }

    public enum VerticalDirection
    {
        Up,
        Down,
    }
}
