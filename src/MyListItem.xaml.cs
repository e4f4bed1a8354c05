using System.Windows.Controls;

namespace MyAccounts
{
    // A row of the accounts list: the account's name on a background that the page highlights.
    public partial class MyListItem : UserControl
    {
        public MyListItem()
        {
            InitializeComponent();
        }

        public Account ThisAccount { get; private set; }

        public void Update(Account account)
        {
            ThisAccount = account;
            lblAccountName.Text = account.AccountName;
        }
    }
}
