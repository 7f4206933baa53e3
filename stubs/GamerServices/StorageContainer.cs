// Stand-in for XNA's Microsoft.Xna.Framework.Storage.StorageContainer: a folder for one title on the storage device.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// A title's folder on a storage device
    /// </summary>
    public class StorageContainer : IDisposable
    {
        #region Fields

        private readonly StorageDevice _storageDevice;
        private readonly string _path;

        #endregion

        internal StorageContainer(StorageDevice storageDevice, string path)
        {
            _storageDevice = storageDevice;
            _path = path;
            Directory.CreateDirectory(_path);
        }

        /// <summary>
        /// The folder of the container
        /// </summary>
        public string Path
        {
            get { return _path; }
        }

        /// <summary>
        /// The device that holds the container
        /// </summary>
        public StorageDevice StorageDevice
        {
            get { return _storageDevice; }
        }

        /// <summary>
        /// Closes the container (nothing to release for a folder)
        /// </summary>
        public void Dispose()
        {
        }
    }
}
