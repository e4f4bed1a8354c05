/*
 * Holds one account's fields, which XmlSerializer writes as part of the account list in
 * AppSettings; every string starts empty and Raiting starts at zero.
 */
namespace MyAccounts
{
    public class Account
    {
        public Account()
        {
            // Empty rather than null, so a new account is written as <AccountName /> and the like
            // instead of the element being left out.
            AccountName = UserID = Password = Website = Notes = CompanyName = AcountNumber = PhoneNumber = ImageName = string.Empty;
        }

        public string AccountName { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
        public string Website { get; set; }
        public string Notes { get; set; }
        public string CompanyName { get; set; }
        public string AcountNumber { get; set; }
        public string PhoneNumber { get; set; }
        public string ImageName { get; set; }
        public int Raiting { get; set; }
    }
}
