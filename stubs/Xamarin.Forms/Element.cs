// Stand-in for Xamarin.Forms (not served here): the element tree, bindings and the controls
// that this project's code and XAML use. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Element
    {
        object bindingContext;
        bool ownBindingContext;
        bool settingFromSource;
        readonly Dictionary<PropertyInfo, Binding> bindings = new Dictionary<PropertyInfo, Binding>();
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public string AutomationId { get; set; }

        public virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();

        // Set here, it holds for this element; the ones below it inherit it unless they have their own.
        public object BindingContext
        {
            get => bindingContext;
            set
            {
                ownBindingContext = true;
                ApplyBindingContext(value);
            }
        }

        void ApplyBindingContext(object value)
        {
            bindingContext = value;
            foreach (var binding in bindings)
                SetFromSource(binding.Key, binding.Value);
            foreach (var child in LogicalChildren)
                if (!child.ownBindingContext)
                    child.ApplyBindingContext(value);
        }

        internal void SetBinding(PropertyInfo property, Binding binding)
        {
            bindings[property] = binding;
            if (bindingContext != null)
                SetFromSource(property, binding);
        }

        /// <summary>
        /// The source is read only when the binding or the BindingContext is set; Xamarin.Forms
        /// also listens for PropertyChanged on the source and updates the target each time it
        /// fires.
        /// </summary>
        void SetFromSource(PropertyInfo property, Binding binding)
        {
            settingFromSource = true;
            try
            {
                property.SetValue(this, binding.GetValue(bindingContext, property.PropertyType));
            }
            finally
            {
                settingFromSource = false;
            }
        }

        // A value the user changed goes back to the bound property, as a two-way binding does.
        internal void UpdateSource(string propertyName, object value)
        {
            var binding = bindings.FirstOrDefault(b => b.Key.Name == propertyName).Value;
            if (binding != null && !settingFromSource && bindingContext != null)
                binding.SetValue(bindingContext, value);
        }

        public T FindByName<T>(string name)
        {
            return Names.TryGetValue(name, out var found) ? (T)found : default(T);
        }
    }

    public class Binding
    {
        public Binding(string path, string stringFormat)
        {
            Path = path;
            StringFormat = stringFormat;
        }

        public string Path { get; }
        public string StringFormat { get; }

        internal object GetValue(object source, Type targetType)
        {
            // Path is taken as a single property name, so dotted paths and indexers give null
            // here, where Xamarin.Forms walks them.
            var value = string.IsNullOrEmpty(Path) ? source : source?.GetType().GetProperty(Path)?.GetValue(source);
            return Xaml.XamlLoader.Convert(value, targetType, StringFormat);
        }

        // A value that doesn't convert to the property's type leaves the property as it is.
        internal void SetValue(object source, object value)
        {
            var property = string.IsNullOrEmpty(Path) ? null : source.GetType().GetProperty(Path);
            if (property == null || !property.CanWrite)
                return;
            try
            {
                property.SetValue(source, Xaml.XamlLoader.Convert(value, property.PropertyType, null));
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
        }
    }

    public class ResourceDictionary : Dictionary<string, object>
    {
    }

    public class DataTemplate
    {
        readonly Func<object> create;

        public DataTemplate(Func<object> create)
        {
            this.create = create;
        }

        public object CreateContent()
        {
            return create();
        }
    }

    public class FocusEventArgs : EventArgs
    {
    }

    public class TextChangedEventArgs : EventArgs
    {
    }

    public class VisualElement : Element
    {
        public event EventHandler<FocusEventArgs> Focused;

        /// <summary>
        /// Focused is raised at once and true returned, where Xamarin.Forms asks the platform and
        /// raises Focused only when the native view gains focus.
        /// </summary>
        public bool Focus()
        {
            Focused?.Invoke(this, new FocusEventArgs());
            return true;
        }
    }

    public class View : VisualElement
    {
    }

    [ContentProperty("Content")]
    public class ContentView : View
    {
        public View Content { get; set; }

        public override IEnumerable<Element> LogicalChildren => Content == null ? base.LogicalChildren : new[] { Content };
    }

    public class ScrollView : ContentView
    {
    }

    public class Frame : ContentView
    {
    }

    [ContentProperty("Children")]
    public class Layout : View
    {
        public IList<View> Children { get; } = new List<View>();

        public override IEnumerable<Element> LogicalChildren => Children;
    }

    public class StackLayout : Layout
    {
    }

    public class Grid : Layout
    {
    }

    public class BoxView : View
    {
    }

    public class Label : View
    {
        public string Text { get; set; }
        /// <summary>
        /// This defaults to black, the all-zero colour, where Xamarin.Forms defaults to
        /// Color.Default and lets the platform choose.
        /// </summary>
        public Color TextColor { get; set; }
    }

    public class Entry : View
    {
        string text;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get => text;
            set
            {
                var changed = text != value;
                text = value;
                if (changed)
                {
                    UpdateSource(nameof(Text), value);
                    TextChanged?.Invoke(this, new TextChangedEventArgs());
                }
            }
        }
    }

    public class Button : View
    {
        public event EventHandler Clicked;

        public string Text { get; set; }

        internal void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ToolbarItem : Element
    {
        public event EventHandler Clicked;

        public string Text { get; set; }

        internal void Activate()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
