using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace RenteTo
{
    /// <summary>The images preloaded into ImageHelper.Images.</summary>
    public enum ImageType
    {
        Logo_thin_border_300,
        down1,
        eraser,
    }

    /// <summary>
    /// Loads images from the app's assets. A name is either a path ("Images/TileContent/tree.png")
    /// or the same path flattened ("TileContent_tree.png": the folder under Images, an underscore,
    /// the file); the extension may be left out for a PNG.
    /// </summary>
    public static class ImageHelper
    {
        static readonly Dictionary<string, Bitmap> bitmaps = new Dictionary<string, Bitmap>();
        static IDictionary<ImageType, Drawable> images;

        public static IDictionary<ImageType, Drawable> Images =>
            images ??= Enum.GetValues(typeof(ImageType)).Cast<ImageType>().ToDictionary(t => t, t => LoadImage(Application.Context, t.ToString()));

        public static string AssetPath(string name)
        {
            if (!name.StartsWith("Images/"))
            {
                int folder = name.IndexOf('_');
                name = "Images/" + (folder < 0 ? name : name.Substring(0, folder) + "/" + name.Substring(folder + 1));
            }
            return System.IO.Path.HasExtension(name) ? name : name + ".png";
        }

        public static Bitmap GetBitmapFromDrawable(Context context, string name)
        {
            string path = AssetPath(name);
            if (!bitmaps.TryGetValue(path, out Bitmap bitmap))
            {
                using (var stream = context.Assets.Open(path))
                    bitmap = BitmapFactory.DecodeStream(stream);
                bitmaps[path] = bitmap;
            }
            return bitmap;
        }

        public static BitmapDrawable GetBitmapDrawable(Context context, string name) =>
            new BitmapDrawable(context.Resources, GetBitmapFromDrawable(context, name));

        public static Drawable LoadImage(Context context, string name) => GetBitmapDrawable(context, name);
    }
}
