// Stand-in for Silverlight's Application and Deployment, and the resource lookup behind
// LoadComponent, navigation and GetResourceStream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Resources;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; internal set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
        public SilverlightHost Host { get; } = new SilverlightHost();
        UIElement rootVisual;

        public Application() { Current = this; }

        public UIElement RootVisual
        {
            get => rootVisual;
            set
            {
                rootVisual = value;
                value?.GoLive();
            }
        }

        public static void LoadComponent(object component, Uri resourceLocator) => Xaml.XamlLoader.LoadComponent(component, resourceLocator);

        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            var s = PhoneStandIn.Resources.Open(uriResource, Current?.GetType().Assembly);
            // Every call, found or not, stores the requested string in PhoneHost.LastResourceName,
            // a side effect Silverlight's GetResourceStream does not have.
            PhoneStandIn.PhoneHost.LastResourceName = uriResource.OriginalString;
            return s == null ? null : new StreamResourceInfo(s, null);
        }

        internal bool RaiseUnhandled(Exception e)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(e);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class SilverlightHost
    {
        public Interop.Settings Settings { get; } = new Interop.Settings();
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
        public ApplicationUnhandledExceptionEventArgs(Exception e) { ExceptionObject = e; }
    }

    public class Deployment : DependencyObject
    {
        public static Deployment Current { get; } = new Deployment();
    }
}

namespace System.Windows.Interop
{
    public class Settings { public bool EnableFrameRateCounter { get; set; } }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public Stream Stream { get; }
        public string ContentType { get; }
        public StreamResourceInfo(Stream stream, string contentType) { Stream = stream; ContentType = contentType; }
    }
}

namespace PhoneStandIn
{
    /// <summary>Finds what a pack URI names: "/Asm;component/path" in that assembly, else a path in the app.</summary>
    internal static class Resources
    {
        internal static (Assembly, string) Locate(Uri uri, Assembly fallback)
        {
            var s = uri.OriginalString;
            var q = s.IndexOf('?');
            if (q >= 0) s = s.Substring(0, q);
            s = s.TrimStart('/');
            var comp = s.IndexOf(";component/", StringComparison.Ordinal);
            if (comp >= 0)
                return (Assembly.Load(s.Substring(0, comp)), s.Substring(comp + 11));
            return (fallback ?? System.Windows.Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly(), s);
        }

        internal static Stream Open(Uri uri, Assembly fallback)
        {
            var (asm, path) = Locate(uri, fallback);
            var stream = asm?.GetManifestResourceStream(path);
            if (stream != null) return stream;
            var file = Path.Combine(AppContext.BaseDirectory, path);
            return File.Exists(file) ? File.OpenRead(file) : null;
        }

        internal static bool Exists(Uri uri, Assembly fallback) { using var s = Open(uri, fallback); return s != null; }

        internal static (XDocument, Assembly) ReadXaml(Uri uri, Assembly fallback)
        {
            var (asm, _) = Locate(uri, fallback);
            using var s = Open(uri, fallback) ?? throw new InvalidOperationException("No XAML resource " + uri.OriginalString);
            return (XDocument.Load(s), asm);
        }
    }
}
