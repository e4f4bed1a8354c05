// Stand-in for the Windows Phone 7 SDK (Microsoft.Phone: controls, shell tile, launchers and choosers, marketplace
// licence) and the Microsoft Advertising SDK, with only the members that My Accounts uses. Launchers print what the
// phone would show; the licence is always a trial (unpaid), and only a test's own call may change that.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using PhoneStandIn;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UserControl { }

    public class PhoneApplicationFrame : ContentControl
    {
        // Creates the page that the XAML's x:Class names, shows it and raises its Loaded.
        public bool Navigate(Uri source)
        {
            var app = Application.Current.GetType().Assembly;
            var xaml = XElement.Load(app.GetManifestResourceStream(source.OriginalString.TrimStart('/')));
            var page = (FrameworkElement)Activator.CreateInstance(app.GetType((string)xaml.Attribute(Xaml.X + "Class")));
            Content = page;
            page.RaiseLoaded();
            return true;
        }
    }

    public class Panorama : ItemsControl
    {
        object selectedItem;
        public static readonly DependencyProperty SelectedItemProperty = new DependencyProperty((panorama, item) => ((Panorama)panorama).selectedItem = item);
        public object Title { get; set; }

        // The first item until another is chosen.
        public object SelectedItem => selectedItem ?? Items.Cast<object>().FirstOrDefault();
        internal override IEnumerable<UIElement> Visuals => Items.OfType<UIElement>();
    }

    public class PanoramaItem : ContentControl
    {
        public object Header { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ShellTileData
    {
        public string Title { get; set; }
        public Uri BackgroundImage { get; set; }
    }

    public class StandardTileData : ShellTileData
    {
        public int? Count { get; set; }
        public string BackTitle { get; set; }
        public Uri BackBackgroundImage { get; set; }
        public string BackContent { get; set; }
    }

    public sealed class ShellTile
    {
        // The app's primary tile.
        public static IEnumerable<ShellTile> ActiveTiles { get; } = new[] { new ShellTile() };
        public ShellTileData Data { get; private set; }

        public void Update(ShellTileData data)
        {
            Data = data;
            var standard = data as StandardTileData;
            Host.Current.Print("Tile " + data.Title + ": count " + standard?.Count + "; back " + standard?.BackTitle + ": " + standard?.BackContent);
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum TaskResult { None, OK, Cancel }

    public class TaskEventArgs : EventArgs
    {
        public TaskResult TaskResult { get; set; }
    }

    public class PhotoResult : TaskEventArgs
    {
        public Stream ChosenPhoto { get; set; }
    }

    public class PhotoChooserTask
    {
        public event EventHandler<PhotoResult> Completed;

        // The picture library is the machine's files: the next input line is the photo's path, an empty one cancels.
        public void Show()
        {
            Host.Current.Print("Photo chooser: the path of a photo (an empty line cancels)");
            string path = Host.Current.ReadLine()?.Trim();
            var result = new PhotoResult { TaskResult = TaskResult.Cancel };
            if (!string.IsNullOrEmpty(path) && File.Exists(path)) result = new PhotoResult { TaskResult = TaskResult.OK, ChosenPhoto = File.OpenRead(path) };
            else if (!string.IsNullOrEmpty(path)) Host.Current.Print("No such photo: " + path);
            using (result.ChosenPhoto) Completed?.Invoke(this, result);
        }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public void Show() { Host.Current.Print("E-mail to " + To + "\nSubject: " + Subject + "\n" + Body); }
    }

    public class PhoneCallTask
    {
        public string DisplayName { get; set; }
        public string PhoneNumber { get; set; }
        public void Show() { Host.Current.Print("Call " + DisplayName + " at " + PhoneNumber); }
    }

    public enum MarketplaceContentType { Applications, Music }

    public class MarketplaceDetailTask
    {
        public MarketplaceContentType ContentType { get; set; }
        public string ContentIdentifier { get; set; }
        public void Show() { Host.Current.Print("Marketplace: " + ContentType + " " + ContentIdentifier); }
    }
}

namespace Microsoft.Phone.Marketplace
{
    public sealed class LicenseInformation
    {
        // Unpaid; no key, setting, start or date changes it: only a test's own call may set it.
        internal static bool Trial = true;
        public bool IsTrial() => Trial;
    }
}

namespace Microsoft.Advertising.Mobile.UI
{
    // A plain element: it serves no ads.
    public class AdControl : Control
    {
        public string ApplicationId { get; set; }
        public string AdUnitId { get; set; }
    }
}
