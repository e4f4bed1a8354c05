using System.Collections.Generic;
using System.Xml.Serialization;

namespace MyAccounts
{
    public class AppSettings
    {
        public AppSettings()
        {
            Wines = new List<Account>();
            UseDefaultBackground = true;
            Password = string.Empty;
        }

        public List<Account> Wines { get; set; }
        public bool UseDefaultBackground { get; set; }
        public bool UseFavorite { get; set; }
        public bool UseRandom { get; set; }
        public bool RequirePassword { get; set; }
        public string Password { get; set; }

        [XmlIgnore]
        public Account SelectedWine { get; set; }

        // The selected account is stored as its place in Wines, read after Wines, so that after a restart it is the very object in the list.
        public int SelectedIndex
        {
            get { return Wines.IndexOf(SelectedWine); }
            set { SelectedWine = value >= 0 && value < Wines.Count ? Wines[value] : null; }
        }
    }
}
