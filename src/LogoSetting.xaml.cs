/*
 * Configures a boot logo screen on a connected device. A combo box picks one of two display timing
 * presets or a custom entry, and that fills the timing text boxes. OK parses those boxes and a
 * backlight pin name. It then loads the chosen image, resizes it to the given width and height,
 * and converts it to RGB565. The raw pixels are uploaded over SFTP, and a shell script runs over
 * the existing SSH connection with all values as arguments. Parse errors, a bad pin or a missing
 * file block the upload and show a message instead.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Renci.SshNet;
using SkiaSharp;

namespace GHIElectronics.Endpoint.Config
{
    public partial class LogoSetting
    {
        /// <summary>
        /// Display timing and mode values, filled from the text boxes or fixed constants when OK is
        /// pressed, and passed in this order to the device script.
        /// </summary>
        public int LogoClock { get; private set; } = 0;
        public int LogoWidth { get; private set; } = 0;
        public int LogoHsync_start { get; private set; } = 0;
        public int LogoHsync_end { get; private set; } = 0;
        public int LogoHtotal { get; private set; } = 0;
        public int LogoHeight { get; private set; } = 0;
        public int LogoVsync_start { get; private set; } = 0;
        public int LogoVsync_end { get; private set; } = 0;
        public int LogoVtotal { get; private set; } = 0;
        public int LogoNum_modes { get; private set; } = 0;
        public int LogoDpi_width { get; private set; } = 0;
        public int LogoDpi_height { get; private set; } = 0;
        public int LogoBus_flags { get; private set; } = 0;
        public int LogoBus_format { get; private set; } = 0;
        public int LogoConnector_type { get; private set; } = 0;
        public int LogoBpc { get; private set; } = 0;
        public bool DoUpdate { get; private set; } = false;

        /// <summary>
        /// True only when every value parsed, the pin was valid and the logo file exists.
        /// </summary>
        private bool canUpdate = false;
        /// <summary>
        /// Pin encoded as port index * 16 + pin number, as GetPin returns it; OK overwrites this
        /// default.
        /// </summary>
        private int logoBacklight = 0x3E;
        /// <summary>
        /// Supplies host, user name and password for SFTP, and an open SSH client for the script
        /// command.
        /// </summary>
        private DeviceConnection connection = null;

        public LogoSetting(DeviceConnection connection)
        {
            InitializeComponent();

            // Item order must match the cases in ShowScreenList and the index checks in
            // LogoButtonOK_Click.
            this.ComboxScreenConfigList.Items.Clear();
            this.ComboxScreenConfigList.Items.Add("480x272");
            this.ComboxScreenConfigList.Items.Add("800x480");
            this.ComboxScreenConfigList.Items.Add("Custom");
            this.ComboxScreenConfigList.SelectedIndex = 0;

            // Default backlight pin, parsed by GetPin when OK is pressed.
            this.TextboxScreenConfigPin.Text = "PD14";

            this.connection = connection;
        }

        private void LogoButtonBrowse_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog()
            {
                CheckFileExists = true,
                Filter = "Image (*.png, *.jpg, *.bmp, *.gif)|*.png; *.jpg; *.bmp; *.gif",
            };

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.TextboxLogoFilePath.Text = openFileDialog.FileName;
            }
            else
            {
                // Cancelling the browse clears the path, so a later OK reports an invalid logo
                // file.
                this.TextboxLogoFilePath.Text = string.Empty;
            }
        }

        private void LogoButtonOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // int.Parse throws on any non-number, including the "???" text the custom preset
                // fills in. The catch below turns that into canUpdate false.
                this.LogoClock = int.Parse(TextBoxLogoClock.Text);
                this.LogoWidth = int.Parse(TextBoxLogoWidth.Text);
                this.LogoHsync_start = int.Parse(TextBoxLogoHsyncStart.Text);
                this.LogoHsync_end = int.Parse(TextBoxLogoHsyncEnd.Text);
                this.LogoHtotal = int.Parse(TextBoxLogoHtotal.Text);
                this.LogoHeight = int.Parse(TextBoxLogoHeight.Text);
                this.LogoVsync_start = int.Parse(TextBoxLogoVsyncStart.Text);
                this.LogoVsync_end = int.Parse(TextBoxLogoVsyncEnd.Text);
                this.LogoVtotal = int.Parse(TextBoxLogoVtotal.Text);
                this.LogoBus_flags = int.Parse(TextBoxLogoFlag.Text);
                this.LogoDpi_width = 0;
                this.LogoDpi_height = 0;
                this.LogoBus_format = 0;
                this.LogoConnector_type = 0;

                // Both presets use one mode with 8 bits per colour; the custom entry sends zeros
                // for both.
                if (ComboxScreenConfigList.SelectedIndex == 0)
                {
                    this.LogoNum_modes = 1;
                    this.LogoBpc = 8;
                }
                else if (ComboxScreenConfigList.SelectedIndex == 1)
                {
                    this.LogoNum_modes = 1;
                    this.LogoBpc = 8;
                }
                else
                {
                    this.LogoNum_modes = 0;
                    this.LogoBpc = 0;
                }

                // GetPin shows its own message on bad text and returns -1, which blocks the upload.
                this.logoBacklight = this.GetPin(this.TextboxScreenConfigPin.Text);

                // Upload goes ahead only with a valid pin and when the path names an existing file.
                this.canUpdate = this.logoBacklight >= 0 && this.TextboxLogoFilePath.Text != string.Empty && File.Exists(this.TextboxLogoFilePath.Text);
            }
            catch
            {
                // A parse failure or an exception from GetPin both land here and block the upload.
                this.canUpdate = false;
            }

            if (this.canUpdate)
            {
                try
                {
                    // The file is loaded with System.Drawing and re-encoded in its own format,
                    // then decoded by SkiaSharp, resized and converted to RGB565 at 2 bytes per
                    // pixel. For example, 480x272 gives 480 * 272 * 2 = 261120 bytes.
                    using var image = System.Drawing.Image.FromFile(this.TextboxLogoFilePath.Text);
                    var info = new SKImageInfo(image.Width, image.Height);
                    using var bitmap = SKBitmap.Decode(ImageToByteArray(image), info);
                    var newinfo = new SKImageInfo(this.LogoWidth, this.LogoHeight);
                    using var resizedBitmap = bitmap.Resize(newinfo, SKFilterQuality.Low);
                    using var convertBitmap = resizedBitmap.Copy(SKColorType.Rgb565);
                    using (var stream = new MemoryStream(convertBitmap.Bytes))
                    {
                        // Opens a separate SFTP session with the stored credentials and overwrites
                        // /media/logo.bin with the raw pixel bytes.
                        using var sftp = new SftpClient(this.connection.Host, this.connection.Username, this.connection.Password);
                        sftp.Connect();
                        sftp.ChangeDirectory("/media/");
                        sftp.UploadFile(stream, "logo.bin", true);
                        sftp.Disconnect();
                    }

                    // Builds 18 space-separated numbers: clock, four horizontal timings, four
                    // vertical timings, the mode, DPI and flag values, format, connector, bits per
                    // colour, and the backlight split into port and pin. For example, backlight 62
                    // becomes "3 14".
                    var par = string.Format("{0} ", this.LogoClock);
                    par += string.Format("{0} {1} {2} {3} ", this.LogoWidth, this.LogoHsync_start, this.LogoHsync_end, this.LogoHtotal);
                    par += string.Format("{0} {1} {2} {3} ", this.LogoHeight, this.LogoVsync_start, this.LogoVsync_end, this.LogoVtotal);
                    par += string.Format("{0} {1} {2} {3} ", this.LogoNum_modes, this.LogoDpi_width, this.LogoDpi_height, this.LogoBus_flags);
                    par += string.Format("{0} {1} {2} ", this.LogoBus_format, this.LogoConnector_type, this.LogoBpc);
                    par += string.Format("{0} {1}", this.logoBacklight / 16, this.logoBacklight % 16);

                    // The command's output is discarded; only an exception reaches the catch below
                    // and shows the failure message.
                    _ = this.connection.sshClient.CreateCommand("generate_screen_setting.sh " + par).Execute();
                    _ = MessageBox.Show("Logo screen enabled.", "Logo", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    Close();
                }
                catch
                {
                    _ = MessageBox.Show("Cannot write the configuration to device.", "Logo", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            else if (this.TextboxLogoFilePath.Text == null || this.TextboxLogoFilePath.Text == string.Empty || File.Exists(this.TextboxLogoFilePath.Text) == false)
            {
                _ = MessageBox.Show("Logo file invalid.", "Logo", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                // The file exists here, so canUpdate was false because a value or the pin was invalid.
                _ = MessageBox.Show("Setting values invalid.", "Logo", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Accepts "P", a port letter and a number, 3 to 4 characters in total and
        /// case-insensitive. For example, "pd14" gives port 3 and pin 14, so 3 * 16 + 14 = 62.
        /// Non-digit text after the letter makes int.Parse throw out of this method, and no
        /// "Backlight invalid" message is shown.
        /// </summary>
        private int GetPin(string pin)
        {
            if (pin != null && pin != string.Empty && pin.Length >= 3 && pin.Length <= 4)
            {
                var newPin = pin.ToUpper();
                if (newPin[0] == 'P' && newPin[1] >= 'A' && newPin[1] <= 'Z')
                {
                    var port = newPin[1] - 'A';
                    // Substring is taken from the original text; only the letters were
                    // upper-cased, so the digits are unchanged.
                    newPin = pin.Substring(2, pin.Length - 2);
                    var num = int.Parse(newPin);
                    var result = port * 16 + num;

                    // Only a negative number can fail here: "PA-1" parses to -1, giving 0 * 16 - 1
                    // = -1, which shows the message and returns -1.
                    if (result >= 0)
                    {
                        return result;
                    }
                }
            }

            _ = MessageBox.Show("Backlight invalid", "Logo", MessageBoxButton.OK, MessageBoxImage.Hand);
            return -1;
        }

        /// <summary>
        /// Saves the image in its original file format so SkiaSharp can decode the encoded bytes.
        /// </summary>
        private byte[] ImageToByteArray(System.Drawing.Image imageIn)
        {
            using (var ms = new MemoryStream())
            {
                imageIn.Save(ms, imageIn.RawFormat);
                return ms.ToArray();
            }
        }

        private void LogoButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Fills the timing boxes for a combo box index; any other index, such as -1 for no
        /// selection, leaves them unchanged. The custom case writes "???" so OK fails to parse
        /// until every box is edited.
        /// </summary>
        private void ShowScreenList(int id)
        {
            switch (id)
            {
                default:
                    return;
                case 0:
                    this.TextBoxLogoClock.Text = "10000";
                    this.TextBoxLogoWidth.Text = "480";
                    this.TextBoxLogoHsyncStart.Text = "482";
                    this.TextBoxLogoHsyncEnd.Text = "523";
                    this.TextBoxLogoHtotal.Text = "525";
                    this.TextBoxLogoHeight.Text = "272";
                    this.TextBoxLogoVsyncStart.Text = "274";
                    this.TextBoxLogoVsyncEnd.Text = "284";
                    this.TextBoxLogoVtotal.Text = "286";
                    this.TextBoxLogoFlag.Text = "0";
                    break;

                case 1:
                    this.TextBoxLogoClock.Text = "24750";
                    this.TextBoxLogoWidth.Text = "800";
                    this.TextBoxLogoHsyncStart.Text = "854";
                    this.TextBoxLogoHsyncEnd.Text = "856";
                    this.TextBoxLogoHtotal.Text = "900";
                    this.TextBoxLogoHeight.Text = "480";
                    this.TextBoxLogoVsyncStart.Text = "529";
                    this.TextBoxLogoVsyncEnd.Text = "531";
                    this.TextBoxLogoVtotal.Text = "553";
                    this.TextBoxLogoFlag.Text = "68";
                    break;

                case 2:
                    this.TextBoxLogoClock.Text = "???";
                    this.TextBoxLogoWidth.Text = "???";
                    this.TextBoxLogoHsyncStart.Text = "???";
                    this.TextBoxLogoHsyncEnd.Text = "???";
                    this.TextBoxLogoHtotal.Text = "???";
                    this.TextBoxLogoHeight.Text = "???";
                    this.TextBoxLogoVsyncStart.Text = "???";
                    this.TextBoxLogoVsyncEnd.Text = "???";
                    this.TextBoxLogoVtotal.Text = "???";
                    this.TextBoxLogoFlag.Text = "???";
                    break;
            }
        }

        /// <summary>
        /// Refills the text boxes on each selection, replacing any values the user typed.
        /// </summary>
        private void ComboxScreenConfigList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ShowScreenList(this.ComboxScreenConfigList.SelectedIndex);
        }
    }
}
