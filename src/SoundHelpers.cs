using Android.App;
using Android.Media;

namespace RenteTo
{
    public static class SoundHelpers
    {
        public static void PlaySound(SoundType sound) =>
            MediaPlayer.Create(Application.Context, Android.Net.Uri.Parse("file:///android_asset/Sounds/" + sound + ".mp3"))?.Start();
    }
}
