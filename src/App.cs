/*
 * Starts the app by making a new frame the visual root, then navigating it to the main page, which
 * the frame creates and loads.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;

namespace MyAccounts
{
    public class App : Application
    {
        // Nothing binds to it: the page's DataContext is the settings object.
        public static AppSettings ViewModel
        {
            get { return MyAccounts.AppSettings; }
        }

        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            RootFrame = new PhoneApplicationFrame();
            // The frame becomes the visual root before navigating, so the page loads inside what
            // is shown.
            RootVisual = RootFrame;
            RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
    }
}
