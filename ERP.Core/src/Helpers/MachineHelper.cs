using ERP.Domain.Components;
using System.Collections.Generic;

namespace ERP.Core.Helpers
{
    /// <summary>
    /// Machine groups read from the settings' combo box ids.
    /// </summary>
    public static class MachineHelper
    {
        /// <summary>
        /// The machine groups of the corrugators (every corrugator group the settings name).
        /// </summary>
        public static List<int> GetCorrugatorTypes()
        {
            return new List<int>
            {
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator"),
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator"),
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator"),
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:RollCorrugator"),
            };
        }
    }
}
