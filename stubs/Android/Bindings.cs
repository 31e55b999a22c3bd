// Stand-in for the bindings the app imports beside Mono.Android: Google Play services (ads,
// games, common), the AutoFitTextView binding (Grantland.Widget, AutoFitText) and ObraVel.
// Only what the app calls is here; ads never load.
using Android.Widget;

namespace Grantland.Widget
{
    /// <summary>Shrinks a text view's text to fit its width on Android; here the text keeps its size.</summary>
    public class AutofitHelper : Java.Lang.Object
    {
        AutofitHelper()
        {
        }

        public static AutofitHelper Create(TextView view) => new AutofitHelper();
    }
}

namespace AutoFitText
{
    internal static class NamespaceMarker { }
}

namespace ObraVel
{
    internal static class NamespaceMarker { }
}

namespace Android.Gms.Ads.Interstitial
{
    internal static class NamespaceMarker { }
}

namespace Android.Gms.Games.Request
{
    internal static class NamespaceMarker { }
}

namespace Android.Gms.Common
{
    internal static class NamespaceMarker { }
}

namespace Android.Gms.Extensions
{
    internal static class NamespaceMarker { }
}

namespace Android.Text
{
    internal static class NamespaceMarker { }
}

namespace Android.Webkit
{
    internal static class NamespaceMarker { }
}
