/*
 * Checks the password feature through the app's text interface, where every Run is a fresh start
 * of the app on the same storage. Ticking chkPassword shows the two password fields and saves
 * RequirePassword in the settings XML. A password is saved only when both fields match. Once one
 * is set, each start shows the login and nothing else until the right password is typed.
 */
using Xunit;

namespace MyAccounts.Tests
{
    public class PasswordTests
    {
        [Fact]
        public void RequiringAPasswordShowsItsFieldsAndIsSaved()
        {
            using var phone = new Phone();
            // Last keeps only the screen after the final command, so this checks that the fields
            // appear right after the tap.
            Assert.Contains("pwbPasswordOne", Phone.Last(phone.Run("tap chkPassword")));
            Assert.Contains("<RequirePassword>true<", phone.Settings());

            // This is a new start with RequirePassword already true, so btnLogIn is tapped before
            // the box is unticked.
            Assert.DoesNotContain("pwbPasswordOne", Phone.Last(phone.Run("tap btnLogIn", "tap chkPassword")));
            Assert.Contains("<RequirePassword>false<", phone.Settings());
        }

        [Fact]
        public void OnlyTwoEqualPasswordsAreSaved()
        {
            using var phone = new Phone();
            // The second attempt leaves the fields as "xy" and "xyz", which differ.
            string output = phone.Run("tap chkPassword", "type pwbPasswordOne abc", "type pwbPasswordTwo abc", "tap btnVerifyPasswords",
                "type pwbPasswordTwo xyz", "type pwbPasswordOne xy", "tap btnVerifyPasswords");

            Assert.Contains("MessageBox [注意] 密码保存成功.", output);
            // The mismatch message must belong to the second verify, since Last cuts off
            // everything before it.
            Assert.Contains("MessageBox [注意] 你输入的密码不符，请重试", Phone.Last(output));
            // The refused attempt leaves the first saved password in the settings.
            Assert.Contains("<Password>abc<", phone.Settings());
        }

        [Fact]
        public void StartAsksForThePasswordBeforeAnythingElse()
        {
            using var phone = new Phone();
            // One start adds account A and sets the password "abc". The next Run is a later start.
            phone.Run("tap btnAdd", "type txtAccountName A", "tap btnSave", "tap chkPassword", "type pwbPasswordOne abc", "type pwbPasswordTwo abc", "tap btnVerifyPasswords");

            // btnAdd is tapped before logging in to show the main page is out of reach, then the
            // wrong password "abd" is tried.
            string output = phone.Run("tap btnAdd", "type pwbPassword abd", "tap btnLogIn");
            Assert.Contains("btnAdd is hidden or disabled: nothing happens.", output);
            Assert.Contains("MessageBox [注意] 密码错误,请再试一次.", output);
            Assert.DoesNotContain("[帐户]", output);
            Assert.Contains("[登录]", output);

            string screen = Phone.Last(phone.Run("type pwbPassword abc", "tap btnLogIn"));
            Assert.DoesNotContain("[登录]", screen);
            // After the right password the account list shows A at index 0.
            Assert.Contains("[帐户]\n  lstBeers:\n      0: A\n", screen);
            Assert.Contains("[设置]", screen);
            Assert.Contains("[关于]", screen);
        }
    }
}
