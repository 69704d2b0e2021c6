namespace ERP.Database
{
    /// <summary>
    /// One row of the GetSettings function import: the setting's full path ("Root.…"), its key
    /// and its value.
    /// </summary>
    public class GetSettingsResult
    {
        public string Path { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
