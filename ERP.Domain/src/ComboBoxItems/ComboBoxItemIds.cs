using ERP.Domain.Components;

namespace ERP.Domain.ComboBoxItems
{
    /// <summary>
    /// The ids of combo box items the code relies on, configured in the settings as
    /// "Advanced.ComboBoxItemsIds.{combo box}:{item}"; 0 where the setting is missing.
    /// </summary>
    public static class ComboBoxItemIds
    {
        public static string SettingPath(string comboBox, string item) => $"Advanced.ComboBoxItemsIds.{comboBox}:{item}";

        public static int Get(string comboBox, string item) =>
            int.TryParse(AppSettings.GetValue(SettingPath(comboBox, item)), out int id) ? id : 0;
    }
}
