using Android.Graphics;

namespace RenteTo
{
    /// <summary>A drawing path the app builds point by point.</summary>
    public class CustomPath : Path
    {
    }
}
