using Newtonsoft.Json;

namespace Fennetix.Common.Settings
{
    /// <summary>
    /// Base of typed settings classes. Every value is kept as text in the settings service:
    /// strings as they are, anything else (numbers, dates, nullables, dictionaries) as JSON.
    /// </summary>
    public abstract class AppSettingsBase
    {
        private readonly IAppSettingsService _service;

        protected AppSettingsBase(IAppSettingsService appSettingsService)
        {
            _service = appSettingsService;
        }

        protected T GetValue<T>(string key, T defaultValue)
        {
            if (!_service.Contains(key))
            {
                return defaultValue;
            }
            string stored = _service.GetValue<string>(key);
            if (typeof(T) == typeof(string))
            {
                return (T)(object)stored;
            }
            if (string.IsNullOrEmpty(stored))
            {
                return defaultValue;
            }
            return JsonConvert.DeserializeObject<T>(stored);
        }

        protected void SetValue<T>(string key, T value)
        {
            string text = value is string s ? s : JsonConvert.SerializeObject(value);
            _service.SetValue(key, text);
        }
    }
}
