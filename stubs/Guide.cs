// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.Guide storage device selector:
// this machine has one storage device, so the selector completes at once with it.
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            Task<StorageDevice> selection = new Task<StorageDevice>(s => new StorageDevice(), state);
            selection.RunSynchronously();
            if (callback != null)
                callback(selection);
            return selection;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }
}
