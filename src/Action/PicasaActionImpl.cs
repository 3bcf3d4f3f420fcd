using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;
using Mivolix.DocumentCapture.ActionFramework;

namespace Mivolix.DocumentCapture.Action
{
    /// <summary>
    /// The action which uploads images to Picasa Web Albums. It keeps the settings that
    /// <c>PicasaSettingControl</c> configures and talks to the service's Data API.
    /// </summary>
    public class PicasaActionImpl
    {
        /// <summary>
        /// Atom namespace of the album feed.
        /// </summary>
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";

        /// <summary>
        /// Photo namespace of the album feed, which holds the album ids.
        /// </summary>
        private static readonly XNamespace GPhoto = "http://schemas.google.com/photos/2007";

        /// <summary>
        /// Gets or sets the size of the uploaded images.
        /// </summary>
        public ImageSize ImageSize { get; set; } = ImageSize.Pixel2048;

        /// <summary>
        /// Gets or sets the name of the album to upload to.
        /// </summary>
        public string AlbumName { get; set; }

        /// <summary>
        /// Gets or sets the id of the album to upload to. Empty means the default album.
        /// </summary>
        public string AlbumId { get; set; }

        /// <summary>
        /// Gets the access token which the service accepted, or null before a login.
        /// </summary>
        public string AccessToken { get; private set; }

        /// <summary>
        /// Asks the user for the access token which signing in to the service gave.
        /// </summary>
        /// <param name="owner">Owner of the dialog.</param>
        /// <returns>The token, or null when the user cancelled.</returns>
        public string ShowAuthentificationDialog(IWin32Window owner)
        {
            using (Form dialog = new Form())
            {
                TextBox tokenBox = new TextBox { Location = new Point(8, 28), Size = new Size(300, 20) };
                Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 56) };
                Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 56) };
                dialog.Controls.Add(new Label { Text = "Paste the access token from signing in to Picasa:", Location = new Point(8, 8), Size = new Size(300, 16) });
                dialog.Controls.AddRange(new Control[] { tokenBox, okButton, cancelButton });
                dialog.Text = "Login";
                dialog.ClientSize = new Size(316, 88);
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.AcceptButton = okButton;
                dialog.CancelButton = cancelButton;
                return (dialog.ShowDialog(owner) == DialogResult.OK) ? tokenBox.Text : null;
            }
        }

        /// <summary>
        /// Checks the access token with the service, and keeps it when the service accepts it.
        /// </summary>
        /// <param name="accessToken">The token to check.</param>
        /// <returns>True when the service accepted the token, false when it refused it.</returns>
        /// <exception cref="WebException">The service could not be asked.</exception>
        public bool Authenticate(string accessToken)
        {
            try
            {
                this.ReadAlbumFeed(accessToken);
            }
            catch (WebException ex) when ((ex.Response is HttpWebResponse response)
                && ((response.StatusCode == HttpStatusCode.Unauthorized) || (response.StatusCode == HttpStatusCode.Forbidden)))
            {
                return false;
            }
            this.AccessToken = accessToken;
            return true;
        }

        /// <summary>
        /// Gets the albums of the signed-in user, in the service's order.
        /// </summary>
        public AlbumInfo[] GetAlbumList()
        {
            return this.ReadAlbumFeed(this.AccessToken).Root.Elements(Atom + "entry")
                .Select(entry => new AlbumInfo { Id = (string)entry.Element(GPhoto + "id"), Name = (string)entry.Element(Atom + "title") })
                .ToArray();
        }

        /// <summary>
        /// Reads the user's album feed. The service address comes from the appSettings key PicasaServiceUrl.
        /// </summary>
        private XDocument ReadAlbumFeed(string accessToken)
        {
            string serviceUrl = ConfigurationManager.AppSettings["PicasaServiceUrl"] ?? "https://picasaweb.google.com/data/";
            WebRequest request = WebRequest.Create(serviceUrl + "feed/api/user/default");
            request.Headers.Add("Authorization", "Bearer " + accessToken);
            request.Headers.Add("GData-Version", "2");
            // Each request takes a new connection: Mono now and then fails a request on a reused one.
            ((HttpWebRequest)request).KeepAlive = false;
            using (WebResponse response = request.GetResponse())
            {
                return XDocument.Load(response.GetResponseStream());
            }
        }
    }
}
