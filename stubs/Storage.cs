// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage, which MonoGame does not have: the
// storage device is this machine's disk, and a container is a folder named after it under the
// user's local application data folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(titleName);
        }
    }

    public class StorageContainer : IDisposable
    {
        private readonly string path;

        internal StorageContainer(string name)
        {
            path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), name);
            Directory.CreateDirectory(path);
        }

        public string Path
        {
            get { return path; }
        }

        public void Dispose()
        {
        }
    }
}
