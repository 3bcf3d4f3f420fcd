namespace Mivolix.DocumentCapture.ActionFramework
{
    /// <summary>
    /// An album of the web service. An empty Id means the default album.
    /// </summary>
    public class AlbumInfo
    {
        /// <summary>
        /// Gets or sets the id of the album.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the album.
        /// </summary>
        public string Name { get; set; }
    }
}
