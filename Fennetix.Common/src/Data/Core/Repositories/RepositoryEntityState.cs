namespace Fennetix.Common.Data.Core.Repositories
{
    /// <summary>
    /// State of an entity tracked by a repository. Both spellings in use name the same values.
    /// </summary>
    public enum RepositoryEntityState
    {
        UNCHANGED = 0,
        ADDED = 1,
        UPDATED = 2,
        REMOVED = 3,
        DETACHED = 4,

        Unchanged = UNCHANGED,
        Added = ADDED,
        New = ADDED,
        Deleted = REMOVED,
        Detached = DETACHED,
    }
}
