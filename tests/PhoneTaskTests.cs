/*
 * Checks the app's phone tasks, each of which the app prints as a line of text: photo choosing,
 * storing and clearing, refusing a file that is no image, the start background, calling, e-mail
 * and upgrade. Each Run is a separate start on the same isolated storage, so settings and photos
 * saved in one run are seen by the next.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace MyAccounts.Tests
{
    public class PhoneTaskTests
    {
        [Fact]
        public void PhotoIsStoredAsJpegShownAndCleared()
        {
            using var phone = new Phone();
            string photo = phone.Photo(40, 30);
            // Each line after "tap btnSelect" answers the photo chooser. The empty answer comes
            // first; the second answer, with the PNG path, is what gets stored.
            phone.Run("tap btnAdd", "tap btnSelect", "", "pick lstBeers 0", "tap btnSelect", photo);
            // Apart from the settings XML, storage must hold exactly one file, the photo. Single
            // fails on none or two.
            string stored = phone.Stored().Single(file => !file.EndsWith(".xml"));
            byte[] jpeg = File.ReadAllBytes(stored);

            // A JPEG file begins with the bytes FF D8, so the PNG given was re-encoded.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2));
            Assert.Contains("<ImageName>" + Path.GetFileName(stored) + "<", phone.Settings());
            // On a new start, picking the account shows the photo again at its original 40x30
            // size.
            Assert.Contains("imgBeerPhoto: image 40x30", Phone.Last(phone.Run("pick lstBeers 0")));

            string screen = Phone.Last(phone.Run("pick lstBeers 0", "tap btnClear"));
            Assert.Contains("imgBeerPhoto: none", screen);
            // Clearing the photo also deletes its stored file.
            Assert.False(File.Exists(stored));
        }

        [Fact]
        public void FileThatIsNoImageIsRefusedAndNothingStored()
        {
            using var phone = new Phone();
            string text = Path.Combine(phone.Folder, "notes.txt");
            File.WriteAllText(text, "no image");
            string output = phone.Run("tap btnAdd", "tap btnSelect", text);

            Assert.Contains("MessageBox [注意] 对不起，无法从媒体库加载照片.", output);
            // Storage holds exactly one file, so no photo file was written beside it.
            Assert.Single(phone.Stored());
        }

        // Two accounts, A and B, with photos of 20x10 and 30x15 pixels.
        static void AddTwoAccountsWithPhotos(Phone phone)
        {
            // A becomes item 0 and B item 1. The path lines after each btnSelect answer the
            // chooser.
            phone.Run("tap btnAdd", "type txtAccountName A", "tap btnSave", "pick lstBeers 0", "tap btnSelect", phone.Photo(20, 10),
                "tap btnAdd", "type txtAccountName B", "tap btnSave", "pick lstBeers 1", "tap btnSelect", phone.Photo(30, 15));
        }

        // At start the background is the photo of the highest-rated account.
        [Fact]
        public void RatingChoosesTheFavouriteBackground()
        {
            using var phone = new Phone();
            AddTwoAccountsWithPhotos(phone);
            // A gets one star and B two, then the favourite-image option is ticked. The bare Run()
            // that follows is a start with no commands, so B's 30x15 photo wins.
            phone.Run("pick lstBeers 0", "tap OneStar", "tap btnSave", "pick lstBeers 1", "tap TwoStars", "tap btnSave2", "tap chkUseFavoriteBeerImage");
            Assert.Contains("background: image 30x15", phone.Run());

            // Raising A to five stars makes A the highest rated, so its 20x10 photo becomes the
            // background.
            phone.Run("pick lstBeers 0", "tap FiveStars", "tap btnSave");
            Assert.Contains("background: image 20x10", phone.Run());
        }

        [Fact]
        public void BackgroundChoicesExcludeEachOther()
        {
            using var phone = new Phone();
            AddTwoAccountsWithPhotos(phone);
            // With A's photo cleared, only B still has a photo, so the random background can only
            // be B's 30x15 image.
            phone.Run("pick lstBeers 0", "tap btnClear", "tap chkUseFavoriteBeerImage", "tap chkRandomBackground");
            string screen = phone.Run();
            Assert.Contains("background: image 30x15", screen);
            // Ticking chkRandomBackground unticks the other two background boxes.
            Assert.Contains("chkUseDefaultBackground: [ ] 使用默认背景\n  chkUseFavoriteBeerImage: [ ] 使用最喜欢的图像\n  chkRandomBackground: [x] 随机背景", screen);

            // Ticking the default box unticks the other two and leaves no background image.
            phone.Run("tap chkUseDefaultBackground");
            screen = phone.Run();
            Assert.Contains("background: none", screen);
            Assert.Contains("chkUseDefaultBackground: [x] 使用默认背景\n  chkUseFavoriteBeerImage: [ ] 使用最喜欢的图像\n  chkRandomBackground: [ ] 随机背景", screen);
        }

        [Fact]
        public void CallFollowsThePhoneNumber()
        {
            using var phone = new Phone();
            // "type txtPhoneNumber" with no text empties the field, which disables btnCall, so the
            // second tap is refused.
            string output = phone.Run("tap btnAdd", "type txtCompanyName Bank", "type txtPhoneNumber 555 0100", "tap btnSave",
                "pick lstBeers 0", "tap btnCall", "type txtPhoneNumber", "tap btnCall");

            // The call line names the company and the number typed.
            Assert.Contains("Call Bank at 555 0100", output);
            Assert.Contains("btnCall: (呼叫) disabled", Phone.Last(output));
            Assert.Contains("btnCall is hidden or disabled", Phone.Last(output));
        }

        [Fact]
        public void EmailHoldsEveryListedAccount()
        {
            using var phone = new Phone();
            string output = phone.Run("tap btnAdd", "type txtAccountName A", "type txtCompanyName Co", "type txtAccountNumber 77", "type txtPhoneNumber 555",
                "type txtWebsite a.example", "type txtUserName me", "type txtPassword pw", "type txtNotes n", "tap btnSave", "tap btnEdit");

            // The mail has an empty recipient, and its body lists each field with a label, in a
            // fixed order.
            Assert.Contains("E-mail to \nSubject: My Accounts\nName: A\nCompany Name: Co\nAccount Number: 77\nPhone #: 555\nWebsite: a.example\n"
                + "User ID: me\nPassword: pw\nNotes: n\n", Phone.Last(output));
        }

        [Fact]
        public void SupportAndUpgradeOpenTheirTasks()
        {
            using var phone = new Phone();
            // Both tasks are opened in one start. Each prints its own line.
            string output = phone.Run("tap btnEmailSupport", "tap btnUpgrade");

            Assert.Contains("E-mail to support@vendor.example\nSubject: 支持\n", output);
            Assert.Contains("Marketplace: Applications 00000000-0000-0000-0000-000000000000", output);
        }
    }
}
