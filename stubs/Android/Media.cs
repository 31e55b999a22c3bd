// Stand-in for Android.Media: a player only reports the asset it was given to play.
using Android.Content.Res;
using Android.Runtime;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        string source;

        public void SetDataSource(AssetFileDescriptor afd) => source = afd.FileName;

        public void Prepare()
        {
        }

        public void Start() => Host.Report("sound: " + source);
    }
}
