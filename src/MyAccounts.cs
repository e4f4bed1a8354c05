/*
 * Keeps AppSettings, accounts included, in one XML file and reports the marketplace trial state.
 * LoadSettings must run before AppSettings is read, since until then it is null. When no file
 * exists, LoadSettings makes defaults, and SaveSettings always rewrites the whole file from
 * AppSettings.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using Microsoft.Phone.Marketplace;

namespace MyAccounts
{
    // The app's settings and accounts, kept in one file of the app's isolated storage.
    public static class MyAccounts
    {
        const string SettingsFile = "MyAccounts.xml";
        static readonly XmlSerializer Serializer = new XmlSerializer(typeof(AppSettings));

        public static bool Loaded { get; private set; }
        public static AppSettings AppSettings { get; private set; }

        public static bool IsTrial
        {
            get { return new LicenseInformation().IsTrial(); }
        }

        public static void LoadSettings()
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (storage.FileExists(SettingsFile))
                {
                    using (IsolatedStorageFileStream stream = storage.OpenFile(SettingsFile, FileMode.Open))
                    {
                        // Malformed XML throws here, so Loaded stays false.
                        AppSettings = (AppSettings)Serializer.Deserialize(stream);
                    }
                }
                else
                {
                    AppSettings = new AppSettings();
                }
            }
            Loaded = true;
        }

        public static void SaveSettings()
        {
            // FileMode.Create truncates an existing file, so no tail of a longer earlier document
            // is left behind.
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            using (IsolatedStorageFileStream stream = storage.OpenFile(SettingsFile, FileMode.Create))
            {
                Serializer.Serialize(stream, AppSettings);
            }
        }
    }
}
