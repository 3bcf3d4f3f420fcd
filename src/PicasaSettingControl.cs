using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Mivolix.DocumentCapture.ActionFramework;
using Mivolix.DocumentCapture.Action;

namespace PicasaActionUI
{
    /// <summary>
    /// This class provides GUI to configure <see cref="PicasaActionImpl"/>'s settings.
    /// This class is derived from <see cref="UserControl"/> class. 
    /// </summary>
    public partial class PicasaSettingControl : UserControl
    {
        #region Private Fields
        /// <summary>
        /// Actual action module for picasa.
        /// </summary>
        private PicasaActionImpl action;

        /// <summary>
        /// True while the album combobox is being updated by code, so that its change handlers do nothing.
        /// </summary>
        private bool updating;
        #endregion


        #region Constructors
        /// <summary>
        /// Constructor of this control.
        /// </summary>
        public PicasaSettingControl()
        {
            InitializeComponent();

            // Create instance of PicasaActionImpl class.
            this.action = new PicasaActionImpl();

            // Add items to ImageSizeComboBox
            this.imageSizeCombo.Items.Add(ImageSize.OriginalSize);
            this.imageSizeCombo.Items.Add(ImageSize.Pixel2048);
            this.imageSizeCombo.Items.Add(ImageSize.Pixel1600);
            this.imageSizeCombo.Items.Add(ImageSize.Pixel1024);
            this.imageSizeCombo.Items.Add(ImageSize.Pixel800);
            // Index 1 is Pixel2048, the default size. This fires
            // imageSizeCombo_SelectedIndexChanged, which writes Pixel2048 into the new action
            // because the action is created before this line.
            this.imageSizeCombo.SelectedIndex = 1;
        }
        #endregion


        #region Public Properties
        /// <summary>
        /// Gets or sets the action to be configured by this control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public PicasaActionImpl Action
        {
            get
            {
                return this.action;
            }
            set
            {
                // Updating flag is True when this Action property is used by parent control to initialize child controls.
                this.updating = true;

                // Assign before ShowActionInfo, because that method reads the ImageSize of the new
                // action.
                this.action = value;

                this.ShowActionInfo();

                // Select item of AlbumComboBox
                if(! string.IsNullOrEmpty(this.action.AlbumName)) {
                    // The updating flag is set, so any selection change this causes does not
                    // overwrite the action's AlbumName or AlbumId.
                    this.albumCombo.Text = this.action.AlbumName;
                } else if(this.albumCombo.Items.Count > 0) {
                    this.albumCombo.SelectedIndex = 0;
                }

                // Hide instruction label when Action is already authenticated.
                if(this.Action != null)  {
                    // The instruction stays visible only while the action has no access token.
                    this.instructionLabel.Visible = string.IsNullOrEmpty(this.action.AccessToken);
                }

                this.updating = false;
            }
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Show information of specified <see cref="PicasaActionImpl"/> instance to combobox.
        /// </summary>
        private void ShowActionInfo()
        {
            this.SelectItem(this.imageSizeCombo, this.Action.ImageSize);
        }

        /// <summary>
        /// Select item of specified <see cref="ComboBox"/> which equals to specified <see cref="ImageSize"/>.
        /// </summary>
        /// <param name="comboBox">The combobox to be modified.</param>
        /// <param name="imageSize">Target <see cref="ImageSize"/>.</param>
        private void SelectItem(ComboBox comboBox, ImageSize imageSize)
        {
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                try
                {
                    // An item that is not an ImageSize throws on this cast, and the empty catch
                    // skips it. If nothing matches, the current selection is kept.
                    if (((ImageSize)comboBox.Items[i]) == imageSize)
                    {
                        comboBox.SelectedIndex = i;
                        break;
                    }
                }
                catch
                {
                }
            }
        }

        #endregion


        #region Events
        /// <summary>
        /// Occurs when configured value was changed.
        /// </summary>
        public event EventHandler SettingsValueChanged;
        #endregion


