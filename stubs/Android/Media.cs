// Stand-in for Android.Media: a player only reports the sound it was asked to play.
using Android.Content;
using Android.Runtime;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        Android.Net.Uri uri;

        public static MediaPlayer Create(Context context, Android.Net.Uri uri) => new MediaPlayer { uri = uri };

        public void Start() => Host.Report("sound: " + uri);

        public void Release()
        {
        }
    }
}
