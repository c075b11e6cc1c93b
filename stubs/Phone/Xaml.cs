// Stand-in for Silverlight's XAML parser (Application.LoadComponent, XamlReader), styles,
// templates, resources, bindings and the phone's theme resources. Only what the suite's XAML uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public string Name { get; }
        public ContentPropertyAttribute(string name) { Name = name; }
    }
}

namespace System.Windows
{
    [ContentProperty("Setters")]
    public class Style : DependencyObject
    {
        public Type TargetType { get; set; }
        public Style BasedOn { get; set; }
        public List<SetterBase> Setters { get; } = new List<SetterBase>();
        public Style() { }
        public Style(Type targetType) { TargetType = targetType; }

        internal void ApplyTo(DependencyObject target, bool onlyUnset = true)
        {
            BasedOn?.ApplyTo(target, onlyUnset);
            foreach (var s in Setters.OfType<Setter>())
            {
                var prop = Xaml.XamlLoader.FindProperty(target.GetType(), s.Property);
                if (prop == null) continue;
                if (prop is DependencyProperty dp && onlyUnset && target.values.ContainsKey(dp) && !(s.Property == "Template")) continue;
                PropertyPath.Set(target, prop, Xaml.XamlValues.Convert(s.Value, PropertyPath.TypeOf(prop)));
            }
        }
    }

    public abstract class SetterBase : DependencyObject { }
    public class Setter : SetterBase
    {
        /// <summary>
        /// Property is a plain name here and is resolved against each target's type when the style
        /// is applied, whereas in Silverlight Setter.Property holds a DependencyProperty.
        /// </summary>
        public string Property { get; set; }
        public object Value { get; set; }
    }

    public class ResourceDictionary : DependencyObject, IEnumerable
    {
        readonly Dictionary<object, object> items = new Dictionary<object, object>();
        public List<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();
        Uri source;
        public Uri Source
        {
            get => source;
            set { source = value; MergedDictionaries.Add((ResourceDictionary)Xaml.XamlLoader.LoadResource(value, null)); }
        }
        /// <summary>
        /// Adding a key that is already present replaces the old value here, where Silverlight's
        /// ResourceDictionary.Add throws.
        /// </summary>
        public void Add(object key, object value) => items[key] = value;
        public void Remove(object key) => items.Remove(key);
        public bool Contains(object key) => TryGet(key, out _);
        public int Count => items.Count;
        public object this[object key] { get => TryGet(key, out var v) ? v : null; set => items[key] = value; }
        internal bool TryGet(object key, out object value)
        {
            if (items.TryGetValue(key, out value)) return true;
            foreach (var m in MergedDictionaries) if (m.TryGet(key, out value)) return true;
            return false;
        }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public abstract class FrameworkTemplate : DependencyObject
    {
        internal XElement content;
        internal Xaml.XamlLoader.Ctx outer;
        internal DependencyObject Build(FrameworkElement templatedParent)
        {
            if (content == null) return null;
            var ctx = new Xaml.XamlLoader.Ctx { Assembly = outer?.Assembly, Resources = outer?.Resources.ToList() ?? new List<ResourceDictionary>(), TemplatedParent = templatedParent };
            var root = Xaml.XamlLoader.Create(content, ctx) as DependencyObject;
            if (root is FrameworkElement fe) fe.NameScope = ctx.Scope;
            foreach (var sb in ctx.Storyboards) sb.nameScope ??= root as FrameworkElement;
            return root;
        }
    }

    public class ControlTemplate : FrameworkTemplate
    {
        public Type TargetType { get; set; }
        internal DependencyObject LoadContent(FrameworkElement templatedParent) => Build(templatedParent);
    }

    public class DataTemplate : FrameworkTemplate
    {
        public DependencyObject LoadContent() => Build(null);
        internal DependencyObject LoadContent(FrameworkElement _) => Build(null);
    }

    /// <summary>Default styles from each assembly's Themes/generic.xaml.</summary>
    internal static class Themes
    {
        static readonly Dictionary<Assembly, ResourceDictionary> generic = new Dictionary<Assembly, ResourceDictionary>();

