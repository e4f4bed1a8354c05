/*
 * Drives the app with console commands (tap, type, pick) and checks the printed screen text and
 * the stored settings XML. Each test makes its own Phone in a using block and passes commands to
 * Run. The assertions match exact text from Host.Show: named controls are indented by two spaces,
 * and list rows by four, followed by "> " for the selected row or two spaces, then the index. Some
 * tests call Run again, with or without commands, to check state kept from the earlier commands.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace MyAccounts.Tests
{
    public class AccountTests
    {
        [Fact]
        public void AddShowsTheDetailsOfANewEmptyAccount()
        {
            using var phone = new Phone();
            string screen = Phone.Last(phone.Run("tap btnAdd"));

            // Right after the echoed command, the tile update is expected to count one account,
            // followed by the panorama with the 帐户详情 item selected.
            Assert.StartsWith("> tap btnAdd\nTile My Accounts: count 1; back My Accounts: 你有一个帐户.\n== My Accounts == selected: 帐户详情;", screen);
            // The new account's row shows index 0 with empty text, because its name starts empty.
            Assert.Contains("  lstBeers:\n      0: \n", screen);
            Assert.Contains("[帐户详情]", screen);
            Assert.Contains("[照片]", screen);
            Assert.Contains("<AccountName />", phone.Settings());
        }

        [Fact]
        public void SaveKeepsEveryFieldAndListsTheAccountsByName()
        {
            using var phone = new Phone();
            string screen = Phone.Last(phone.Run(
                "tap btnAdd", "type txtAccountName Zeta Bank", "type txtUserName zed", "type txtPassword pw1", "type txtWebsite zeta.example",
                "type txtNotes savings", "type txtCompanyName Zeta Corp", "type txtAccountNumber 12-34", "type txtPhoneNumber 555 0100", "tap btnSave",
                "tap btnAdd", "type txtAccountName alpha mail", "tap btnSave2"));

            Assert.Contains("== My Accounts == selected: 帐户;", screen);
            // In ordinal order 'Z' (90) would sort before 'a' (97), so this expects a
            // case-insensitive or culture-aware sort by name.
            Assert.Contains("  lstBeers:\n      0: alpha mail\n      1: Zeta Bank\n", screen);
            // Show leaves out collapsed elements and everything inside them, so these items must
            // be collapsed after saving.
            Assert.DoesNotContain("[帐户详情]", screen);
            Assert.DoesNotContain("[照片]", screen);
            string stored = phone.Settings();
            foreach (string field in new[] { "<AccountName>Zeta Bank<", "<UserID>zed<", "<Password>pw1<", "<Website>zeta.example<", "<Notes>savings<",
                "<CompanyName>Zeta Corp<", "<AcountNumber>12-34<", "<PhoneNumber>555 0100<", "<AccountName>alpha mail<" })
                Assert.Contains(field, stored);
        }

        [Fact]
        public void SelectShowsTheAccountAndEnablesCallOnlyWithANumber()
        {
            using var phone = new Phone();
            string output = phone.Run("tap btnAdd", "type txtAccountName A", "type txtPhoneNumber 555", "tap btnSave",
                "tap btnAdd", "type txtAccountName B", "tap btnSave", "pick lstBeers 0", "pick lstBeers 1");
            // Cuts the output between the two pick echoes, which leaves only the screen printed
            // after the first pick.
            string first = output.Substring(output.IndexOf("> pick lstBeers 0"));
            first = first.Substring(0, first.IndexOf("> pick lstBeers 1"));

            Assert.Contains("    > 0: A\n      1: B\n", first);
            Assert.Contains("txtAccountName: \"A\"", first);
            Assert.Contains("txtPhoneNumber: \"555\"", first);
            // The newline right after the content shows that no " disabled" suffix follows, so the
            // button is enabled.
            Assert.Contains("btnCall: (呼叫)\n", first);
            string second = Phone.Last(output);
            Assert.Contains("      0: A\n    > 1: B\n", second);
            Assert.Contains("txtAccountName: \"B\"", second);
            Assert.Contains("btnCall: (呼叫) disabled", second);
        }

        [Fact]
        public void SearchListsOnlyMatchingAccountsInAnyCase()
        {
            using var phone = new Phone();
            string output = phone.Run("tap btnAdd", "type txtAccountName Mail", "type txtPassword Secret", "tap btnSave",
                "tap btnAdd", "type txtAccountName Bank", "type txtNotes savings", "tap btnSave",
                "type txtSearch SECRET", "tap btnSearch", "type txtSearch", "tap btnSearch");
            // Starts at the first search, so the first Contains matches the screen after the
            // SECRET search, where "  btnAdd" follows the single row.
            string found = output.Substring(output.IndexOf("> tap btnSearch"));

            // SECRET matches only the password "Secret", so this expects the search to cover the
            // password field and ignore case.
            Assert.Contains("  lstBeers:\n      0: Mail\n  btnAdd", found);
            // "type txtSearch" with no text sets the box to "", after which both accounts are
            // expected again.
            Assert.Contains("  lstBeers:\n      0: Bank\n      1: Mail\n", Phone.Last(output));
        }

        [Fact]
        public void DeleteRemovesTheAccountAndItsPhoto()
        {
            using var phone = new Phone();
            string photo = phone.Photo(8, 6);
            // The opening delete runs with no account selected. The photo's path is the input line
            // after "tap btnSelect", and the photo chooser reads that line as its input.
            phone.Run("tap btnDelete", "tap btnAdd", "type txtAccountName A", "tap btnSave", "tap btnAdd", "type txtAccountName B", "tap btnSelect", photo);
            Assert.Equal(2, phone.Stored().Length);

            string screen = Phone.Last(phone.Run("pick lstBeers 1", "tap btnDelete2"));
            Assert.Contains("  lstBeers:\n      0: A\n  btnAdd", screen);
            Assert.DoesNotContain("[帐户详情]", screen);
            Assert.Single(phone.Stored());
            Assert.DoesNotContain("<AccountName>B<", phone.Settings());

            screen = Phone.Last(phone.Run("pick lstBeers 0", "tap btnDelete"));
            // Deleting the last account is expected to update the tile to a count of zero.
            Assert.Contains("Tile My Accounts: count 0; back My Accounts: 你没有帐户.", screen);
            Assert.Contains("  lstBeers:\n  btnAdd", screen);
        }

        // The selected account comes back as the very account in the list, so that deleting it after a restart removes it.
        [Fact]
        public void AccountsSettingsAndSelectionAreKeptAcrossRestarts()
        {
            using var phone = new Phone();
            phone.Run("tap btnAdd", "type txtAccountName A", "tap btnSave", "tap btnAdd", "type txtAccountName B", "tap btnSave",
                "pick lstBeers 0", "tap chkRandomBackground");

            string screen = phone.Run();
            Assert.Contains("  lstBeers:\n      0: A\n      1: B\n", screen);
            Assert.Contains("chkUseDefaultBackground: [ ]", screen);
            Assert.Contains("chkRandomBackground: [x]", screen);

            phone.Run("tap btnDelete");
            Assert.Contains("  lstBeers:\n      0: B\n  btnAdd", phone.Run());
        }

        [Fact]
        public void TileCountsTheAccounts()
        {
            using var phone = new Phone();
            string output = phone.Run("tap btnAdd", "tap btnAdd", "tap btnAdd");
            // Each tap on btnAdd is expected to add one account, so three taps give a count of 3.
            Assert.Contains("Tile My Accounts: count 3; back My Accounts: You have 3 accounts.", Phone.Last(output));
        }
    }
}
