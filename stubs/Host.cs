// Stand-in for the Windows Phone 7 runtime: the host that starts the app, and the console that is the phone's screen
// and touch. After the start and after each command it prints what is visible; commands, one a line:
// tap NAME, type NAME TEXT, pick NAME N.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Advertising.Mobile.UI;
using Microsoft.Phone.Controls;

namespace PhoneStandIn
{
    public sealed class Host
    {
        readonly TextReader input;
        readonly TextWriter output;

        Host(TextReader input, TextWriter output)
        {
            this.input = input;
            this.output = output;
        }

        public static Host Current { get; private set; }

        // Creates the app's Application subclass, which navigates to its first page, and shows the screen.
        public static Host Start(Assembly app, TextReader input, TextWriter output)
        {
            Current = new Host(input, output);
            Activator.CreateInstance(app.GetTypes().Single(type => type.IsSubclassOf(typeof(Application))));
            Current.Show();
            return Current;
        }

        public void Run()
        {
            for (string line; (line = input.ReadLine()) != null;) Execute(line);
        }

        internal string ReadLine() => input.ReadLine();
        internal void Print(string text) => output.WriteLine(text);

        void Execute(string line)
        {
            Print("> " + line);
            string[] words = line.Split(' ', 3);
            UIElement root = Application.Current.RootVisual;
            var element = words.Length < 2 ? null : root.Descendants(false).OfType<FrameworkElement>().FirstOrDefault(e => e.Name == words[1]);
            string text = words.Length > 2 ? words[2] : "";
            // Tapping a CheckBox flips IsChecked, which raises Checked or Unchecked but never
            // Click, whereas a tap on a phone's CheckBox raises Click as well.
            if (element == null) Print("Commands: tap NAME, type NAME TEXT, pick NAME N; NAME is a control's name.");
            else if (!root.Descendants(true).Contains(element) || element is Control { IsEnabled: false }) Print(words[1] + " is hidden or disabled: nothing happens.");
            else if (words[0] == "tap" && element is CheckBox box) box.IsChecked = box.IsChecked != true;
            else if (words[0] == "tap" && element is ButtonBase button) button.RaiseClick();
            else if (words[0] == "tap") element.RaiseMouseLeftButtonUp();
            else if (words[0] == "type" && element is TextBox textBox) textBox.Text = text;
            else if (words[0] == "type" && element is PasswordBox passwordBox) passwordBox.Password = text;
            else if (words[0] == "pick" && element is ListBox list && int.TryParse(text, out int row) && row >= 0 && row < list.Items.Count) list.SelectedItem = list.Items[row];
            else Print("Cannot " + line);
            Show();
        }

        void Show()
        {
            foreach (var element in Application.Current.RootVisual.Descendants(true).OfType<FrameworkElement>())
            {
                string state = element switch
                {
                    Panorama panorama => "== " + panorama.Title + " == selected: " + (panorama.SelectedItem as PanoramaItem)?.Header
                        + "; background: " + Size((panorama.Background as ImageBrush)?.ImageSource),
                    PanoramaItem item => "[" + item.Header + "]",
                    { Name: null } => null,
                    TextBox textBox => textBox.Name + ": \"" + textBox.Text + "\"",
                    PasswordBox passwordBox => passwordBox.Name + ": " + new string('*', passwordBox.Password.Length),
                    CheckBox box => box.Name + ": [" + (box.IsChecked == true ? "x" : " ") + "] " + box.Content,
                    ButtonBase button => button.Name + ": (" + button.Content + ")" + (button.IsEnabled ? "" : " disabled"),
                    TextBlock textBlock => textBlock.Name + ": " + textBlock.Text,
                    Image image => image.Name + ": " + Size(image.Source),
                    ListBox list => list.Name + ":" + string.Concat(list.Items.Cast<object>().Select((row, i) =>
                        "\n    " + (row == list.SelectedItem ? "> " : "  ") + i + ": " + RowText(row))),
                    AdControl ad => ad.Name + ": ad " + ad.ApplicationId + " / " + ad.AdUnitId,
                    _ => null,
                };
                if (state != null) Print(element is Panorama or PanoramaItem or AdControl ? state : "  " + state);
            }
        }

        static string Size(ImageSource source) =>
            source is BitmapSource { PixelWidth: > 0 } bitmap ? "image " + bitmap.PixelWidth + "x" + bitmap.PixelHeight : "none";

        static string RowText(object row) => row is UIElement element
            ? string.Join(" ", element.Descendants(true).OfType<TextBlock>().Select(block => block.Text))
            : row.ToString();
    }
}