        internal static Style DefaultStyle(Type t)
        {
            if (!generic.TryGetValue(t.Assembly, out var dict))
            {
                var uri = new Uri("/" + t.Assembly.GetName().Name + ";component/Themes/generic.xaml", UriKind.Relative);
                dict = PhoneStandIn.Resources.Exists(uri, null) ? (ResourceDictionary)Xaml.XamlLoader.LoadResource(uri, null) : new ResourceDictionary();
                generic[t.Assembly] = dict;
            }
            return dict.TryGet(t, out var s) ? s as Style : null;
        }

        /// <summary>The resources the phone itself gives every app.</summary>
        internal static readonly ResourceDictionary Phone = Build();

        /// <summary>
        /// Each theme resource here has one fixed value (white foreground on a black background,
        /// one accent brush), whereas on a phone these resources follow the theme and accent colour
        /// the user has chosen.
        /// </summary>
        static ResourceDictionary Build()
        {
            var d = new ResourceDictionary();
            var white = new SolidColorBrush(Colors.White);
            foreach (var n in new[] { "Normal", "Light", "SemiLight", "SemiBold" }) d.Add("PhoneFontFamily" + n, new FontFamily("Segoe WP " + n));
            var sizes = new Dictionary<string, double> { ["Small"] = 18.667, ["Normal"] = 20, ["Medium"] = 22.667, ["MediumLarge"] = 25.333, ["Large"] = 32, ["ExtraLarge"] = 42.667, ["ExtraExtraLarge"] = 72, ["Huge"] = 186.667 };
            foreach (var s in sizes) d.Add("PhoneFontSize" + s.Key, s.Value);
            d.Add("PhoneForegroundBrush", white);
            d.Add("PhoneBackgroundBrush", new SolidColorBrush(Colors.Black));
            d.Add("PhoneContrastBackgroundBrush", white);
            d.Add("PhoneContrastForegroundBrush", new SolidColorBrush(Colors.Black));
            d.Add("PhoneAccentBrush", new SolidColorBrush(Color.FromArgb(255, 27, 161, 226)));
            d.Add("PhoneSubtleBrush", new SolidColorBrush(Color.FromArgb(153, 255, 255, 255)));
            d.Add("PhoneDisabledBrush", new SolidColorBrush(Color.FromArgb(102, 255, 255, 255)));
            d.Add("PhoneBorderBrush", new SolidColorBrush(Color.FromArgb(191, 255, 255, 255)));
            d.Add("PhoneChromeBrush", new SolidColorBrush(Color.FromArgb(255, 31, 31, 31)));
            d.Add("PhoneTextBoxBrush", new SolidColorBrush(Color.FromArgb(191, 255, 255, 255)));
            d.Add("PhoneHorizontalMargin", new Thickness(12, 0, 12, 0));
            d.Add("PhoneMargin", new Thickness(12));
            d.Add("PhoneTouchTargetOverhang", new Thickness(12));
            foreach (var (name, size) in new[] { ("Normal", 20.0), ("Title1", 72), ("Title2", 32), ("Title3", 20), ("Large", 32), ("ExtraLarge", 42.667), ("Small", 18.667), ("Subtle", 20), ("Accent", 20), ("Group", 32) })
            {
                // These styles set only FontSize and Margin, whereas the phone's styles of the
                // same names also set font family and foreground.
                var style = new Style(typeof(TextBlock));
                style.Setters.Add(new Setter { Property = "FontSize", Value = size });
                style.Setters.Add(new Setter { Property = "Margin", Value = new Thickness(12, 0, 12, 0) });
                d.Add("PhoneText" + name + "Style", style);
            }
            return d;
        }
    }
}

namespace System.Windows.Data
{
    /// <summary>{Binding Path}: a path on the element's inherited DataContext.</summary>
    internal sealed class Binding
    {
        /// <summary>
        /// Only a path is kept here, whereas Silverlight's Binding also carries Mode, Source,
        /// ElementName, Converter and the other binding settings.
        /// </summary>
        public PropertyPath Path;
    }

