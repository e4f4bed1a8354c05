// Stand-in for the Windows Phone 7 runtime's XAML reader: builds a component's element tree from the XAML that the
// app embeds. Markup extensions, attached properties, property elements and attributes that the stand-in has no
// property for are the renderer's, and are skipped.
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    static class Xaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        // resourceLocator: /Assembly;component/Path.xaml
        internal static void Load(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using var stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]);
            Build(component, XElement.Load(stream), component);
        }

        static void Build(object target, XElement element, object root)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                if (attribute.IsNamespaceDeclaration || name.Contains('.') || value.StartsWith("{")) continue;
                if (attribute.Name.Namespace == X)
                {
                    if (name == "Name") ((FrameworkElement)target).Name = value;
                    continue;
                }
                EventInfo handler = type.GetEvent(name);
                if (handler != null)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, value));
                    continue;
                }
                PropertyInfo property = type.GetProperty(name);
                Type kind = property == null ? null : Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (kind == null || !property.CanWrite) continue;
                // Properties of other types, such as a Brush or a Thickness, are left unset here,
                // whereas the phone's XAML reader converts the text with that type's converter.
                if (kind.IsEnum) property.SetValue(target, Enum.Parse(kind, value));
                else if (kind == typeof(object) || kind == typeof(string)) property.SetValue(target, value);
                else if (kind.IsPrimitive) property.SetValue(target, Convert.ChangeType(value, kind, CultureInfo.InvariantCulture));
            }
            foreach (XElement childElement in element.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                object child = Activator.CreateInstance(Resolve(childElement.Name));
                Build(child, childElement, root);
                if (type.GetProperty("Children")?.GetValue(target) is IList children) children.Add(child);
                else if (type.GetProperty("Items")?.GetValue(target) is IList items) items.Add(child);
                else type.GetProperty("Content").SetValue(target, child);
            }
        }

        // clr-namespace:NS;assembly=… gives NS; the default namespace gives the stand-in's own System.Windows types.
        static Type Resolve(XName name)
        {
            string space = name.NamespaceName;
            string[] spaces = space.StartsWith("clr-namespace:")
                ? new[] { space.Substring("clr-namespace:".Length).Split(';')[0] }
                : new[] { "System.Windows.Controls", "System.Windows.Shapes" };
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => spaces.Select(ns => assembly.GetType(ns + "." + name.LocalName)))
                .First(found => found != null);
        }
    }
}
