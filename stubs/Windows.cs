// Stand-in for the Windows Phone 7 runtime (Silverlight's System.Windows): the element tree, the application and the
// message box, with only the members that My Accounts uses. Nothing is drawn: layout values are kept as plain values.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { None, OK, Cancel }
    public record struct Size(double Width, double Height);
    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public sealed class DependencyProperty
    {
        internal readonly Action<DependencyObject, object> Set;
        internal DependencyProperty(Action<DependencyObject, object> set) { Set = set; }
    }

    public class DependencyObject
    {
        public void SetValue(DependencyProperty dp, object value) { dp.Set(this, value); }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public event MouseButtonEventHandler MouseLeftButtonUp;
        /// <summary>
        /// Empty in this stub: no size is computed for the element or its children, unlike
        /// Silverlight.
        /// </summary>
        public void Measure(Size availableSize) { }
        internal void RaiseMouseLeftButtonUp() { MouseLeftButtonUp?.Invoke(this, new MouseButtonEventArgs()); }

        // The logical children that the console shows and FindName searches; a list's rows are its own.
        internal virtual IEnumerable<UIElement> Visuals => Enumerable.Empty<UIElement>();

        internal IEnumerable<UIElement> Descendants(bool visibleOnly)
        {
            if (visibleOnly && Visibility == Visibility.Collapsed) return Enumerable.Empty<UIElement>();
            return Visuals.SelectMany(child => child.Descendants(visibleOnly)).Prepend(this);
        }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public object DataContext { get; set; }
        public event RoutedEventHandler Loaded;
        internal void RaiseLoaded() { Loaded?.Invoke(this, new RoutedEventArgs()); }
        public object FindName(string name) => Descendants(false).OfType<FrameworkElement>().FirstOrDefault(e => e.Name == name);
    }

    public class Application
    {
        public Application() { Current = this; }
        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public static void LoadComponent(object component, Uri resourceLocator) { Xaml.Load(component, resourceLocator); }
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, "", MessageBoxButton.OK);

        /// <summary>
        /// Prints the text and returns OK at once, whatever the buttons, whereas the phone waits
        /// for the user, who may pick Cancel.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            PhoneStandIn.Host.Current.Print("MessageBox [" + caption + "] " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : RoutedEventArgs { }
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}
