// Stand-in for Xamarin.Forms (not served here): the XAML loader that InitializeComponent calls,
// which builds a page from the .xaml embedded in its assembly.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions
    {
        Skip = 1,
        Compile = 2
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
            XamlCompilationOptions = xamlCompilationOptions;
        }

        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message)
        {
        }
    }

    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType) where TXaml : Element
        {
            var assembly = callingType.Assembly;
            var xaml = assembly.GetManifestResourceNames().Where(name => name.EndsWith(".xaml"))
                .Select(name => new StreamReader(assembly.GetManifestResourceStream(name)).ReadToEnd())
                .FirstOrDefault(text => text.Contains("x:Class=\"" + callingType.FullName + "\""));
            if (xaml == null)
                throw new XamlParseException("No embedded XAML for " + callingType.FullName);
            new XamlLoader(view).Fill(view, XDocument.Parse(xaml).Root);
            return view;
        }
    }

    class XamlLoader
    {
        const string X = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string Forms = "http://xamarin.com/schemas/2014/forms";

        readonly Element root;
        readonly Element nameScope;

        internal XamlLoader(Element root, Element nameScope = null)
        {
            this.root = root;
            this.nameScope = nameScope ?? root;
        }

        internal void Fill(object target, XElement element)
        {
            // Attached-property attributes such as Grid.Row are skipped here, where Xamarin.Forms
            // sets them on the element.
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name.Namespace == X)
                {
                    if (attribute.Name.LocalName == "Name")
                        nameScope.Names[attribute.Value] = target;
                }
                else if (!attribute.Name.LocalName.Contains("."))
                    SetAttribute(target, attribute.Name.LocalName, attribute.Value);
            }
            foreach (var child in element.Elements())
            {
                if (target is ResourceDictionary resources)
                    resources[(string)child.Attribute(XName.Get("Key", X))] = Create(child);
                else if (child.Name.LocalName.Contains("."))
                {
                    var property = target.GetType().GetProperty(child.Name.LocalName.Split('.')[1]);
                    if (property != null)
                        foreach (var value in child.Elements())
                            Assign(target, property, Create(value));
                }
                else
                {
                    var content = target.GetType().GetCustomAttribute<ContentPropertyAttribute>()
                        ?? throw new XamlParseException(target.GetType().Name + " has no content property");
                    Assign(target, target.GetType().GetProperty(content.Name), Create(child));
                }
            }
        }

        object Create(XElement element)
        {
            var type = Resolve(element.Name);
            if (type == typeof(DataTemplate))
                return new DataTemplate(() => new XamlLoader(root, new Element()).Create(element.Elements().First()));
            var created = Activator.CreateInstance(type);
            Fill(created, element);
            return created;
        }

        Type Resolve(XName name)
        {
            var space = name.NamespaceName;
            var fullName = (space == Forms ? "Xamarin.Forms" : space.Replace("clr-namespace:", "").Split(';')[0]) + "." + name.LocalName;
            var assemblies = root.GetType().Assembly.GetReferencedAssemblies().Select(Assembly.Load).Append(root.GetType().Assembly);
            return assemblies.Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null)
                ?? throw new XamlParseException("Type " + name.LocalName + " not found in xmlns " + space);
        }

        static void Assign(object target, PropertyInfo property, object value)
        {
            if (!property.PropertyType.IsInstanceOfType(value) && property.GetValue(target) is IList list)
                list.Add(value);
            else
                property.SetValue(target, value);
        }

        void SetAttribute(object target, string name, string text)
        {
            var type = target.GetType();
            var handlerEvent = type.GetEvent(name);
            if (handlerEvent != null)
            {
                var handler = root.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new XamlParseException("No method " + text + " on " + root.GetType().Name);
                handlerEvent.AddEventHandler(target, Delegate.CreateDelegate(handlerEvent.EventHandlerType, root, handler));
                return;
            }
            var property = type.GetProperty(name);
            // An attribute that names no property is dropped quietly, where Xamarin.Forms fails
            // with a XamlParseException.
            if (property == null)
                return;
            if (!text.StartsWith("{"))
            {
                property.SetValue(target, Convert(text, property.PropertyType, null));
                return;
            }
            var markup = Regex.Match(text, @"^\{\s*([\w:]+)\s*(.*)\}$");
            var arguments = Regex.Matches(markup.Groups[2].Value, @"(?:'[^']*'|[^,])+").Cast<Match>()
                .Select(m => Regex.Match(m.Value, @"^\s*(?:(\w+)\s*=\s*)?'?(.*?)'?\s*$"))
                .ToDictionary(m => m.Groups[1].Success ? m.Groups[1].Value : "", m => m.Groups[2].Value);
            arguments.TryGetValue("", out var positional);
            switch (markup.Groups[1].Value)
            {
                // Only Path and StringFormat are read, so Mode, Converter, Source and other
                // arguments are dropped.
                case "Binding":
                    arguments.TryGetValue("Path", out var path);
                    arguments.TryGetValue("StringFormat", out var format);
                    ((Element)target).SetBinding(property, new Binding(path ?? positional, format));
                    break;
                case "StaticResource":
                    property.SetValue(target, Convert(FindResource(positional), property.PropertyType, null));
                    break;
                case "AppThemeBinding":
                    // The Light value is always taken and Default and Dark are ignored, where
                    // Xamarin.Forms picks by the current theme; with no Light given, the property
                    // keeps its value.
                    if (arguments.TryGetValue("Light", out var light))
                        property.SetValue(target, Convert(light, property.PropertyType, null));
                    break;
                default:
                    throw new XamlParseException("Unknown markup extension " + text);
            }
        }

        object FindResource(string key)
        {
            // Only the root page's and the application's dictionaries are searched, not those of
            // the elements in between, as Xamarin.Forms does.
            foreach (var resources in new[] { (root as Page)?.Resources, Application.Current?.Resources })
                if (resources != null && resources.TryGetValue(key, out var value))
                    return value;
            throw new XamlParseException("No StaticResource " + key);
        }

        internal static object Convert(object value, Type type, string format)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || type.IsInstanceOfType(value) && format == null)
                return value;
            if (type == typeof(string))
                return format == null ? value.ToString() : string.Format(format, value);
            if (type == typeof(Color))
                return Color.Parse(value.ToString());
            if (type.IsEnum)
                return Enum.Parse(type, value.ToString());
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
