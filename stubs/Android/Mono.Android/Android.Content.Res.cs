// Stand-in for Mono.Android's Android.Content.Res namespace: Resources (strings, string arrays,
// colours, dimensions and drawable ids from the app's resource files, the display metrics and
// configuration), the AssetManager reading {ResourcesDir}/../Assets, and ColorStateList.
using System;
using System.IO;
using System.Linq;
using Android.StandIn;

namespace Android.Content.Res
{
    /// <summary>
    /// The app's resources: values read from {HostState.ResourcesDir}/values/*.xml by resource id.
    /// </summary>
    public partial class Resources : Java.Lang.Object
    {
        private static readonly Resources AppResourcesInstance = new Resources();

        /// <summary>
        /// Creates the resources object of the app.
        /// </summary>
        public Resources()
        {
        }

        /// <summary>
        /// The app's resources (what Context.Resources returns for any context).
        /// </summary>
        public static Resources ForContext(Context context)
        {
            return AppResourcesInstance;
        }

        /// <summary>
        /// The system's resources (Android's own; here the same values and metrics).
        /// </summary>
        public static Resources System { get; } = new Resources();

        /// <summary>
        /// The screen's size and density.
        /// </summary>
        public Android.Util.DisplayMetrics DisplayMetrics => Android.Util.DisplayMetrics.Screen;

        /// <summary>
        /// The current configuration (locale, orientation…).
        /// </summary>
        public Configuration Configuration { get; } = new Configuration();

        /// <summary>
        /// The app's assets.
        /// </summary>
        public AssetManager Assets => AssetManager.Instance;

        /// <summary>
        /// The string resource's value.
        /// </summary>
        public string GetString(int id)
        {
            return AppResources.GetString(id);
        }

        /// <summary>
        /// The string resource's value as text.
        /// </summary>
        public Java.Lang.ICharSequence GetTextFormatted(int id)
        {
            return new Java.Lang.String(AppResources.GetString(id));
        }

        /// <summary>
        /// The string resource's value.
        /// </summary>
        public string GetText(int id)
        {
            return AppResources.GetString(id);
        }

        /// <summary>
        /// The string array resource's items.
        /// </summary>
        public string[] GetStringArray(int id)
        {
            return AppResources.GetArray(id);
        }

        /// <summary>
        /// The integer array resource's items.
        /// </summary>
        public int[] GetIntArray(int id)
        {
            return AppResources.GetArray(id).Select(int.Parse).ToArray();
        }

        /// <summary>
        /// The colour resource's value.
        /// </summary>
        public Android.Graphics.Color GetColor(int id)
        {
            return new Android.Graphics.Color(AppResources.GetColor(id));
        }

        /// <summary>
        /// The colour resource's value (the theme is not used).
        /// </summary>
        public Android.Graphics.Color GetColor(int id, Theme theme)
        {
            return GetColor(id);
        }

        /// <summary>
        /// The colour resource as a state list.
        /// </summary>
        public ColorStateList GetColorStateList(int id)
        {
            return ColorStateList.ValueOf(GetColor(id));
        }

        /// <summary>
        /// The dimension resource's value in pixels.
        /// </summary>
        public float GetDimension(int id)
        {
            return AppResources.GetDimension(id, DisplayMetrics);
        }

        /// <summary>
        /// The dimension resource's value in whole pixels.
        /// </summary>
        public int GetDimensionPixelSize(int id)
        {
            return (int)Math.Round(GetDimension(id));
        }

        /// <summary>
        /// The drawable resource (drawables are ids only).
        /// </summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            return Android.Graphics.Drawables.Drawable.FromResourceId(id);
        }

        /// <summary>
        /// The drawable resource (the theme is not used).
        /// </summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme)
        {
            return GetDrawable(id);
        }

