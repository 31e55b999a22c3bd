// Stand-in for the Java bindings of Mono.Android: Java.Lang.Object, the root of every bound class,
// and the Java namespaces the app imports. Dispose releases nothing: the managed object is all there is.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Java.Util
{
    // The namespace is imported but none of its types is used.
    internal static class NamespaceMarker { }
}

namespace Java.Interop
{
    internal static class NamespaceMarker { }
}
