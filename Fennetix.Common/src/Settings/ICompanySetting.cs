namespace Fennetix.Common.Settings
{
    /// <summary>
    /// A setting of the company, kept serialized in the store under its name.
    /// </summary>
    public interface ICompanySetting
    {
        string Name { get; }
        bool IsLoaded { get; }
        object Value { get; set; }
        string Serialize();
        void Load(string serializedCurrentValue = null);
    }

    public interface ICompanySetting<T> : ICompanySetting
    {
        new T Value { get; set; }
    }
}
