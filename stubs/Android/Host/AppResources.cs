// Stand-in for the Android resource system (aapt's compiled resources): maps the app's
// `Resource.*` constants to their names by reflection, reads the resource XML files under
// HostState.ResourcesDir (layout/, menu/, values/) and resolves `@kind/name` references.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace Android.StandIn
{
    /// <summary>
    /// The app's resources by name and id, and its values (strings, colours, arrays, dimensions).
    /// </summary>
    public static class AppResources
    {
        /// <summary>
        /// The XML namespace of android: attributes.
        /// </summary>
        public const string AndroidNs = "http://schemas.android.com/apk/res/android";

        private const string AppNs = "http://schemas.android.com/apk/res-auto";
        private const string ToolsNs = "http://schemas.android.com/tools";

        private static readonly object Gate = new object();
        private static Dictionary<string, Dictionary<string, int>> idsByKind;
        private static Dictionary<int, (string Kind, string Name)> namesById;
        private static Values values;

        /// <summary>
        /// The name of the app's assembly, whose `Resource` class gives the ids.
        /// </summary>
        public static string AppAssemblyName { get; set; } = "quabeRa";

        /// <summary>
        /// The id of the resource of the kind ("layout", "id", "string", "color", "drawable",
        /// "array", "menu", "raw", …) with the name, or 0 when there is none. The app's own
        /// resources come first, then Android's (Android.Resource).
        /// </summary>
        public static int GetId(string kind, string name)
        {
            Load();
            return idsByKind.TryGetValue(kind.ToLowerInvariant(), out var byName) && byName.TryGetValue(name, out int id) ? id : 0;
        }

        /// <summary>
        /// The name of the resource with the id (e.g. "btnLogin" for a Resource.Id value), or null.
        /// </summary>
        public static string GetName(int id)
        {
            Load();
            return namesById.TryGetValue(id, out var entry) ? entry.Name : null;
        }

        /// <summary>
        /// The kind of the resource with the id (e.g. "id", "layout"), or null.
        /// </summary>
        public static string GetKind(int id)
        {
            Load();
            return namesById.TryGetValue(id, out var entry) ? entry.Kind : null;
        }

        /// <summary>
        /// Reads the XML file of the resource with the id from its folder ("layout", "menu", …).
        /// </summary>
        public static XElement LoadXml(string folder, int resId)
        {
            string name = GetName(resId) ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resId.ToString("x"));
            return LoadXml(folder, name);
        }

        /// <summary>
        /// Reads {ResourcesDir}/FOLDER/NAME.xml; android:, app: and tools: prefixes need no declaration.
        /// </summary>
        public static XElement LoadXml(string folder, string name)
        {
            string path = Path.Combine(HostState.ResourcesDir, folder, name + ".xml");
            if (!File.Exists(path))
            {
                throw new Android.Content.Res.Resources.NotFoundException("File res/" + folder + "/" + name + ".xml not found (" + path + ")");
            }
            return ReadXml(path);
        }

        private static XElement ReadXml(string path)
        {
            var names = new XmlNamespaceManager(new NameTable());
            names.AddNamespace("android", AndroidNs);
            names.AddNamespace("app", AppNs);
            names.AddNamespace("tools", ToolsNs);
            var context = new XmlParserContext(null, names, null, XmlSpace.None);
            using var stream = File.OpenRead(path);
            using var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }, context);
            return XElement.Load(reader);
        }

        /// <summary>
        /// The value of the element's android: (or unprefixed) attribute with the local name, or null.
        /// </summary>
        public static string Attr(XElement e, string localName)
        {
            return (e.Attribute(XName.Get(localName, AndroidNs)) ?? e.Attribute(localName))?.Value;
        }

        /// <summary>
        /// The id that a reference such as "@+id/x", "@id/x", "@drawable/x" or "@android:id/x" names
        /// (0 when null, not a reference or unknown).
        /// </summary>
        public static int ResolveReference(string reference)
        {
            if (reference == null || !reference.StartsWith("@"))
            {
                return 0;
            }
            string r = reference.TrimStart('@', '+');
            bool android = r.StartsWith("android:");
            if (android)
            {
                r = r.Substring("android:".Length);
            }
            int slash = r.IndexOf('/');
            if (slash < 0)
            {
                return 0;
            }
            string kind = r.Substring(0, slash);
            string name = r.Substring(slash + 1);
            if (android)
            {
                return AndroidId(kind, name);
            }
            int id = GetId(kind, name);
            return id != 0 ? id : AndroidId(kind, name);
        }

        /// <summary>
        /// Resolves a text attribute: "@string/x" gives the string's value, anything else itself.
        /// </summary>
        public static string ResolveText(Android.Content.Context context, string value)
        {
            if (value == null || !value.StartsWith("@") || value.StartsWith("@null"))
            {
                return value != null && value.StartsWith("\\@") ? value.Substring(1) : value;
            }
            int id = ResolveReference(value);
            return id == 0 ? value : GetString(id);
        }

        /// <summary>
        /// The value of the string resource with the id ("@string/x" references followed).
        /// </summary>
        public static string GetString(int id)
        {
            string name = GetName(id);
            if (name != null && LoadValues().Strings.TryGetValue(name, out string s))
            {
                return FollowString(s, 0);
            }
            throw new Android.Content.Res.Resources.NotFoundException("String resource ID #0x" + id.ToString("x") + (name != null ? " (" + name + ")" : ""));
        }

        /// <summary>
        /// The items of the string or integer array resource with the id.
        /// </summary>
        public static string[] GetArray(int id)
        {
            string name = GetName(id);
            if (name != null && LoadValues().Arrays.TryGetValue(name, out List<string> items))
            {
                return items.Select(i => FollowString(i, 0)).ToArray();
            }
            throw new Android.Content.Res.Resources.NotFoundException("Array resource ID #0x" + id.ToString("x") + (name != null ? " (" + name + ")" : ""));
        }

        /// <summary>
        /// The ARGB value of the colour resource with the id ("@color/x" references followed).
        /// </summary>
        public static int GetColor(int id)
        {
            string name = GetName(id);
            if (name != null && LoadValues().Colors.TryGetValue(name, out string c))
            {
                return ParseColorValue(c, 0);
            }
            if (id == Android.Resource.Color.White)
            {
                return unchecked((int)0xFFFFFFFF);
            }
            if (id == Android.Resource.Color.Black)
            {
                return unchecked((int)0xFF000000);
            }
            if (id == Android.Resource.Color.Transparent)
            {
                return 0;
            }
            throw new Android.Content.Res.Resources.NotFoundException("Color resource ID #0x" + id.ToString("x") + (name != null ? " (" + name + ")" : ""));
        }

        /// <summary>
        /// The value in pixels of the dimension resource with the id ("16dp", "14sp", "2px").
        /// </summary>
        public static float GetDimension(int id, Android.Util.DisplayMetrics metrics)
        {
            string name = GetName(id);
            if (name != null && LoadValues().Dimens.TryGetValue(name, out string d))
            {
                return ParseDimension(d, metrics);
            }
            throw new Android.Content.Res.Resources.NotFoundException("Dimension resource ID #0x" + id.ToString("x") + (name != null ? " (" + name + ")" : ""));
        }

        /// <summary>
        /// Converts "16dp", "14sp", "2px" or "3" to pixels.
        /// </summary>
        public static float ParseDimension(string d, Android.Util.DisplayMetrics metrics)
        {
            d = d.Trim();
            string number = new string(d.TakeWhile(ch => char.IsDigit(ch) || ch == '.' || ch == '-').ToArray());
            if (!float.TryParse(number, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v))
            {
                return 0;
            }
            string unit = d.Substring(number.Length);
            return unit switch
            {
                "dp" or "dip" => v * metrics.Density,
                "sp" => v * metrics.ScaledDensity,
                _ => v,
            };
        }

        private static string FollowString(string s, int depth)
        {
            if (depth < 10 && s.StartsWith("@string/"))
            {
                string target = s.Substring("@string/".Length);
                if (LoadValues().Strings.TryGetValue(target, out string next))
                {
                    return FollowString(next, depth + 1);
                }
            }
            return s;
        }

        private static int ParseColorValue(string c, int depth)
        {
            c = c.Trim();
            if (depth < 10 && c.StartsWith("@color/") && LoadValues().Colors.TryGetValue(c.Substring("@color/".Length), out string next))
            {
                return ParseColorValue(next, depth + 1);
            }
            if (c.StartsWith("@android:color/"))
            {
                return GetColor(AndroidId("color", c.Substring("@android:color/".Length)));
            }
            return Android.Graphics.Color.ParseColor(c).ToArgb();
        }

        private static int AndroidId(string kind, string name)
        {
            Type holder = typeof(Android.Resource).GetNestedType(char.ToUpperInvariant(kind[0]) + kind.Substring(1));
            if (holder == null)
            {
                return 0;
            }
            string wanted = name.Replace("_", "");
            FieldInfo field = holder.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => string.Equals(f.Name, wanted, StringComparison.OrdinalIgnoreCase));
            return field != null ? (int)field.GetRawConstantValue() : 0;
        }

        private static void Load()
        {
            lock (Gate)
            {
                if (idsByKind != null)
                {
                    return;
                }
                var byKind = new Dictionary<string, Dictionary<string, int>>();
                var byId = new Dictionary<int, (string, string)>();
                Type app = FindAppResourceClass();
                foreach (Type holder in new[] { app, typeof(Android.Resource) })
                {
                    if (holder == null)
                    {
                        continue;
                    }
                    foreach (Type kindType in holder.GetNestedTypes())
                    {
                        string kind = kindType.Name.ToLowerInvariant();
                        if (kind == "styleable")
                        {
                            continue;
                        }
                        if (!byKind.TryGetValue(kind, out var names))
                        {
                            names = new Dictionary<string, int>();
                            byKind[kind] = names;
                        }
                        foreach (FieldInfo f in kindType.GetFields(BindingFlags.Public | BindingFlags.Static))
                        {
                            if (f.FieldType != typeof(int))
                            {
                                continue;
                            }
                            int value = f.IsLiteral ? (int)f.GetRawConstantValue() : (int)f.GetValue(null);
                            names.TryAdd(f.Name, value);
                            byId.TryAdd(value, (kind, f.Name));
                        }
                    }
                }
                namesById = byId;
                idsByKind = byKind;
            }
        }

        private static Type FindAppResourceClass()
        {
            Assembly asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == AppAssemblyName);
            if (asm == null)
            {
                try
                {
                    asm = Assembly.Load(AppAssemblyName);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return asm.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested && t.Namespace == AppAssemblyName)
                ?? asm.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested);
        }

        private static Values LoadValues()
        {
            lock (Gate)
            {
                if (values != null)
                {
                    return values;
                }
                var v = new Values();
                string dir = Path.Combine(HostState.ResourcesDir, "values");
                if (Directory.Exists(dir))
                {
                    foreach (string file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                    {
                        foreach (XElement e in ReadXml(file).Elements())
                        {
                            string name = (string)e.Attribute("name");
                            if (name == null)
                            {
                                continue;
                            }
                            switch (e.Name.LocalName)
                            {
                                case "string":
                                    v.Strings[name] = Unescape(e.Value);
                                    break;
                                case "color":
                                    v.Colors[name] = e.Value.Trim();
                                    break;
                                case "dimen":
                                    v.Dimens[name] = e.Value.Trim();
                                    break;
                                case "string-array":
                                case "integer-array":
                                case "array":
                                    v.Arrays[name] = e.Elements().Where(i => i.Name.LocalName == "item").Select(i => Unescape(i.Value)).ToList();
                                    break;
                            }
                        }
                    }
                }
                values = v;
                return v;
            }
        }

        private static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
            {
                s = s.Substring(1, s.Length - 2);
            }
            return s.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n").Replace("\\@", "@");
        }

        private sealed class Values
        {
            public readonly Dictionary<string, string> Strings = new Dictionary<string, string>();
            public readonly Dictionary<string, string> Colors = new Dictionary<string, string>();
            public readonly Dictionary<string, string> Dimens = new Dictionary<string, string>();
            public readonly Dictionary<string, List<string>> Arrays = new Dictionary<string, List<string>>();
        }
    }
}
