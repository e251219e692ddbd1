/*
 * Stand-in for XNA's Microsoft.Xna.Framework.Storage: the console's storage device, which MonoGame
 * does not have. The device is a folder of this machine, StorageDevice under the user's local
 * application data (XDG_DATA_HOME, else ~/.local/share); each container is a subfolder of it named
 * after the container, and its files are real files. There is no selector to show: the device is
 * chosen at once, and a container opens at once.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        private readonly string root;

        private StorageDevice(string root)
        {
            this.root = root;
        }

        public bool IsConnected
        {
            get { return Directory.Exists(root); }
        }

        /// <summary>
        /// The device is chosen at once; as the Guide's answer, the callback comes on the next
        /// update of the GamerServicesComponent.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            Task<StorageDevice> task = Finish(() =>
            {
                string root = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                        Environment.SpecialFolderOption.DoNotVerify), "StorageDevice");
                Directory.CreateDirectory(root);
                return new StorageDevice(root);
            }, null, state);
            if (callback != null) GamerServicesComponent.Answer(() => callback(task));
            return task;
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return Finish(() => new StorageContainer(Path.Combine(root, displayName)), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }

        private static Task<T> Finish<T>(Func<T> work, AsyncCallback callback, object state)
        {
            Task<T> task = new Task<T>(_ => work(), state);
            task.RunSynchronously();
            if (callback != null) callback(task);
            return task;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        private readonly string folder;

        internal StorageContainer(string folder)
        {
            Directory.CreateDirectory(folder);
            this.folder = folder;
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(folder, file), fileMode);
        }

        public Stream OpenFile(string file, FileMode fileMode, FileAccess fileAccess)
        {
            return File.Open(Path.Combine(folder, file), fileMode, fileAccess);
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public void Dispose()
        {
        }
    }
}
