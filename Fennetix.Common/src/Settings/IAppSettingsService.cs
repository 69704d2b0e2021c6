namespace Fennetix.Common.Settings
{
    /// <summary>
    /// Key/value store of the application's settings, given by each platform.
    /// </summary>
    public interface IAppSettingsService
    {
        bool Contains(string key);
        T GetValue<T>(string key);
        void SetValue<T>(string key, T value);
        void Remove(string key);
    }

    public interface IDeviceInfoService
    {
        string DeviceName { get; }
        string ID { get; }
    }
}