        #region Event Handlers from Controls
        /// <summary>
        /// Processes Click event of LoginButton control.
        /// </summary>
        /// <param name="sender">Sender which raisen this event.</param>
        /// <param name="e">Parameters of this event.</param>
        private void loginButton_Click(object sender, EventArgs e)
        {
            // Get AccessToken to connect to Picasa
            string accessToken = this.Action.ShowAuthentificationDialog(this);

            // An empty token is treated the same as pressing cancel in the dialog.
            if(!string.IsNullOrEmpty(accessToken)) {
                 // Check if accessToken is valid.
                try {
                    if (! this.Action.Authenticate(accessToken))  {
                        MessageBox.Show(Properties.Resources.String_LoginFailed);
                    } else {
                        AlbumInfo[] albums = this.Action.GetAlbumList();

                        // Update the items of AlbumComboBox
                        this.albumCombo.Items.Clear();
                        // Index 0 holds a new AlbumInfo. The Format handler labels any item with a
                        // null or empty Id as the default album.
                        this.albumCombo.Items.Add(new AlbumInfo());
                        this.albumCombo.Items.AddRange(albums);

                        // The entry added at index 0 makes Count at least 1 here.
                        this.albumCombo.Enabled = (this.albumCombo.Items.Count > 0);

                        // The list was rebuilt, so the action's saved album is picked again by Id,
                        // then by Name.
                        this.SelectCurrentAlbum();
                    }
                } catch {
                    // The service could not be asked, or its answer could not be read.
                    MessageBox.Show(Properties.Resources.String_LoginFailed);
                }
            } else {
                // When cancel was pressed in authentification dialog
                MessageBox.Show(Properties.Resources.String_LoginFailed);
            }

            // This is raised after every login attempt, including a cancel, a failed check, or an
            // error caught above.
            if (this.SettingsValueChanged != null) {
                this.SettingsValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Select item of AlbumComboBox based on AlbumId or AlbumName.
        /// </summary>
        private void SelectCurrentAlbum()
        {
            // Suppress the album combobox handlers while selecting by code.
            this.updating = true;

            // True if specified album id or album name has been found
            bool found = false;

            try {
                // A non-AlbumInfo item throws on the foreach cast, and the catch below ends the
                // search.
                foreach (AlbumInfo currentAlbum in this.albumCombo.Items) {
                    // Items with an empty Id, such as the default entry, never match by Id.
                    if (   (!string.IsNullOrEmpty(currentAlbum.Id) && (currentAlbum.Id == this.Action.AlbumId))) {
                        this.albumCombo.SelectedItem = currentAlbum;
                        found = true;
                        break;
                    }
                }

                if(!found) {
                    foreach(AlbumInfo currentAlbum in this.albumCombo.Items)  {
                        if((!string.IsNullOrEmpty(currentAlbum.Name)) && (currentAlbum.Name == this.Action.AlbumName)) {
                            this.albumCombo.SelectedItem = currentAlbum;
                            // On a name-only match, the album's Id is copied into the action. The
                            // handlers are suppressed here, so this is set directly.
                            this.Action.AlbumId = currentAlbum.Id;
                            found = true;
                            break;
                        }
                    }
                }

            }
            catch { }

            // Handlers are still suppressed, so the action keeps a typed album name even though
            // the default entry is shown.
            if((this.albumCombo.Items.Count > 0) && (!found)) {
                // Select first item
                this.albumCombo.SelectedIndex = 0;
            }

            this.updating = false;
        }

        /// <summary>
        /// Processes SelectedIndexChanged event of AlbumComboBox control.
        /// </summary>
        /// <param name="sender">Sender which raisen this event.</param>
        /// <param name="e">Parameters of this event.</param>
        private void albumCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Do nothing when this control's value was changed by code.
            if(this.updating) {
                return;
            }

            // SelectedItem is null while the text matches no item, so the type check skips that
            // case.
            if((this.Action != null) && (this.albumCombo.SelectedItem is AlbumInfo))
            {
                AlbumInfo item = (AlbumInfo)this.albumCombo.SelectedItem;
                this.Action.AlbumName = item.Name;
                this.Action.AlbumId = item.Id;
            }
        }

        /// <summary>
        /// Processes Format event of AlbumComboBox control.
        /// </summary>
        /// <param name="sender">Sender which raisen this event.</param>
        /// <param name="e">Parameters of this event.</param>
        private void albumCombo_Format(object sender, ListControlConvertEventArgs e)
        {
            if(e.DesiredType == typeof(string)) {
                if(e.ListItem is AlbumInfo) {
                    AlbumInfo item = (AlbumInfo)e.ListItem;
                    
                    // First item means default album
                    if(string.IsNullOrEmpty(item.Id)) {
                        e.Value = Properties.Resources.String_DefaultAlbum;
                    } else {
                        e.Value = item.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Processes SelectedIndexChanged event of ImageSizeComboBox control.
        /// </summary>
        /// <param name="sender">Sender which raisen this event.</param>
        /// <param name="e">Parameters of this event.</param>
        private void imageSizeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler does not check the updating flag. Programmatic selections in the
            // constructor and in the Action setter also write to the action.
            if ((this.imageSizeCombo.SelectedItem is ImageSize) && this.Action != null) {
                this.Action.ImageSize = (ImageSize)this.imageSizeCombo.SelectedItem;
            }
        }

        /// <summary>
        /// Processes Format event of ImageSizeComboBox control.
        /// </summary>
        /// <param name="sender">Sender which raisen this event.</param>
        /// <param name="e">Parameters of this event.</param>
        private void imageSizeCombo_Format(object sender, ListControlConvertEventArgs e)
        {
            // Only the five sizes added in the constructor are mapped. Any other value keeps the
            // default conversion.
            if ((e.DesiredType == typeof(string)) && (e.ListItem is ImageSize)) {
                switch ((ImageSize)e.ListItem) {
                    case ImageSize.OriginalSize:
                        e.Value = Properties.Resources.String_OriginalSize;
                        break;
                    case ImageSize.Pixel1024:
                        e.Value = Properties.Resources.String_Pixel1024;
                        break;
                    case ImageSize.Pixel1600:
                        e.Value = Properties.Resources.String_Pixel1600;
                        break;
                    case ImageSize.Pixel2048:
                        e.Value = Properties.Resources.String_Pixel2048;
                        break;
                    case ImageSize.Pixel800:
                        e.Value = Properties.Resources.String_Pixel800;
                        break;
                }
            }
        }

        /// <summary>
        /// TextUpdate is raised only by user edits of the album text, not by setting Text in code.
        /// </summary>
        private void albumCombo_TextUpdate(object sender, EventArgs e) {
            // Do nothing when this control's value was changed by code.
            if(this.updating) {
                return;
            }

            // Typed text with no selected item is taken as a new album name. The Id is cleared so
            // the name is not paired with an earlier album's Id.
            if(this.albumCombo.SelectedIndex == -1) {
                this.Action.AlbumName = this.albumCombo.Text;
                this.Action.AlbumId = string.Empty;
            }
        }
        #endregion
    }
}
