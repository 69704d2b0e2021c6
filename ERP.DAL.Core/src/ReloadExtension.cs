/*
 * Forces a collection navigation to be fetched again from the database.
 */
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace ERP.DAL.Core
{
    public static class ReloadExtension
    {
        public static void Reload(this CollectionEntry source)
        {
            if (source.CurrentValue != null)
            {
                foreach (var item in source.CurrentValue)
                {
                    // Detaching the loaded items first makes Load build fresh instances with
                    // current values instead of reusing tracked ones.
                    source.EntityEntry.Context.Entry(item).State = Microsoft.EntityFrameworkCore.EntityState.Detached;
                }

                source.CurrentValue = null;
            }

            source.IsLoaded = false;
            source.Load();
        }
    }
}
