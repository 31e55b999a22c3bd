using Android.Graphics.Drawables;

namespace RenteTo
{
    /// <summary>One item a tile can show, or one of its background layers.</summary>
    public class BoardTileContent
    {
        public BoardTileContentType ContentType { get; set; }
        public string Text { get; set; }
        public string ImageKey { get; set; }
        public ContentBrush Brush { get; set; }
        public FillShape Shape { get; set; }
        public float SizeRatio { get; set; } = 1f;
        public float Opacity { get; set; } = 1f;
        public float ImageZoom { get; set; } = 1f;
        public bool IsFixed { get; set; }

        /// <summary>The picture, loaded from ImageKey when first drawn unless one is set.</summary>
        public Drawable Image { get; set; }
    }
}
