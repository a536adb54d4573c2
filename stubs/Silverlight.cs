// Stands in for the Silverlight 1.1 plug-in: the types, timer and page loading that LightsOut
// uses. It draws nothing.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace System.Windows
{
    public class DependencyProperty
    {
        internal object Default = 0.0;
    }

    public class DependencyObject
    {
        private Dictionary<DependencyProperty, object> values = new();
        internal Dictionary<string, object> names = new();

        public object GetValue(DependencyProperty property) => values.GetValueOrDefault(property, property.Default);

        // Kept in the property's own type, as in the plug-in.
        public void SetValue(DependencyProperty property, object value) =>
            values[property] = Convert.ChangeType(value, property.Default.GetType(), CultureInfo.InvariantCulture);

        /// <summary>
        /// FindName here only looks in the names gathered on the loaded page, so it gives null on
        /// any other element, unlike Silverlight, which searches the whole namescope the element
        /// belongs to.
        /// </summary>
        public object FindName(string name) => names.GetValueOrDefault(name);
    }

    public class UIElement : DependencyObject
    {
        public double Opacity { get; set; } = 1;
        public event EventHandler Loaded;
        public event EventHandler<MouseEventArgs> MouseLeftButtonDown;

        // How a host clicks the element.
        public void Click() => MouseLeftButtonDown?.Invoke(this, new MouseEventArgs());

        internal void RaiseLoaded() => Loaded?.Invoke(this, EventArgs.Empty);
    }

    public static class Plugin
    {
        // Builds the page that the XAML's x:Class names and its elements, joins their events to the
        // page's methods and raises the page's Loaded.
        public static UIElement Load(string xamlPath)
        {
            XElement root = XElement.Load(xamlPath);
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            string[] type = ((string)root.Attribute(x + "Class")).Split(";assembly=");
            string folder = Path.GetDirectoryName(Path.GetFullPath(xamlPath));
            UIElement page = (UIElement)Assembly.LoadFrom(Path.Combine(folder, type[1])).CreateInstance(type[0]);
            foreach (XElement element in root.DescendantsAndSelf())
            {
                UIElement target = element == root ? page
                    : (UIElement)Activator.CreateInstance(Type.GetType("System.Windows.Controls." + element.Name.LocalName));
                foreach (XAttribute attribute in element.Attributes())
                {
                    string name = attribute.Name.LocalName, value = attribute.Value;
                    PropertyInfo property = target.GetType().GetProperty(name);
                    EventInfo handler = target.GetType().GetEvent(name);
                    if (attribute.Name == x + "Name")
                        page.names[value] = target;
                    else if (name.StartsWith("Canvas."))
                        target.SetValue(name == "Canvas.Left" ? Canvas.LeftProperty : Canvas.TopProperty, value);
                    else if (property != null)
                        property.SetValue(target, property.PropertyType == typeof(Uri) ? new Uri(value, UriKind.RelativeOrAbsolute)
                            : Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
                    else if (handler != null)
                        handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, page, value));
                }
            }
            page.RaiseLoaded();
            return page;
        }
    }
}

namespace System.Windows.Controls
{
    public class Canvas : UIElement
    {
        public static readonly DependencyProperty LeftProperty = new(), TopProperty = new();
    }

    public class Image : UIElement
    {
        public Uri Source { get; set; }
    }

    public class TextBlock : UIElement
    {
        public string Text { get; set; }
    }
}

namespace System.Windows.Input
{
    /// <summary>
    /// Empty in this stub, unlike Silverlight's MouseEventArgs, which gives the pointer position
    /// through GetPosition.
    /// </summary>
    public class MouseEventArgs : EventArgs { }
}

namespace System.Windows.Browser
{
    public class HtmlTimer
    {
        private bool enabled;
        public int Interval { get; set; }
        /// <summary>
        /// Tick is raised on a background thread in this stub, unlike Silverlight's HtmlTimer,
        /// which raises it on the browser's UI thread.
        /// </summary>
        public event EventHandler Tick;

        // While enabled, raises Tick every Interval milliseconds on a thread of its own.
        public bool Enabled
        {
            get => enabled;
            set
            {
                bool start = value && !enabled;
                enabled = value;
                if (start)
                    new Thread(() => { while (enabled) { Thread.Sleep(Interval); Tick?.Invoke(this, EventArgs.Empty); } }) { IsBackground = true }.Start();
            }
        }
    }
}
