/*
 * Storage-path queries for desktop. Every storage type, unknown values included, resolves to null.
 * External storage is always reported as present, and the app is reported as not mobile.
 */
using Fennetix.Common.Storage;

namespace Fennetix.Common.Desktop
{
    public class AppStoragePathService : IAppStoragePathService
    {
        public string GetPath(AppStorageType storageType)
        {
            switch (storageType)
            {
                case AppStorageType.Internal:
                    return null;                    
                case AppStorageType.External:
                    return null;                    
                default:
                    return null;                    
            }
        }

        public bool HasExternalStorage()
        {
            return true;
        }

        public bool IsMobileApp => false;
    }
}
