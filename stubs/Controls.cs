// Stand-in for the Windows Phone 7 runtime (Silverlight's controls, shapes, brushes and bitmaps), with only the members
// that My Accounts uses. Events fire as on the phone; bitmaps are decoded and encoded for real with SkiaSharp.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using SkiaSharp;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
        internal override IEnumerable<UIElement> Visuals => Children;
    }

    public class Grid : Panel { }
    public class StackPanel : Panel { }
    public class Canvas : Panel { }

    public class Control : FrameworkElement
    {
        /// <summary>
        /// This is only the element's own flag: a disabled parent leaves its children enabled here,
        /// whereas in Silverlight children of a disabled control are disabled too.
        /// </summary>
        public bool IsEnabled { get; set; } = true;
        public Brush Background { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
        internal override IEnumerable<UIElement> Visuals => Content is UIElement child ? new[] { child } : Enumerable.Empty<UIElement>();
    }

    public class UserControl : ContentControl { }
    public class ScrollViewer : ContentControl { }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;
        internal void RaiseClick() { Click?.Invoke(this, new RoutedEventArgs()); }
    }

    public class Button : ButtonBase { }

    public class CheckBox : ButtonBase
    {
        bool? isChecked = false;
        public event RoutedEventHandler Checked, Unchecked;

        public bool? IsChecked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                // Setting null raises Unchecked in this stub, whereas Silverlight raises
                // Indeterminate.
                isChecked = value;
                (value == true ? Checked : Unchecked)?.Invoke(this, new RoutedEventArgs());
            }
        }
    }

    public class TextChangedEventArgs : RoutedEventArgs { }
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextBox : Control
    {
        string text = "";
        public event TextChangedEventHandler TextChanged;

        public string Text
        {
            get => text;
            set
            {
                if (text == (value ?? "")) return;
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }
    }

    public class PasswordBox : Control
    {
        public string Password { get; set; } = "";
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class ItemsControl : Control
    {
        readonly List<object> items = new List<object>();
        IEnumerable itemsSource;

        // With an ItemsSource the items are that source's, as on the phone.
        public IList Items => itemsSource == null ? items : itemsSource.Cast<object>().ToList();

        /// <summary>
        /// Items then returns a new list copied from the source on each read, so an Add to it is
        /// silently lost, whereas Silverlight throws InvalidOperationException for Items.Add while
        /// ItemsSource is set.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set { itemsSource = value; OnItemsChanged(); }
        }

        internal virtual void OnItemsChanged() { }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs { }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class ListBox : ItemsControl
    {
        object selectedItem;
        public event SelectionChangedEventHandler SelectionChanged;

        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                if (selectedItem == value) return;
                selectedItem = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        // New items drop the selection, which raises SelectionChanged where there was one.
        internal override void OnItemsChanged() { SelectedItem = null; }
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}

namespace System.Windows.Media
{
    public record struct Color(byte A, byte R, byte G, byte B);

    public static class Colors
    {
        public static Color Transparent => new Color(0, 255, 255, 255);
        public static Color DarkGray => new Color(255, 169, 169, 169);
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; }
    }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
    }

    public class ImageSource { }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSource : ImageSource
    {
        internal SKBitmap Bitmap;
        public int PixelWidth => Bitmap?.Width ?? 0;
        public int PixelHeight => Bitmap?.Height ?? 0;

        public void SetSource(Stream streamSource)
        {
            Bitmap = SKBitmap.Decode(streamSource) ?? throw new NotSupportedException("The stream holds no image that can be decoded.");
        }
    }

    public class BitmapImage : BitmapSource { }

    public class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(BitmapSource source) { Bitmap = source.Bitmap.Copy(); }
    }

    public static class Extensions
    {
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            using var scaled = bitmap.Bitmap.Resize(new SKImageInfo(targetWidth, targetHeight), new SKSamplingOptions(SKFilterMode.Linear));
            using var image = SKImage.FromBitmap(scaled);
            image.Encode(SKEncodedImageFormat.Jpeg, quality).SaveTo(targetStream);
        }
    }
}
