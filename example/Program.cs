/*
 * Restores a PicasaActionImpl from up to three command-line arguments and hosts a
 * PicasaSettingControl for it in a form. After the user closes the form, it prints the action's
 * settings so the control's edits can be seen.
 */
using System;
using System.Windows.Forms;
using Mivolix.DocumentCapture.Action;
using Mivolix.DocumentCapture.ActionFramework;
using PicasaActionUI;

namespace PicasaExample
{
    /// <summary>
    /// Example host: does the part of the document-capture program that shows <see cref="PicasaSettingControl"/>.
    /// Usage: PicasaExample [IMAGE_SIZE [ALBUM_NAME [ACCESS_TOKEN]]], the action's saved settings.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // Restore the action from the saved settings.
            PicasaActionImpl action = new PicasaActionImpl();
            if (args.Length > 0) {
                // Enum.Parse takes a member name such as Pixel800 or a number. An unknown name
                // throws before any form opens.
                action.ImageSize = (ImageSize)Enum.Parse(typeof(ImageSize), args[0]);
            }
            if (args.Length > 1) {
                action.AlbumName = args[1];
            }
            // Authenticate returns false only on a 401 or 403 reply. Any other failure to reach
            // the service escapes as a WebException and ends the program.
            if ((args.Length > 2) && !action.Authenticate(args[2])) {
                Console.WriteLine("The saved access token was refused.");
            }

            PicasaSettingControl control = new PicasaSettingControl();
            control.Action = action;
            control.SettingsValueChanged += (sender, e) => Console.WriteLine("SettingsValueChanged");

            Form form = new Form();
            form.Text = "Picasa settings";
            // The control stays at its default location of 0,0, so sizing the client area to it
            // makes the control fill the form.
            form.ClientSize = control.Size;
            form.Controls.Add(control);
            // Run blocks until the form closes, so the lines below print the settings as the
            // control left them.
            Application.Run(form);

            Console.WriteLine("ImageSize: " + action.ImageSize);
            Console.WriteLine("AlbumName: " + action.AlbumName);
            Console.WriteLine("AlbumId: " + action.AlbumId);
            // Only whether a token is held is printed, never its value.
            Console.WriteLine("AccessToken: " + (string.IsNullOrEmpty(action.AccessToken) ? "none" : "held"));
        }
    }
}