        /// <summary>
        /// The id of the named resource of the type ("id", "string"…), or 0.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            return AppResources.GetId(defType, name);
        }

        /// <summary>
        /// The name of the resource ("package:type/entry").
        /// </summary>
        public string GetResourceName(int resid)
        {
            return AppResources.AppAssemblyName + ":" + AppResources.GetKind(resid) + "/" + AppResources.GetName(resid);
        }

        /// <summary>
        /// The entry name of the resource.
        /// </summary>
        public string GetResourceEntryName(int resid)
        {
            return AppResources.GetName(resid);
        }

        /// <summary>
        /// Opens a raw resource ({ResourcesDir}/raw/NAME.*).
        /// </summary>
        public Stream OpenRawResource(int id)
        {
            string name = AppResources.GetName(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            string dir = Path.Combine(HostState.ResourcesDir, "raw");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            return File.OpenRead(file ?? throw new NotFoundException("File res/raw/" + name + " not found"));
        }

        /// <summary>
        /// A theme's attribute values.
        /// </summary>
        public sealed partial class Theme : Java.Lang.Object
        {
        }

        /// <summary>
        /// Thrown when a resource doesn't exist.
        /// </summary>
        public partial class NotFoundException : Exception
        {
            /// <summary>
            /// Creates the exception.
            /// </summary>
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    /// <summary>
    /// The device configuration.
    /// </summary>
    public partial class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// The font scale.
        /// </summary>
        public float FontScale { get; set; } = 1f;

        /// <summary>
        /// The screen orientation (1 portrait, 2 landscape).
        /// </summary>
        public int Orientation { get; set; } = 1;
    }

    /// <summary>
    /// The app's bundled assets, read from {HostState.ResourcesDir}/../Assets.
    /// </summary>
    public sealed partial class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        private AssetManager()
        {
        }

        private static string Root => Path.GetFullPath(Path.Combine(HostState.ResourcesDir, "..", "Assets"));

        /// <summary>
        /// Opens the asset.
        /// </summary>
        public Stream Open(string fileName)
        {
            string path = Path.Combine(Root, fileName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(fileName);
            }
            return File.OpenRead(path);
        }

        /// <summary>
        /// Opens the asset as a file slice.
        /// </summary>
        public AssetFileDescriptor OpenFd(string fileName)
        {
            string path = Path.Combine(Root, fileName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(fileName);
            }
            return new AssetFileDescriptor(path, 0, new FileInfo(path).Length);
        }

        /// <summary>
        /// The names of the assets in the folder (empty when it doesn't exist).
        /// </summary>
        public string[] List(string path)
        {
            string dir = Path.Combine(Root, path ?? "");
            return Directory.Exists(dir)
                ? Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).ToArray()
                : new string[0];
        }
    }

    /// <summary>
    /// A slice of a file (an asset inside the package).
    /// </summary>
    public partial class AssetFileDescriptor : Java.Lang.Object
    {
        /// <summary>
        /// Creates the descriptor of the file slice.
        /// </summary>
        public AssetFileDescriptor(string path, long startOffset, long length)
        {
            Path = path;
            StartOffset = startOffset;
            Length = length;
        }

        /// <summary>
        /// The file's path (stand-in host).
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// The file descriptor.
        /// </summary>
        public Java.IO.FileDescriptor FileDescriptor => Java.IO.FileDescriptor.ForPath(Path);

        /// <summary>
        /// Where the slice starts.
        /// </summary>
        public long StartOffset { get; }

        /// <summary>
        /// The slice's length.
        /// </summary>
        public long Length { get; }

        /// <summary>
        /// Closes the descriptor.
        /// </summary>
        public void Close()
        {
        }
    }

    /// <summary>
    /// Colours by view state.
    /// </summary>
    public partial class ColorStateList : Java.Lang.Object
    {
        private ColorStateList(int defaultColor)
        {
            DefaultColor = defaultColor;
        }

        /// <summary>
        /// The colour of the default state.
        /// </summary>
        public int DefaultColor { get; }

        /// <summary>
        /// A list with one colour.
        /// </summary>
        public static ColorStateList ValueOf(Android.Graphics.Color color)
        {
            return new ColorStateList(color.ToArgb());
        }
    }
}
