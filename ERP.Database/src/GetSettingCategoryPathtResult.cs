namespace ERP.Database
{
    /// <summary>
    /// One row of GetSettingCategoryPath: a settings category and its dotted path from the root
    /// ("Advanced.Serialization").
    /// </summary>
    public class GetSettingCategoryPathtResult
    {
        public int SettingCategoryId { get; set; }
        public string Path { get; set; }
    }
}
