/*
 * Runs a panorama page that lists stored accounts, edits the selected one, picks a background
 * image and can hide everything behind a password. All shared state lives in the static
 * MyAccounts.AppSettings: Wines holds the accounts, SelectedWine is the one being edited, and it
 * also holds the background flags and the password. On load, MainPage_Loaded reads the settings,
 * sets which panels show, then calls LoadBackground and DataBind, and DataBind ends by refreshing
 * the start tile through SetupTile. Selecting a list item sets SelectedWine, and UpdateAccountInfo
 * copies its fields into the text boxes. SaveData copies them back and calls
 * MyAccounts.SaveSettings, while pct_Completed stores a chosen photo as a JPEG in isolated storage
 * under the account's ImageName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;
using System.IO;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Tasks;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MyAccounts
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
            // Bindings in the page's XAML resolve against App.ViewModel.
            this.DataContext = App.ViewModel;
            // Settings loading and control setup wait for Loaded, so they run after
            // InitializeComponent has created the named controls.
            this.Loaded += new RoutedEventHandler(MainPage_Loaded);            
        }

        #region Event Handlers....

        /// <summary>
        /// Prepares the page each time it loads: version label, trial and password panels, settings
        /// check boxes, background and list. Any exception is reported in one message box, and the
        /// steps after the failing one are skipped.
        /// </summary>
        void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                string[] sVersion = Assembly.GetExecutingAssembly().FullName.Split(',');
                lblAppVersion.Text = "我的帐户版本是" + sVersion[1].Trim().Replace("Version=", "");

                // MyAccounts.Loaded keeps LoadSettings from running again when the page loads a
                // second time.
                if (!MyAccounts.Loaded)
                {
                    MyAccounts.LoadSettings();
                }

                // For a full licence the ad control is taken out of LayoutRoot, not only
                // collapsed, so it takes no layout space; the upgrade button shows only in trial
                // mode.
                if (!MyAccounts.IsTrial)
                {
                    adSpace.Visibility = Visibility.Collapsed;
                    LayoutRoot.Children.Remove(adSpace);
                    btnUpgrade.Visibility = Visibility.Collapsed;
                }
                else
                {
                    btnUpgrade.Visibility = Visibility.Visible;
                }

                chkUseDefaultBackground.IsChecked = MyAccounts.AppSettings.UseDefaultBackground;
                chkUseFavoriteBeerImage.IsChecked = MyAccounts.AppSettings.UseFavorite;
                chkRandomBackground.IsChecked = MyAccounts.AppSettings.UseRandom;
                chkPassword.IsChecked = MyAccounts.AppSettings.RequirePassword;

                // With a password required, only the verify panel shows; btnLogIn_Click reveals
                // the list, settings and about panels after a match. Without one, ctlBeer and
                // ctlBeerPhoto keep whatever visibility the XAML gave them.
                if (MyAccounts.AppSettings.RequirePassword)
                {
                    ctlVerify.Visibility = Visibility.Visible;
                    ctlBeer.Visibility = Visibility.Collapsed;
                    ctlBeerPhoto.Visibility = Visibility.Collapsed;
                    ctlBeers.Visibility = Visibility.Collapsed;
                    ctlSeetings.Visibility = Visibility.Collapsed;
                    ctlAbout.Visibility = Visibility.Collapsed;
                    // canPasswords holds the two fields used to set the password, shown whenever
                    // RequirePassword is on, as chkPassword_Checked also does.
                    canPasswords.Visibility = Visibility.Visible;
                }
                else
                {
                    ctlVerify.Visibility = Visibility.Collapsed;
                    ctlBeers.Visibility = Visibility.Visible;
                    ctlSeetings.Visibility = Visibility.Visible;
                    ctlAbout.Visibility = Visibility.Visible;
                    canPasswords.Visibility = Visibility.Collapsed;
                }

                // Both boxes start with the stored password, so btnVerifyPasswords_Click sees them
                // equal until the user changes one.
                pwbPasswordOne.Password = MyAccounts.AppSettings.Password;
                pwbPasswordTwo.Password = MyAccounts.AppSettings.Password;
                LoadBackground();
                DataBind();
            }
            catch (Exception ex) { MessageBox.Show("对不起，无法加载设置.  " + ex.Message, "注意", MessageBoxButton.OK); }
        }

        /// <summary>
        /// Writes the account count to the app's first active tile. With 3 accounts the back reads
        /// "You have 3 accounts."; a count of 0 takes the second branch and exactly 1 takes the
        /// third. The front badge shows the full count of Wines, not the filtered list.
        /// </summary>
        void SetupTile()
        {
            string backContent = string.Empty;

            if (MyAccounts.AppSettings.Wines.Count > 1)
            {
                backContent = "You have " + MyAccounts.AppSettings.Wines.Count.ToString() + " accounts.";
            }
            else if (MyAccounts.AppSettings.Wines.Count == 0)
            {
                backContent = "你没有帐户.";
            }
            else
            {
                backContent = "你有一个帐户.";
            }

            // The first entry of ActiveTiles is the application's primary tile.
            ShellTile tile = ShellTile.ActiveTiles.First();
            if (tile != null)
            {
                StandardTileData tileData = new StandardTileData
                {
                    Title = "My Accounts",
                    BackgroundImage = null,
                    Count = MyAccounts.AppSettings.Wines.Count,

                    BackTitle = "My Accounts",
                    BackBackgroundImage = null,
                    BackContent = backContent                    
                };
                tile.Update(tileData);
            }
        }

        #endregion

        #region Helper Methods...

        /// <summary>
        /// Sets the panorama background from an account photo. UseDefaultBackground leaves the
        /// current background untouched. UseFavorite takes the best-rated account. Otherwise,
        /// including when UseRandom is false too, a random account with a photo is picked. Any
        /// error is swallowed, which leaves the background as it was.
        /// </summary>
        void LoadBackground()
        {
            try
            {
                if (!MyAccounts.AppSettings.UseDefaultBackground)
                {
                    if (MyAccounts.AppSettings.UseFavorite)
                    {
                        Account TopAccount = null;
                        // Raiting starts at 0 and the test is strict, so unrated accounts never
                        // win and ties go to the earliest account: ratings 3, 5, 5 pick the first
                        // 5.
                        int Raiting = 0;
                        foreach (Account oAccount in MyAccounts.AppSettings.Wines)
                        {
                            if (oAccount.Raiting > Raiting)
                            {
                                TopAccount = oAccount;
                                Raiting = oAccount.Raiting;
                            }
                        }

                        if (TopAccount != null)
                        {
                            // Only the single top-rated account is tried; if it has no image name
                            // or no file, the background stays as it is.
                            if (TopAccount.ImageName != string.Empty)
                            {
                                IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
                                if (storage.FileExists(TopAccount.ImageName))
                                {
                                    using IsolatedStorageFileStream isoFileStream = storage.OpenFile(TopAccount.ImageName, FileMode.OpenOrCreate);
                                    BitmapImage objBitImg = new BitmapImage();
                                    // SetSource reads the stream while it is still open; the using
                                    // declaration closes it when the enclosing block ends.
                                    objBitImg.SetSource(isoFileStream);

                                    ImageBrush objBrush = new ImageBrush();
                                    objBrush.ImageSource = objBitImg;
                                    PanoramaControl.Background = objBrush;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Only accounts with an image name are candidates, so accounts without
                        // photos are never drawn.
                        List<Account> lstAccounts = new List<Account>();
                        foreach (Account oAccount in MyAccounts.AppSettings.Wines)
                        {
                            if (oAccount.ImageName != string.Empty)
                            {
                                lstAccounts.Add(oAccount);
                            }
                        }

                        if (lstAccounts.Count > 0)
                        {
                            // The seed is the current second, a value from 0 to 59.
                            Random rndAccount = new Random(DateTime.Now.Second);
                            // Next's upper bound is exclusive, so with 4 candidates the index is 0
                            // to 3.
                            Account TopAccount = lstAccounts[rndAccount.Next(0, lstAccounts.Count)];
                            if (TopAccount.ImageName != string.Empty)
                            {
                                IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
                                if (storage.FileExists(TopAccount.ImageName))
                                {
                                    using IsolatedStorageFileStream isoFileStream = storage.OpenFile(TopAccount.ImageName, FileMode.OpenOrCreate);
                                    BitmapImage objBitImg = new BitmapImage();
                                    objBitImg.SetSource(isoFileStream);

                                    ImageBrush objBrush = new ImageBrush();
                                    objBrush.ImageSource = objBitImg;
                                    PanoramaControl.Background = objBrush;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Rebuilds lstBeers from Wines, keeps only accounts matching txtSearch, sorts them by
        /// name, binds the list, then refreshes the tile. Any exception ends the method quietly,
        /// skipping the binding and the tile update.
        /// </summary>
        void DataBind()
        {
            try
            {
                // ItemsSource is cleared before Items.Clear because an ItemsControl's Items cannot
                // be changed while ItemsSource is set.
                lstBeers.ItemsSource = null;
                lstBeers.Items.Clear();
                // New MyListItem controls are made on every bind, so a highlight set by
                // lstBeers_SelectionChanged does not carry over to the new list.
                List<MyListItem> lstItems = new List<MyListItem>();

                foreach (Account oAccount in MyAccounts.AppSettings.Wines)
                {
                    MyListItem objItem = new MyListItem();
                    // An empty search box lets every account through.
                    if (txtSearch.Text.Length <= 0)
                    {
                        objItem.Update(oAccount);
                        lstItems.Add(objItem);
                    }
                    else
                    {
                        
                        // Case-insensitive substring match over seven fields, with both sides
                        // lowered. Searching "Bank" matches a CompanyName of "First bank". If any
                        // of these fields is null, the call throws and the outer catch ends the
                        // bind.
                        if (oAccount.AccountName.ToLower().Contains(txtSearch.Text.ToLower()) ||
                            oAccount.Notes.ToLower().Contains(txtSearch.Text.ToLower()) ||
                            oAccount.UserID.ToLower().Contains(txtSearch.Text.ToLower()) ||
                            oAccount.Password.ToLower().Contains(txtSearch.Text.ToLower()) ||
                            oAccount.AcountNumber.ToLower().Contains(txtSearch.Text.ToLower()) ||
                            oAccount.CompanyName.ToLower().Contains(txtSearch.Text.ToLower()) ||
                            oAccount.PhoneNumber.ToLower().Contains(txtSearch.Text.ToLower()))
                        {
                            objItem.Update(oAccount);
                            lstItems.Add(objItem);
                        }
                    }
                    objItem.Height = 70;
                    objItem.Width = 400;
                }

                // The list is sorted only when it has two or more items, by AccountName with
                // string.CompareTo, which compares by culture.
                if (lstItems.Count > 1)
                {
                    lstItems.Sort(delegate (MyListItem f1, MyListItem f2) { return f1.ThisAccount.AccountName.CompareTo(f2.ThisAccount.AccountName); });
                }

                lstBeers.ItemsSource = lstItems;

                // The tile is refreshed after every bind, so its count follows adds and deletes.
                SetupTile();
            }
            catch (Exception ex)    {                    ex.ToString();           }
        }
        /// <summary>
        /// Fills the edit boxes, call button and photo from SelectedWine. With no selection it
        /// clears the boxes and hides btnSave. Errors outside the photo step end the method
        /// quietly.
        /// </summary>
        void UpdateAccountInfo()
        {
            try
            {
                if (MyAccounts.AppSettings.SelectedWine != null)
                {
                    txtAccountName.Text = MyAccounts.AppSettings.SelectedWine.AccountName;
                    txtUserName.Text = MyAccounts.AppSettings.SelectedWine.UserID;
                    txtWebsite.Text = MyAccounts.AppSettings.SelectedWine.Website;
                    txtNotes.Text = MyAccounts.AppSettings.SelectedWine.Notes;
                    txtAccountNumber.Text = MyAccounts.AppSettings.SelectedWine.AcountNumber;
                    txtCompanyName.Text = MyAccounts.AppSettings.SelectedWine.CompanyName;
                    txtPhoneNumber.Text = MyAccounts.AppSettings.SelectedWine.PhoneNumber;
                    txtPassword.Text = MyAccounts.AppSettings.SelectedWine.Password;

                    // Same rule as txtPhoneNumber_TextChanged: calling is allowed only with a
                    // non-empty number.
                    if (txtPhoneNumber.Text.Length > 0)
                    {
                        btnCall.IsEnabled = true;
                    }
                    else
                    {
                        btnCall.IsEnabled = false;
                    }

                    try
                    {
                        // The photo is cleared first, so a previous account's picture does not
                        // stay on screen when this account has none or its load fails.
                        imgBeerPhoto.Source = null;
                        if (MyAccounts.AppSettings.SelectedWine.ImageName != string.Empty)
                        {
                            IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
                            if (storage.FileExists(MyAccounts.AppSettings.SelectedWine.ImageName))
                            {
                                using IsolatedStorageFileStream isoFileStream = storage.OpenFile(MyAccounts.AppSettings.SelectedWine.ImageName, FileMode.OpenOrCreate);
                                BitmapImage imBitmap = new BitmapImage();
                                imBitmap.SetSource(isoFileStream);

                                imgBeerPhoto.Source = imBitmap;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                        MessageBox.Show("对不起，无法从媒体库添加照片.", "注意", MessageBoxButton.OK);
                    }

                    btnSave2.Visibility = Visibility.Visible;

                    btnSave.Visibility = Visibility.Visible;
                }
                else
                {
                    txtAccountName.Text = string.Empty;
                    txtUserName.Text = string.Empty;
                    txtWebsite.Text = string.Empty;
                    txtNotes.Text = string.Empty;
                    txtAccountNumber.Text = string.Empty;
                    txtCompanyName.Text = string.Empty;
                    txtPhoneNumber.Text = string.Empty;
                    txtPassword.Text = string.Empty;

                    btnSave.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Copies the edit boxes into SelectedWine, persists all settings, and returns the panorama
        /// to the list while hiding the two detail panels. It does not rebind the list; callers
        /// call DataBind afterwards so a changed name appears and is re-sorted. With no selection
        /// nothing happens.
        /// </summary>
        void SaveData()
        {
            try
            {
                if (MyAccounts.AppSettings.SelectedWine != null)
                {
                    MyAccounts.AppSettings.SelectedWine.AccountName = txtAccountName.Text;
                    MyAccounts.AppSettings.SelectedWine.Notes = txtNotes.Text;
                    MyAccounts.AppSettings.SelectedWine.UserID = txtUserName.Text;
                    MyAccounts.AppSettings.SelectedWine.Password = txtPassword.Text;
                    MyAccounts.AppSettings.SelectedWine.Website = txtWebsite.Text;
                    MyAccounts.AppSettings.SelectedWine.PhoneNumber = txtPhoneNumber.Text;
                    MyAccounts.AppSettings.SelectedWine.AcountNumber = txtAccountNumber.Text;
                    MyAccounts.AppSettings.SelectedWine.CompanyName = txtCompanyName.Text;

                    MyAccounts.SaveSettings();

                    // Moves the panorama to the list panel by setting its SelectedItem property;
                    // every panel switch in this page then calls Measure.
                    PanoramaControl.SetValue(Panorama.SelectedItemProperty, ctlBeers);
                    PanoramaControl.Measure(new Size(0, 0));

                    this.ctlBeer.Visibility = Visibility.Collapsed;
                    this.ctlBeerPhoto.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("对不起，无法保存帐户.  " + ex.Message, "注意", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Removes the selected account's photo file, clears its ImageName and refreshes the edit
        /// panel. SelectedWine must be set; otherwise the exception is swallowed. The ImageName
        /// change is not saved here: btnDelete_Click saves afterwards, while btnClear_Click relies
        /// on a later SaveSettings.
        /// </summary>
        void DeleteImage()
        {
            try
            {
                imgBeerPhoto.Source = null;
                IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
                if (storage.FileExists(MyAccounts.AppSettings.SelectedWine.ImageName))
                {
                    try
                    {
                        storage.DeleteFile(MyAccounts.AppSettings.SelectedWine.ImageName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("无法删除已保存的图像.", "注意", MessageBoxButton.OK);
                    }
                }
                // ImageName is cleared even when the delete failed, so the account no longer
                // points to the file.
                MyAccounts.AppSettings.SelectedWine.ImageName = String.Empty;
                imgBeerPhoto.Source = null;
                UpdateAccountInfo();
            }
            catch (Exception ex) { }
        }
        #endregion

        #region Button Events....
        /// <summary>
        /// Handles the photo chooser's result: makes sure the account has a file name, saves the
        /// photo as a JPEG, refreshes the background and the edit panel, shows the photo panel and
        /// unsubscribes. A cancelled chooser changes nothing.
        /// </summary>
        void pct_Completed(object sender, PhotoResult e)
        {
            try
            {
                // Launching a chooser can take the app out of the foreground, so the settings are
                // loaded again if MyAccounts reports them unloaded.
                if (!MyAccounts.Loaded)
                {
                    MyAccounts.LoadSettings();
                }

                if (e.TaskResult == TaskResult.OK)
                {
                    #region If no name, give it a GUID name....

                    if (MyAccounts.AppSettings.SelectedWine.ImageName == string.Empty)
                    {
                        // The first photo gets a new GUID as its file name; later photos reuse
                        // that name and overwrite the file through FileMode.Create.
                        MyAccounts.AppSettings.SelectedWine.ImageName = Guid.NewGuid().ToString();
                    }

                    #endregion

                    #region Save the image as a JPg for the current account....

                    if (MyAccounts.AppSettings.SelectedWine != null)
                    {
                        BitmapImage imBitmap = new BitmapImage();
                        imBitmap.SetSource(e.ChosenPhoto);
                        imgBeerPhoto.Source = imBitmap;

                        if (MyAccounts.AppSettings.SelectedWine.ImageName != String.Empty)
                        {
                            IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
                            IsolatedStorageFileStream isoFileStream = storage.OpenFile(MyAccounts.AppSettings.SelectedWine.ImageName, FileMode.Create);
                            // The displayed bitmap is re-encoded through WriteableBitmap.SaveJpeg
                            // at its full pixel size, orientation 0 and quality 100.
                            WriteableBitmap myWriteableBitmap = new WriteableBitmap((BitmapSource)imgBeerPhoto.Source);
                            myWriteableBitmap.SaveJpeg(isoFileStream, myWriteableBitmap.PixelWidth, myWriteableBitmap.PixelHeight, 0, 100);
                            isoFileStream.Close();
                            // Settings are saved because ImageName may have just been assigned.
                            MyAccounts.SaveSettings();
                        }
                    }

                    #endregion

                    // The new photo can change which image the favourite or random background
                    // picks.
                    LoadBackground();
                    UpdateAccountInfo();
                    this.ctlBeer.Visibility = Visibility.Visible;
                    this.ctlBeerPhoto.Visibility = Visibility.Visible;
                    PanoramaControl.SetValue(Panorama.SelectedItemProperty, ctlBeerPhoto);
                    PanoramaControl.Measure(new Size(0, 0));
                    PhotoChooserTask objMedia = (PhotoChooserTask)sender;
                    // The chooser is the sender; the handler is detached from it after a
                    // successful pick.
                    objMedia.Completed -= new EventHandler<PhotoResult>(pct_Completed);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("对不起，无法从媒体库加载照片.  " + ex.ToString(), "注意", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Removes the photo from the selected account through DeleteImage.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            DeleteImage();
        }

        /// <summary>
        /// Dials the saved PhoneNumber with CompanyName as the display name; text typed into
        /// txtPhoneNumber but not yet saved is not used.
        /// </summary>
        private void btnCall_Click(object sender, RoutedEventArgs e)
        {
            PhoneCallTask phoneCallTask = new PhoneCallTask();
            phoneCallTask.DisplayName = MyAccounts.AppSettings.SelectedWine.CompanyName;
            phoneCallTask.PhoneNumber = MyAccounts.AppSettings.SelectedWine.PhoneNumber;
            phoneCallTask.Show();
        }

        /// <summary>
        /// Opens a pre-filled support e-mail; the user still sends it.
        /// </summary>
        private void btnEmailSupport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EmailComposeTask email = new EmailComposeTask();
                email.Body = "关于我的帐户我有一个建议或问题p.  ";
                email.To = "support@vendor.example";
                email.Subject = "支持";
                email.Show();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Saves the current edits before opening the photo chooser, so they are stored when
        /// pct_Completed later reloads the edit panel. SaveData also switches to the list panel;
        /// pct_Completed switches back to the photo panel.
        /// </summary>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveData();

                PhotoChooserTask objMedia = new PhotoChooserTask();
                objMedia.Completed += new EventHandler<PhotoResult>(pct_Completed);
                objMedia.Show();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Opens the marketplace details page for the app so a trial user can buy it.
        /// </summary>
        private void btnUpgrade_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MarketplaceDetailTask task = new MarketplaceDetailTask()
                {
                    ContentType = MarketplaceContentType.Applications,
                    ContentIdentifier = "00000000-0000-0000-0000-000000000000"
                };

                task.Show();
            }
            catch (Exception ex)            {              MessageBox.Show(ex.Message);            }
        }

        /// <summary>
        /// Marks the tapped item, makes its account SelectedWine, saves the settings and opens the
        /// detail panel. If SelectedItem is null, the cast yields null, the next line throws and
        /// the empty catch ends the handler.
        /// </summary>
        private void lstBeers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                imgBeerPhoto.Source = null;

                // Every item's highlight is reset first, so only the selected one stays dark gray.
                foreach (MyListItem oList in lstBeers.Items)
                {
                    oList.recBackGround.Fill = new SolidColorBrush(Colors.Transparent);
                }

                MyListItem oListItem = (MyListItem)lstBeers.SelectedItem;
                oListItem.recBackGround.Fill = new SolidColorBrush(Colors.DarkGray);
                MyAccounts.AppSettings.SelectedWine = oListItem.ThisAccount;

                MyAccounts.SaveSettings();

                this.ctlBeer.Visibility = Visibility.Visible;
                this.ctlBeerPhoto.Visibility = Visibility.Visible;

                UpdateAccountInfo();

                PanoramaControl.SetValue(Panorama.SelectedItemProperty, ctlBeer);
                PanoramaControl.Measure(new Size(0, 0));

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The three background boxes act as one choice: checking one clears the other two, then
        /// all three states are saved. Clearing a box raises Unchecked, not Checked, so the
        /// handlers do not call each other. The new mode takes effect at the next LoadBackground.
        /// </summary>
        private void chkUseDefaultBackground_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                chkRandomBackground.IsChecked = false;
                chkUseFavoriteBeerImage.IsChecked = false;

                MyAccounts.AppSettings.UseDefaultBackground = chkUseDefaultBackground.IsChecked.Value;
                MyAccounts.AppSettings.UseFavorite = chkUseFavoriteBeerImage.IsChecked.Value;
                MyAccounts.AppSettings.UseRandom = chkRandomBackground.IsChecked.Value;

                MyAccounts.SaveSettings();
            }
            catch (Exception ex)            {            }
        }

        /// <summary>
        /// Same one-choice rule as chkUseDefaultBackground_Checked, with favourite-photo mode
        /// selected.
        /// </summary>
        private void chkUseFavoriteBeerImage_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                chkRandomBackground.IsChecked = false;
                chkUseDefaultBackground.IsChecked = false;

                MyAccounts.AppSettings.UseDefaultBackground = chkUseDefaultBackground.IsChecked.Value;
                MyAccounts.AppSettings.UseFavorite = chkUseFavoriteBeerImage.IsChecked.Value;
                MyAccounts.AppSettings.UseRandom = chkRandomBackground.IsChecked.Value;

                MyAccounts.SaveSettings();
            }
            catch (Exception ex)            {            }
        }

        /// <summary>
        /// Same one-choice rule as chkUseDefaultBackground_Checked, with random-photo mode
        /// selected.
        /// </summary>
        private void chkRandomBackground_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                chkUseDefaultBackground.IsChecked = false;
                chkUseFavoriteBeerImage.IsChecked = false;

                MyAccounts.AppSettings.UseDefaultBackground = chkUseDefaultBackground.IsChecked.Value;
                MyAccounts.AppSettings.UseFavorite = chkUseFavoriteBeerImage.IsChecked.Value;
                MyAccounts.AppSettings.UseRandom = chkRandomBackground.IsChecked.Value;

                MyAccounts.SaveSettings();
            }
            catch (Exception ex)            {            }
        }

        /// <summary>
        /// Same flow as btnSave_Click without its selection check; SaveData does its own check, and
        /// the list is rebound either way.
        /// </summary>
        private void btnSave2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveData();

                DataBind();
                PanoramaControl.SetValue(Panorama.SelectedItemProperty, ctlBeers);
                PanoramaControl.Measure(new Size(0, 0));
            }
            catch (Exception ex)            {            }
        }

        #region Ratings....

        /// <summary>
        /// Sets a rating of 1 on the selected account. The rating handlers change only the
        /// in-memory account; it is stored when a later SaveSettings runs, and LoadBackground reads
        /// it in favourite mode.
        /// </summary>
        private void OneStar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MyAccounts.AppSettings.SelectedWine != null)
                {
                    MyAccounts.AppSettings.SelectedWine.Raiting = 1;
                }
            }
            catch (Exception ex)            {            }
        }

        /// <summary>
        /// Sets a rating of 2, stored only when settings are next saved.
        /// </summary>
        private void TwoStars_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MyAccounts.AppSettings.SelectedWine != null)
                {
                    MyAccounts.AppSettings.SelectedWine.Raiting = 2;
                }
            }
            catch (Exception ex)            {            }
        }

        /// <summary>
        /// Sets a rating of 3, stored only when settings are next saved.
        /// </summary>
        private void ThreeStars_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MyAccounts.AppSettings.SelectedWine != null)
                {
                    MyAccounts.AppSettings.SelectedWine.Raiting = 3;
                }
            }
            catch (Exception ex)            {      MessageBox.Show(ex.Message);      }
        }

        /// <summary>
        /// Sets a rating of 4, stored only when settings are next saved.
        /// </summary>
        private void FourStars_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MyAccounts.AppSettings.SelectedWine != null)
                {
                    MyAccounts.AppSettings.SelectedWine.Raiting = 4;
                }
            }
            catch (Exception ex)            {            }
        }

        /// <summary>
        /// Sets a rating of 5, the highest the handlers give, so this account wins favourite mode
        /// unless an earlier account also has 5.
        /// </summary>
        private void FiveStars_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MyAccounts.AppSettings.SelectedWine != null)
                {
                    MyAccounts.AppSettings.SelectedWine.Raiting = 5;
                }
            }
            catch (Exception ex)            {            }
        }

        #endregion

        /// <summary>
        /// Re-filters the list with the current search text.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DataBind();
        }

        /// <summary>
        /// Adds a blank account, selects it and saves it at once, rebinds the list (and so the tile
        /// count), then opens the detail panel empty for editing.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MyAccounts.AppSettings.SelectedWine = new Account();
                MyAccounts.AppSettings.Wines.Add(MyAccounts.AppSettings.SelectedWine);

                MyAccounts.SaveSettings();

                DataBind();
                UpdateAccountInfo();

                this.ctlBeer.Visibility = Visibility.Visible;
                this.ctlBeerPhoto.Visibility = Visibility.Visible;
                PanoramaControl.SetValue(Panorama.SelectedItemProperty, ctlBeer);
                PanoramaControl.Measure(new Size(0, 0));
            }
            catch (Exception ex)            {            }
        }

        /// <summary>
        /// Composes an e-mail listing every account now in lstBeers, so an active search limits
        /// what is sent. String concatenation treats a null starting Body as empty; each account
        /// takes eight lines followed by a blank line.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EmailComposeTask objEmail = new EmailComposeTask();
                objEmail.Subject = "My Accounts";

                foreach (MyListItem oListItem in lstBeers.Items)
                {
                    objEmail.Body = objEmail.Body + "Name: " + oListItem.ThisAccount.AccountName + Environment.NewLine;
                    objEmail.Body = objEmail.Body + "Company Name: " + oListItem.ThisAccount.CompanyName + Environment.NewLine;
                    objEmail.Body = objEmail.Body + "Account Number: " + oListItem.ThisAccount.AcountNumber + Environment.NewLine;
                    objEmail.Body = objEmail.Body + "Phone #: " + oListItem.ThisAccount.PhoneNumber + Environment.NewLine;
                    objEmail.Body = objEmail.Body + "Website: " + oListItem.ThisAccount.Website + Environment.NewLine;
                    objEmail.Body = objEmail.Body + "User ID: " + oListItem.ThisAccount.UserID + Environment.NewLine;
                    objEmail.Body = objEmail.Body + "Password: " + oListItem.ThisAccount.Password + Environment.NewLine;
                    objEmail.Body = objEmail.Body + "Notes: " + oListItem.ThisAccount.Notes + Environment.NewLine + Environment.NewLine;
                }
                objEmail.Show();

            }
            catch (Exception ex)            {            }
        }

        /// <summary>
        /// Deletes the selected account and its photo. The account is removed and saved first;
        /// DeleteImage runs while SelectedWine still points at it, since it needs the image name.
        /// Only then is the selection cleared and saved again, and the rebind updates the list and
        /// tile.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (MyAccounts.AppSettings.SelectedWine != null)
                {
                    MyAccounts.AppSettings.Wines.Remove(MyAccounts.AppSettings.SelectedWine);
                    MyAccounts.SaveSettings();

                    DeleteImage();

                    MyAccounts.AppSettings.SelectedWine = null;
                    MyAccounts.SaveSettings();

                    DataBind();

                    this.ctlBeer.Visibility = Visibility.Collapsed;
                    this.ctlBeerPhoto.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same delete sequence as btnDelete_Click, for the second delete button.
        /// </summary>
        private void btnDelete2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (MyAccounts.AppSettings.SelectedWine != null)
                {
                    MyAccounts.AppSettings.Wines.Remove(MyAccounts.AppSettings.SelectedWine);
                    MyAccounts.SaveSettings();

                    DeleteImage();

                    MyAccounts.AppSettings.SelectedWine = null;
                    MyAccounts.SaveSettings();

                    DataBind();

                    this.ctlBeer.Visibility = Visibility.Collapsed;
                    this.ctlBeerPhoto.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)            {            }
        }

        /// <summary>
        /// Saves edits only when an account is selected, then rebinds so a renamed account is
        /// re-sorted, and shows the list.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (MyAccounts.AppSettings.SelectedWine != null)
                {
                    SaveData();

                    DataBind();
                    PanoramaControl.SetValue(Panorama.SelectedItemProperty, ctlBeers);
                    PanoramaControl.Measure(new Size(0, 0));
                }
            }
            catch (Exception ex)            {            }
        }

        /// <summary>
        /// Turns the password requirement on and shows the fields for setting it; the stored
        /// password changes only through btnVerifyPasswords_Click.
        /// </summary>
        private void chkPassword_Checked(object sender, RoutedEventArgs e)
        {
            canPasswords.Visibility = Visibility.Visible;
            MyAccounts.AppSettings.RequirePassword = true;
            MyAccounts.SaveSettings();
        }

        /// <summary>
        /// Turns the requirement off and hides the setup fields; the stored password is kept.
        /// </summary>
        private void chkPassword_Unchecked(object sender, RoutedEventArgs e)
        {
            canPasswords.Visibility = Visibility.Collapsed;
            MyAccounts.AppSettings.RequirePassword = false;
            MyAccounts.SaveSettings();
        }

        /// <summary>
        /// Stores the new password only when both boxes match. Two empty boxes match too, which
        /// stores an empty password.
        /// </summary>
        private void btnVerifyPasswords_Click(object sender, RoutedEventArgs e)
        {
            if (pwbPasswordOne.Password == pwbPasswordTwo.Password)
            {
                MyAccounts.AppSettings.Password = pwbPasswordOne.Password;
                MyAccounts.SaveSettings();
                MessageBox.Show("密码保存成功.", "注意", MessageBoxButton.OK);
            }
            else
            {
                MessageBox.Show("你输入的密码不符，请重试ate them.", "注意", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Unlocks the page when the typed password equals the stored one, showing the list,
        /// settings and about panels. The detail panels stay collapsed until an account is
        /// selected.
        /// </summary>
        private void btnLogIn_Click(object sender, RoutedEventArgs e)
        {
            if (pwbPassword.Password == MyAccounts.AppSettings.Password)
            {
                ctlVerify.Visibility = Visibility.Collapsed;
                ctlBeers.Visibility = Visibility.Visible;
                ctlSeetings.Visibility = Visibility.Visible;
                ctlAbout.Visibility = Visibility.Visible;
            }
            else
            {
                MessageBox.Show("密码错误,请再试一次.", "注意", MessageBoxButton.OK);
            }
        }
        #endregion

        /// <summary>
        /// Keeps btnCall enabled only while the phone box has text.
        /// </summary>
        private void txtPhoneNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtPhoneNumber.Text.Length > 0)
            {
                btnCall.IsEnabled = true;
            }
            else
            {
                btnCall.IsEnabled = false;
            }
        }
    }
}
