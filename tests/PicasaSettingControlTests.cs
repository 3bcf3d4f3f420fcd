/*
 * Runs xunit tests of PicasaSettingControl against a local HTTP album service. The class fixture
 * StubService writes a two-album file, starts PicasaWebAlbumsStub.exe on the port of the
 * PicasaServiceUrl setting, and kills it after the class's tests. Each test builds a
 * PicasaActionImpl and shows the control through Show. It then drives the control as a user would:
 * Login answers the token dialog and collects message boxes from a timer, and Type feeds
 * characters through WndProc. Finally it checks the action's properties, the child controls found
 * by name, and how often SettingsValueChanged fired.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mivolix.DocumentCapture.Action;
using Mivolix.DocumentCapture.ActionFramework;
using PicasaActionUI;
using Xunit;

namespace PicasaActionUI.Tests
{
    /// <summary>
    /// Starts the stand-in service of stubs/ at the address that App.config gives, for the tests' whole run.
    /// </summary>
    public sealed class StubService : IDisposable
    {
        /// <summary>
        /// The service is started with this token, and it answers any other Authorization bearer
        /// with 401.
        /// </summary>
        public const string Token = "test-token";

        private readonly Process process;

        public StubService()
        {
            string albums = Path.GetTempFileName();
            // Each line holds an id, a tab and a title. The tests expect AlbumId "11" for Holiday
            // and "12" for Receipts.
            File.WriteAllText(albums, "11\tHoliday\n12\tReceipts\n");
            // The port comes from the same setting that ReadAlbumFeed reads, so the action under
            // test reaches this process. A missing setting makes new Uri throw.
            int port = new Uri(ConfigurationManager.AppSettings["PicasaServiceUrl"]).Port;
            string stub = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PicasaWebAlbumsStub.exe");
            // The arguments are port, token and album file, with the file quoted so a temp path
            // with spaces stays one argument. Reading one output line below blocks until the
            // service listens, so no test sends a request too early.
            this.process = Process.Start(new ProcessStartInfo(stub, port + " " + Token + " \"" + albums + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // The stand-in prints its address once it listens.
            this.process.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            this.process.Kill();
        }
    }

    /// <summary>
    /// Drives the control with a real action handed in through Action, as the example host does.
    /// </summary>
    public class PicasaSettingControlTests : IClassFixture<StubService>, IDisposable
    {
        /// <summary>
        /// xunit builds a new instance of this class for each test, so each test gets its own host
        /// form and counter. Dispose releases the form along with the controls added to it.
        /// </summary>
        private readonly Form host = new Form();

        /// <summary>
        /// Counts SettingsValueChanged events from the control that Show wired up.
        /// </summary>
        private int settingsChanges;

        public void Dispose()
        {
            this.host.Dispose();
        }

        private PicasaSettingControl Show(PicasaActionImpl action)
        {
            PicasaSettingControl control = new PicasaSettingControl();
            control.Action = action;
            control.SettingsValueChanged += (sender, e) => this.settingsChanges++;
            this.host.Controls.Add(control);
            this.host.Show();
            return control;
        }

        /// <summary>
        /// Controls[name] searches direct children by Name. A missing name gives null, and a
        /// control of another type throws InvalidCastException.
        /// </summary>
        private static T Find<T>(PicasaSettingControl control, string name) where T : Control
        {
            return (T)control.Controls[name];
        }

        private static string[] Texts(ComboBox combo)
        {
            // GetItemText yields the text the combobox displays for each item, so the tests
            // compare what the user sees, such as "2048 pixels".
            return combo.Items.Cast<object>().Select(combo.GetItemText).ToArray();
        }

        /// <summary>
        /// Clicks Login and types the token into the dialog. Returns the texts of the message boxes shown.
        /// </summary>
        private List<string> Login(PicasaSettingControl control, string token)
        {
            List<string> messages = new List<string>();
            // A Windows Forms timer ticks on the UI thread, including inside the modal loop of a
            // dialog. That lets it answer dialogs that keep PerformClick from returning.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // The open forms are copied first because closing one changes
                    // Application.OpenForms during the loop.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(form => form != this.host).ToList())
                    {
                        // A form with a text box is taken as the token dialog. Any other form
                        // besides the host is taken as a message box.
                        TextBox tokenBox = open.Controls.OfType<TextBox>().FirstOrDefault();
                        if (tokenBox != null)
                        {
                            tokenBox.Text = token;
                            // The OK button's DialogResult closes the dialog with OK, so
                            // ShowAuthentificationDialog returns the typed text.
                            open.Controls.OfType<Button>().First(button => button.DialogResult == DialogResult.OK).PerformClick();
                        }
                        else
                        {
                            // Mono's message box paints its text, which it keeps in this field.
                            messages.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
                            open.Close();
                        }
                    }
                };
                timer.Start();
                // The dialogs are modal, so PerformClick returns only after they close. At that
                // point messages holds every message box, and the timer is disposed.
                Find<Button>(control, "loginButton").PerformClick();
            }
            return messages;
        }

        /// <summary>
        /// Hands the characters to the combobox as typing does, as WM_CHAR messages.
        /// </summary>
        private static void Type(ComboBox combo, string text)
        {
            // WndProc is protected, so it is reached through reflection. 0x102 is WM_CHAR, which
            // carries the character in WParam.
            MethodInfo wndProc = typeof(ComboBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (char c in text)
            {
                wndProc.Invoke(combo, new object[] { Message.Create(combo.Handle, 0x102, (IntPtr)c, IntPtr.Zero) });
            }
        }

        [Fact]
        public void Control_opens_laid_out_with_2048_pixels_selected()
        {
            PicasaSettingControl control = this.Show(new PicasaActionImpl());

            Control[] shown = control.Controls.Cast<Control>().ToArray();
            // Checks the layout: no child's bounds overlap another's, and each pair is checked
            // both ways.
            Assert.All(shown, c => Assert.DoesNotContain(shown, other => other != c && other.Bounds.IntersectsWith(c.Bounds)));
            Assert.All(new[] { "instructionLabel", "loginButton", "albumLabel", "imageSizeLabel" }, name => Assert.NotEqual("", control.Controls[name].Text));
            Assert.True(Find<Label>(control, "instructionLabel").Visible);
            Assert.False(Find<ComboBox>(control, "albumCombo").Enabled);
            ComboBox imageSizeCombo = Find<ComboBox>(control, "imageSizeCombo");
            // The item order follows the ImageSize enum, so index 0 is OriginalSize, which the
            // next test relies on.
            Assert.Equal(new[] { "Original size", "2048 pixels", "1600 pixels", "1024 pixels", "800 pixels" }, Texts(imageSizeCombo));
            Assert.Equal("2048 pixels", imageSizeCombo.Text);
            Assert.Equal(ImageSize.Pixel2048, control.Action.ImageSize);
        }

        [Fact]
        public void Picking_an_image_size_sets_the_action()
        {
            PicasaActionImpl action = new PicasaActionImpl();
            PicasaSettingControl control = this.Show(action);

            // Setting SelectedIndex in code raises the same selection change as a pick by the
            // user.
            Find<ComboBox>(control, "imageSizeCombo").SelectedIndex = 0;

            Assert.Equal(ImageSize.OriginalSize, action.ImageSize);
        }

        [Fact]
        public void Saved_action_shows_its_settings_and_hides_the_instruction_only_with_a_token()
        {
            PicasaActionImpl saved = new PicasaActionImpl { ImageSize = ImageSize.Pixel800, AlbumName = "Receipts" };
            PicasaSettingControl control = this.Show(saved);

            Assert.Equal("800 pixels", Find<ComboBox>(control, "imageSizeCombo").Text);
            // The saved album name shows even without a login, and the action keeps it.
            Assert.Equal("Receipts", Find<ComboBox>(control, "albumCombo").Text);
            Assert.Equal("Receipts", saved.AlbumName);
            Assert.True(Find<Label>(control, "instructionLabel").Visible);

            PicasaActionImpl signedIn = new PicasaActionImpl();
            // The token is accepted and stored before the control sees the action. The test then
            // expects the control to re-read it when Action is swapped.
            Assert.True(signedIn.Authenticate(StubService.Token));
            control.Action = signedIn;

            Assert.False(Find<Label>(control, "instructionLabel").Visible);
        }

        [Fact]
        public void Login_fills_the_albums_reselects_the_saved_one_by_name_and_tells_the_host()
        {
            PicasaActionImpl action = new PicasaActionImpl { AlbumName = "Receipts" };
            PicasaSettingControl control = this.Show(action);

            // An accepted token should produce no message box.
            Assert.Empty(this.Login(control, StubService.Token));

            ComboBox albumCombo = Find<ComboBox>(control, "albumCombo");
            Assert.True(albumCombo.Enabled);
            // "Default album" comes first, then the feed's albums in feed order, so index 2 is
            // Receipts with id 12.
            Assert.Equal(new[] { "Default album", "Holiday", "Receipts" }, Texts(albumCombo));
            Assert.Equal(2, albumCombo.SelectedIndex);
            Assert.Equal("12", action.AlbumId);
            Assert.Equal(StubService.Token, action.AccessToken);
            Assert.Equal(1, this.settingsChanges);
        }

        [Fact]
        public void Login_reselects_the_saved_album_by_id_before_name_else_the_default()
        {
            // Id 12 belongs to Receipts while the name says Holiday, so index 2 shows that the id
            // wins.
            PicasaActionImpl byId = new PicasaActionImpl { AlbumName = "Holiday", AlbumId = "12" };
            PicasaSettingControl control = this.Show(byId);
            this.Login(control, StubService.Token);
            Assert.Equal(2, Find<ComboBox>(control, "albumCombo").SelectedIndex);

            PicasaActionImpl newAlbum = new PicasaActionImpl { AlbumName = "Brand new" };
            // A second login on the same control, with a name found in no album, should select the
            // default and keep the typed name.
            control.Action = newAlbum;
            this.Login(control, StubService.Token);
            Assert.Equal(0, Find<ComboBox>(control, "albumCombo").SelectedIndex);
            Assert.Equal("Brand new", newAlbum.AlbumName);
        }

        [Fact]
        public void Refused_or_empty_token_shows_login_failed_and_keeps_the_list()
        {
            PicasaActionImpl action = new PicasaActionImpl();
            PicasaSettingControl control = this.Show(action);

            Assert.Equal(new[] { "Login failed." }, this.Login(control, "wrong-token"));
            // An empty token should fail the same way as a refused one.
            Assert.Equal(new[] { "Login failed." }, this.Login(control, ""));

            ComboBox albumCombo = Find<ComboBox>(control, "albumCombo");
            Assert.False(albumCombo.Enabled);
            Assert.Empty(albumCombo.Items);
            Assert.Null(action.AccessToken);
            // One change is expected per login attempt, failed ones included.
            Assert.Equal(2, this.settingsChanges);
        }

        [Fact]
        public void Picking_an_album_writes_its_name_and_id()
        {
            PicasaActionImpl action = new PicasaActionImpl();
            PicasaSettingControl control = this.Show(action);
            this.Login(control, StubService.Token);

            // Index 1 is Holiday, the first feed album after the default.
            Find<ComboBox>(control, "albumCombo").SelectedIndex = 1;

            Assert.Equal("Holiday", action.AlbumName);
            Assert.Equal("11", action.AlbumId);
        }

        [Fact]
        public void Typing_an_album_name_sets_it_and_clears_the_id()
        {
            PicasaActionImpl action = new PicasaActionImpl { AlbumName = "Holiday", AlbumId = "11" };
            PicasaSettingControl control = this.Show(action);
            this.Login(control, StubService.Token);
            ComboBox albumCombo = Find<ComboBox>(control, "albumCombo");

            // Selecting all first makes the typed text replace "Holiday" instead of being added to
            // it.
            albumCombo.SelectAll();
            Type(albumCombo, "Brand new");

            Assert.Equal("Brand new", action.AlbumName);
            Assert.Equal("", action.AlbumId);
        }
    }
}
