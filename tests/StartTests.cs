/*
 * Checks the screen of a first start. The tile and back lines come first, then the main page with
 * its account, settings and about sections at their defaults, with the trial's ad and upgrade
 * button. A second test runs the app inside the test process with the licence made paid, and
 * restores it afterwards.
 */
using System.IO;
using Microsoft.Phone.Marketplace;
using PhoneStandIn;
using Xunit;

namespace MyAccounts.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMainPageInTrial()
        {
            using var phone = new Phone();
            string screen = phone.Run();

            // StartsWith fixes the order: the tile and back text, then the page header, then the
            // empty account list.
            Assert.StartsWith("Tile My Accounts: count 0; back My Accounts: 你没有帐户.\n== My Accounts == selected: 帐户; background: none\n[帐户]\n  lstBeers:\n", screen);
            Assert.Contains("[设置]\n  chkUseDefaultBackground: [x] 使用默认背景\n  chkUseFavoriteBeerImage: [ ] 使用最喜欢的图像\n  chkRandomBackground: [ ] 随机背景\n  chkPassword: [ ] 需要密码\n[关于]", screen);
            Assert.Contains("  btnUpgrade: (升级)\n  lblAppVersion: 我的帐户版本是1.0.0.0\n", screen);
            Assert.Contains("adSpace: ad", screen);
            // With no account picked and no password set, the detail, photo and login sections are
            // not shown.
            Assert.DoesNotContain("[帐户详情]", screen);
            Assert.DoesNotContain("[照片]", screen);
            Assert.DoesNotContain("[登录]", screen);
        }

        // Only a test may make the licence paid: the ad leaves the tree and the upgrade button hides.
        [Fact]
        public void PaidLicenceRemovesTheAdAndTheUpgrade()
        {
            using var phone = new Phone();
            // The app now runs inside this process, so the storage folder is set here, as Run sets
            // it for the child process.
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", phone.Folder);
            var screen = new StringWriter();
            // Trial is a static value, so the finally block sets it back to trial for the other
            // tests in this process.
            LicenseInformation.Trial = false;
            try
            {
                // The empty input gives no commands, so the run only prints the start screen.
                Host.Start(typeof(App).Assembly, new StringReader(""), screen).Run();
            }
            finally
            {
                LicenseInformation.Trial = true;
            }

            Assert.Contains("lblAppVersion: 我的帐户版本是1.0.0.0", screen.ToString());
            Assert.DoesNotContain("adSpace", screen.ToString());
            Assert.DoesNotContain("btnUpgrade", screen.ToString());
        }
    }
}