    /// <summary>Evaluates bindings against the data context.</summary>
    internal static class Bind
    {
        internal static void Update(FrameworkElement host, object target, object prop, Binding b)
        {
            object value = host.DataContext;
            if (value == null) return;
            var path = b.Path?.Path;
            if (!string.IsNullOrEmpty(path))
                foreach (var part in path.Split('.'))
                {
                    if (value == null) break;
                    var dp = value is DependencyObject ? DependencyProperty.Find(value.GetType(), part) : null;
                    value = dp != null ? ((DependencyObject)value).GetValue(dp) : value.GetType().GetProperty(part)?.GetValue(value);
                }
            if (PropertyPath.TypeOf(prop) == typeof(string) && value != null && !(value is string)) value = value.ToString();
            PropertyPath.Set(target, prop, value);
        }

        internal static void Refresh(UIElement e, bool deep = true)
        {
            if (e is FrameworkElement fe)
                foreach (var (t, p, b) in fe.bindings.ToList()) Update(fe, t, p, b);
            if (deep) foreach (var c in e.VisualChildren) Refresh(c);
        }
    }
}

namespace System.Windows.Xaml
{
    internal static class XamlTypes
    {
        internal const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        internal const string X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] DefaultNamespaces =
        {
            "System.Windows.Controls", "System.Windows.Shapes", "System.Windows", "System.Windows.Media",
            "System.Windows.Media.Animation", "System.Windows.Controls.Primitives",
            "System.Windows.Documents", "System.Windows.Input",
        };
        static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

        internal static Type FindDefault(string name)
        {
            foreach (var ns in DefaultNamespaces)
            {
                var t = typeof(UIElement).Assembly.GetType(ns + "." + name);
                if (t != null) return t;
            }
            return null;
        }

