// Stand-in for XNA's Microsoft.Xna.Framework.Storage.StorageDevice: the drive of this machine that holds the
// user's local application data folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// A storage device: the local application data folder of this machine
    /// </summary>
    public class StorageDevice
    {
        #region Fields

        private readonly string _rootPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>
        /// Whether the drive is plugged in (only a test unplugs it)
        /// </summary>
        internal static bool Connected = true;

        #endregion

        internal StorageDevice()
        {
        }

        /// <summary>
        /// Whether the drive is connected
        /// </summary>
        public bool IsConnected
        {
            get { return Connected; }
        }

        /// <summary>
        /// The free bytes on the drive that holds the folder
        /// </summary>
        public long FreeSpace
        {
            get { return new DriveInfo(_rootPath).AvailableFreeSpace; }
        }

        /// <summary>
        /// Opens the container (folder) for a title, creating it if needed
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(this, Path.Combine(_rootPath, titleName));
        }
    }
}
