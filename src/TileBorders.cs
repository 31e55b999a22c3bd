/*
 * Holds the widths of a tile's four side lines. Three preset widths exist both as float constants
 * and as an enum, which Width maps back to a width. The static properties build a new uniform
 * instance on each read.
 */
namespace RenteTo
{
    /// <summary>The widths, in design units, of the lines on a tile's four sides.</summary>
    public class TileBorders
    {
        public enum Thickness
        {
            MinThickness,
            MidThickness,
            ThickThickness,
        }

        public const float MinThickness = 0.5f;
        public const float MidThickness = 1.5f;
        public const float ThickThickness = 3f;

        /// <summary>
        /// The double is narrowed to float and used for all four sides.
        /// </summary>
        public TileBorders(double all) : this((float)all, (float)all, (float)all, (float)all)
        {
        }

        public TileBorders(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }

        /// <summary>
        /// Each read returns a new instance, so changing its sides leaves later reads unchanged.
        /// </summary>
        public static TileBorders MinTileBorders => new TileBorders(MinThickness);

        public static TileBorders NoTileBorders => new TileBorders(0);

        /// <summary>
        /// Any value but ThickThickness and MidThickness, even one outside the enum, gives
        /// MinThickness, so Width((Thickness)7) is 0.5.
        /// </summary>
        public static float Width(Thickness thickness) =>
            thickness == Thickness.ThickThickness ? ThickThickness : thickness == Thickness.MidThickness ? MidThickness : MinThickness;
    }
}
