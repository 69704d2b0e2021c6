namespace Fennetix.Common.Synchronization
{
    /// <summary>
    /// A table changed on the server and the version it has there (read-only query rows).
    /// </summary>
    public class RemoteChangeTableInfo
    {
        public string TableName { get; set; }
        public long Version { get; set; }
    }
}