        internal static Type Resolve(XName name, Assembly local)
        {
            var key = name.NamespaceName + "|" + name.LocalName;
            if (cache.TryGetValue(key, out var t)) return t;
            if (name.NamespaceName == Presentation || name.NamespaceName == "") t = FindDefault(name.LocalName);
            else if (name.NamespaceName.StartsWith("clr-namespace:"))
            {
                var parts = name.NamespaceName.Substring(14).Split(';');
                var full = parts[0] + "." + name.LocalName;
                var asmName = parts.Length > 1 ? parts[1].Replace("assembly=", "") : null;
                Assembly asm = null;
                if (asmName != null) try { asm = Assembly.Load(asmName); } catch (IOException) { }
                t = asm?.GetType(full) ?? local?.GetType(full) ?? typeof(UIElement).Assembly.GetType(full)
                    ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(full)).FirstOrDefault(x => x != null);
            }
            if (t == null) throw new InvalidOperationException("Unknown XAML type " + name);
            cache[key] = t;
            return t;
        }
    }

    internal static class XamlLoader
    {
        internal sealed class Ctx
        {
            public object Root;
            public Assembly Assembly;
            public Dictionary<string, object> Scope = new Dictionary<string, object>();
            public List<ResourceDictionary> Resources = new List<ResourceDictionary>();
            public FrameworkElement TemplatedParent;
            public FrameworkElement Current;
            public List<Storyboard> Storyboards = new List<Storyboard>();
        }

        internal static void LoadComponent(object component, Uri uri)
        {
            var (doc, asm) = PhoneStandIn.Resources.ReadXaml(uri, component.GetType().Assembly);
            var ctx = new Ctx { Root = component, Assembly = asm };
            if (component is FrameworkElement fe) fe.NameScope = ctx.Scope;
            if (component is Application app) ctx.Resources.Add(app.Resources);
            Fill(component, doc.Root, ctx);
            foreach (var sb in ctx.Storyboards) sb.nameScope ??= component as FrameworkElement;
        }

        internal static object LoadResource(Uri uri, Assembly fallback)
        {
            var (doc, asm) = PhoneStandIn.Resources.ReadXaml(uri, fallback);
            return Create(doc.Root, new Ctx { Assembly = asm });
        }

        internal static object Create(XElement e, Ctx ctx)
        {
            var type = XamlTypes.Resolve(e.Name, ctx.Assembly);
            if (typeof(FrameworkTemplate).IsAssignableFrom(type))
            {
                var tpl = (FrameworkTemplate)Activator.CreateInstance(type);
                tpl.content = e.Elements().FirstOrDefault(c => !c.Name.LocalName.Contains("."));
                tpl.outer = ctx;
                var tt = (string)e.Attribute("TargetType");
                if (tt != null && tpl is ControlTemplate ct) ct.TargetType = ResolveTypeName(tt, e, ctx);
                Name(tpl, e, ctx);
                return tpl;
            }
            object obj;
            if (type == typeof(string) || type.IsValueType)
                return XamlValues.Convert(e.Value, type);
            obj = Activator.CreateInstance(type);
            if (ctx.Root == null) ctx.Root = obj;
            Fill(obj, e, ctx);
            return obj;
        }

        static void Name(object obj, XElement e, Ctx ctx)
        {
            var name = (string)e.Attribute(XName.Get("Name", XamlTypes.X)) ?? (obj is FrameworkElement ? (string)e.Attribute("Name") : null);
            if (name == null) return;
            ctx.Scope[name] = obj;
            if (obj is FrameworkElement fe) fe.Name = name;
            else if (obj is VisualState vs) vs.Name = name;
            else if (obj is VisualStateGroup vg) vg.Name = name;
        }

        internal static void Fill(object obj, XElement e, Ctx ctx)
        {
            Name(obj, e, ctx);
            var fe = obj as FrameworkElement;
            var outerCurrent = ctx.Current;
            if (fe != null) { ctx.Current = fe; if (ctx.TemplatedParent != null) fe.templatedParent = ctx.TemplatedParent; }
            if (obj is Storyboard sb) ctx.Storyboards.Add(sb);
            if (obj is Style style && e.Attribute("TargetType") != null) style.TargetType = ResolveTypeName((string)e.Attribute("TargetType"), e, ctx);

            var pushed = 0;
            // Resources first, so the element's own attributes and children can refer to them.
            foreach (var pe in e.Elements().Where(c => c.Name.LocalName.EndsWith(".Resources")))
            {
                var dict = fe != null ? fe.Resources : obj is Application app ? app.Resources : null;
                if (dict == null) continue;
                ctx.Resources.Add(dict); pushed++;
                foreach (var item in pe.Elements()) AddResource(dict, item, ctx);
            }
            if (obj is ResourceDictionary rd)
            {
                ctx.Resources.Add(rd); pushed++;
            }

            foreach (var a in e.Attributes())
            {
                if (a.IsNamespaceDeclaration || a.Name.NamespaceName == XamlTypes.X) continue;
                var ns = a.Name.NamespaceName;
                if (ns != "" && !ns.StartsWith("clr-namespace:") && ns != XamlTypes.Presentation) continue;
                if (obj is Style && a.Name.LocalName == "TargetType") continue;
                if (a.Name.LocalName == "Name" && obj is FrameworkElement) continue;
                SetMember(obj, a.Name.LocalName, a.Value, ns == "" ? e.GetDefaultNamespace().NamespaceName : ns, e, ctx);
            }

            var contentProp = ContentPropertyOf(obj.GetType());
            foreach (var node in e.Nodes())
            {
                if (node is XElement c)
                {
                    if (c.Name.LocalName.EndsWith(".Resources")) continue;
                    if (c.Name.LocalName.Contains("."))
                    {
                        var dot = c.Name.LocalName.IndexOf('.');
                        var ownerName = c.Name.LocalName.Substring(0, dot);
                        var propName = c.Name.LocalName.Substring(dot + 1);
                        var values = c.Nodes().Select(n => n is XElement ce ? Create(ce, ctx) : n is XText t && t.Value.Trim() != "" ? t.Value.Trim() : null).Where(v => v != null).ToList();
                        var ownerType = XamlTypes.Resolve(XName.Get(ownerName, c.Name.NamespaceName), ctx.Assembly);
                        if (ownerType.IsInstanceOfType(obj)) SetMember(obj, propName, values, null, c, ctx);
                        else SetAttached(obj, ownerType, propName, values, ctx);
                    }
                    else if (obj is ResourceDictionary dict) AddResource(dict, c, ctx);
                    else
                    {
                        var value = Create(c, ctx);
                        if (contentProp == null) throw new InvalidOperationException(obj.GetType().Name + " has no content property");
                        SetMember(obj, contentProp, new List<object> { value }, null, c, ctx);
                    }
                }
                else if (node is XText text && text.Value.Trim() != "" && contentProp != null)
                {
                    if (obj is TextBlock tb) tb.Text = text.Value.Trim();
                    else SetMember(obj, contentProp, text.Value.Trim(), null, e, ctx);
                }
            }
            ctx.Resources.RemoveRange(ctx.Resources.Count - pushed, pushed);
            ctx.Current = outerCurrent;
        }

        static void AddResource(ResourceDictionary dict, XElement item, Ctx ctx)
        {
            var value = Create(item, ctx);
            object key = (string)item.Attribute(XName.Get("Key", XamlTypes.X)) ?? (string)item.Attribute(XName.Get("Name", XamlTypes.X));
            if (key == null && value is Style s) key = s.TargetType;
            if (key != null) dict.Add(key, value);
        }

        static string ContentPropertyOf(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                var a = t.GetCustomAttributes(typeof(ContentPropertyAttribute), false).FirstOrDefault() as ContentPropertyAttribute;
                if (a != null) return a.Name;
                if (t == typeof(UserControl)) return "Content";
            }
            return null;
        }

        internal static Type ResolveTypeName(string name, XElement context, Ctx ctx)
        {
            var colon = name.IndexOf(':');
            var ns = colon < 0 ? context.GetDefaultNamespace() : context.GetNamespaceOfPrefix(name.Substring(0, colon));
            return XamlTypes.Resolve(ns + name.Substring(colon + 1), ctx.Assembly);
        }

        internal static object FindProperty(Type type, string name)
        {
            var dot = name.IndexOf('.');
            if (dot > 0)
            {
                var owner = XamlTypes.FindDefault(name.Substring(0, dot));
                var f = owner?.GetField(name.Substring(dot + 1) + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                return f?.GetValue(null);
            }
            var pi = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (pi != null && pi.CanWrite && !typeof(DependencyObject).IsAssignableFrom(type)) return pi;
            var dp = typeof(DependencyObject).IsAssignableFrom(type) ? DependencyProperty.Find(type, name) : null;
            if (dp != null && (pi == null || dp.PropertyType.IsAssignableFrom(pi.PropertyType) || pi.PropertyType.IsAssignableFrom(dp.PropertyType))) return dp;
            return pi;
        }

        /// <summary>Sets a property, adds to a collection property, or hooks an event to the root's method.</summary>
        static void SetMember(object obj, string name, object value, string ns, XElement e, Ctx ctx)
        {
            var dot = name.IndexOf('.');
            if (dot > 0)
            {
                var ownerType = XamlTypes.Resolve(XName.Get(name.Substring(0, dot), ns ?? e.GetDefaultNamespace().NamespaceName), ctx.Assembly);
                SetAttached(obj, ownerType, name.Substring(dot + 1), value, ctx);
                return;
            }
            var type = obj.GetType();
            var ev = type.GetEvent(name);
            if (ev != null && value is string handler)
            {
                var target = ctx.Root;
                var mi = target?.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (mi == null) throw new InvalidOperationException($"No handler {handler} for {name}");
                ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, target, mi));
                return;
            }
            var prop = FindProperty(type, name) ?? throw new InvalidOperationException($"{type.Name} has no property {name}");
            Assign(obj, prop, value, ctx);
        }

        static void SetAttached(object obj, Type ownerType, string name, object value, Ctx ctx)
        {
            var getter = ownerType.GetMethod("Get" + name, BindingFlags.Public | BindingFlags.Static);
            if (getter != null && typeof(IList).IsAssignableFrom(getter.ReturnType) && value is IList items)
            {
                var list = (IList)getter.Invoke(null, new[] { obj });
                foreach (var i in items) list.Add(i);
                return;
            }
            var f = ownerType.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
            if (f?.GetValue(null) is DependencyProperty dp) { Assign(obj, dp, value, ctx); return; }
            var setter = ownerType.GetMethod("Set" + name, BindingFlags.Public | BindingFlags.Static);
            if (setter == null) throw new InvalidOperationException($"No attached property {ownerType.Name}.{name}");
            var v = Single(value);
            setter.Invoke(null, new[] { obj, XamlValues.Convert(v is string s ? Markup(s, ctx) : v, setter.GetParameters()[1].ParameterType) });
        }

        static object Single(object value) => value is List<object> l ? (l.Count == 1 ? l[0] : l.Count == 0 ? null : l) : value;

        static void Assign(object obj, object prop, object value, Ctx ctx)
        {
            var type = PropertyPath.TypeOf(prop);
            if (value is string s)
            {
                var v = Markup(s, ctx);
                if (v is Binding b)
                {
                    (obj as FrameworkElement ?? ctx.Current)?.bindings.Add((obj, prop, b));
                    return;
                }
                PropertyPath.Set(obj, prop, XamlValues.Convert(v, type));
                return;
            }
            var existing = PropertyPath.Get(obj, prop);
            if (value is List<object> items && (items.Count != 1 || !type.IsInstanceOfType(items[0]) || existing is IList && !type.IsInstanceOfType(items[0])))
            {
                if (existing is ResourceDictionary rd) { foreach (var i in items) rd.Add(i is Style st ? (object)st.TargetType : i, i); return; }
                if (existing is IList list) { foreach (var i in items) list.Add(i); return; }
                if (existing == null && typeof(IList).IsAssignableFrom(type) && !type.IsInterface && !type.IsAbstract)
                {
                    var nl = (IList)Activator.CreateInstance(type);
                    foreach (var i in items) nl.Add(i);
                    PropertyPath.Set(obj, prop, nl);
                    return;
                }
            }
            var single = Single(value);
            if (single is string str) { Assign(obj, prop, str, ctx); return; }
            PropertyPath.Set(obj, prop, XamlValues.Convert(single, type));
        }

        /// <summary>Evaluates {StaticResource}, {Binding Path} and {x:Null}; other text stays.</summary>
        internal static object Markup(string s, Ctx ctx)
        {
            if (!s.StartsWith("{") || s.StartsWith("{}")) return s.StartsWith("{}") ? s.Substring(2) : s;
            var body = s.Substring(1, s.Length - 2).Trim();
            var sp = body.IndexOfAny(new[] { ' ', ',' });
            var kind = sp < 0 ? body : body.Substring(0, sp);
            var args = sp < 0 ? "" : body.Substring(sp + 1).Trim();
            switch (kind)
            {
                case "x:Null": return null;
                case "StaticResource": return FindResource(args, ctx);
                case "Binding": return new Binding { Path = args == "" ? null : new PropertyPath(args) };
                // Any other markup extension, such as TemplateBinding or x:Static, is returned as
                // its literal text here rather than evaluated as Silverlight would.
                default: return s;
            }
        }

        internal static object FindResource(string key, Ctx ctx)
        {
            for (int i = ctx.Resources.Count - 1; i >= 0; i--) if (ctx.Resources[i].TryGet(key, out var v)) return v;
            for (DependencyObject e = ctx.TemplatedParent; e != null; e = (e as UIElement)?.parent)
                if (e is FrameworkElement fe && fe.HasResources && fe.Resources.TryGet(key, out var v)) return v;
            if (Application.Current != null && Application.Current.Resources.TryGet(key, out var av)) return av;
            if (Themes.Phone.TryGet(key, out var pv)) return pv;
            throw new InvalidOperationException("Unknown resource " + key);
        }
    }

    /// <summary>XAML's string conversions to property types.</summary>
    internal static class XamlValues
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static double[] Numbers(string s) => s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, Inv)).ToArray();

        internal static object Convert(object value, Type type)
        {
            if (value == null || type == typeof(object) || type.IsInstanceOfType(value)) return value;
            var u = Nullable.GetUnderlyingType(type);
            if (u != null) type = u;
            if (type.IsInstanceOfType(value)) return value;
            if (value is Color c && typeof(Brush).IsAssignableFrom(type)) return new SolidColorBrush(c);
            if (!(value is string s))
            {
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum) return System.Convert.ChangeType(value, type, Inv);
                if (type == typeof(string)) return value.ToString();
                if (type == typeof(Duration) && value is TimeSpan ts0) return new Duration(ts0);
                return value;
            }
            s = s.Trim();
            if (type == typeof(string)) return s;
            if (type == typeof(double)) return s == "Auto" || s == "NaN" ? double.NaN : s == "Infinity" ? double.PositiveInfinity : double.Parse(s, Inv);
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type == typeof(bool)) return bool.Parse(s);
            if (typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(s, type, Inv);
            if (type == typeof(Thickness)) { var n = Numbers(s); return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]); }
            if (type == typeof(Point)) { var n = Numbers(s); return new Point(n[0], n[1]); }
            if (type == typeof(Size)) { var n = Numbers(s); return new Size(n[0], n[1]); }
            if (type == typeof(Rect)) { var n = Numbers(s); return new Rect(n[0], n[1], n[2], n[3]); }
            if (type == typeof(Color)) return Colors.TryParse(s, out var col) ? col : throw new FormatException("Bad colour " + s);
            if (typeof(Brush).IsAssignableFrom(type)) return Colors.TryParse(s, out var bc) ? new SolidColorBrush(bc) : throw new FormatException("Bad brush " + s);
            if (type == typeof(Uri)) return new Uri(s, s.Contains("://") ? UriKind.Absolute : UriKind.Relative);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(s, Inv);
            if (type == typeof(Duration)) return s == "Automatic" || s == "Forever" ? Duration.Automatic : new Duration(TimeSpan.Parse(s, Inv));
            if (type == typeof(KeyTime)) return KeyTime.FromTimeSpan(TimeSpan.Parse(s, Inv));
            // A value that is neither Forever nor a count ending in x, such as a time span, gives
            // a single iteration here, whereas Silverlight reads a time span as a repeat duration.
            if (type == typeof(RepeatBehavior)) return s == "Forever" ? RepeatBehavior.Forever : s.EndsWith("x") ? new RepeatBehavior(double.Parse(s.TrimEnd('x'), Inv)) : new RepeatBehavior(1);
            if (type == typeof(GridLength))
            {
                if (s == "Auto") return GridLength.Auto;
                if (s.EndsWith("*")) return new GridLength(s == "*" ? 1 : double.Parse(s.TrimEnd('*'), Inv), GridUnitType.Star);
                return new GridLength(double.Parse(s, Inv));
            }
            if (type == typeof(FontFamily)) return new FontFamily(s);
            if (type == typeof(PropertyPath)) return new PropertyPath(s);
            if (type == typeof(PointCollection)) { var n = Numbers(s); var pc = new PointCollection(); for (int i = 0; i + 1 < n.Length; i += 2) pc.Add(new Point(n[i], n[i + 1])); return pc; }
            // Any geometry string gives an empty PathGeometry here, whereas Silverlight parses
            // path markup into figures.
            if (typeof(Geometry).IsAssignableFrom(type)) return new PathGeometry();
            // The scope name in the string is ignored and an empty InputScope is returned, whereas
            // Silverlight builds one holding that InputScopeName.
            if (type == typeof(System.Windows.Input.InputScope)) return new System.Windows.Input.InputScope();
            if (type == typeof(Type)) return XamlTypes.FindDefault(s);
            throw new FormatException($"Cannot convert '{s}' to {type.Name}");
        }
    }
}
