// Stand-in for the Xbox storage device (Microsoft.Xna.Framework.Storage), which no registry
// serves. A container is a real folder under the user's local application data folder, created
// when it is opened, so saved files persist between runs.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        /// <summary>
        /// The local disk is always there.
        /// </summary>
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string ContainerPath = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                "SavedGames", titleName);
            Directory.CreateDirectory(ContainerPath);
            return new StorageContainer(ContainerPath);
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; private set; }

        public StorageContainer(string path)
        {
            Path = path;
        }

        public void Dispose()
        {
        }
    }
}
