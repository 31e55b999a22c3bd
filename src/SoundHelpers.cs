using Android.App;
using Android.Media;

namespace RenteTo
{
    public static class SoundHelpers
    {
        /// <summary>Plays Assets/Sounds/&lt;sound&gt;.mp3 through the asset's file descriptor, as a MediaPlayer reads an app's asset.</summary>
        public static void PlaySound(SoundType sound)
        {
            using (var asset = Application.Context.Assets.OpenFd("Sounds/" + sound + ".mp3"))
            {
                var player = new MediaPlayer();
                player.SetDataSource(asset);
                player.Prepare();
                player.Start();
            }
        }
    }
}
