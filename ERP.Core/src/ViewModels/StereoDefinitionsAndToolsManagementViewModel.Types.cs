/*
 * Nested enum on the partial view model naming two kinds of entries, BOM status with value 0 and
 * system status with value 1.
 */
#region

using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Data.Entity;

#endregion

namespace ERP.Core.ViewModels
{
    public partial class StereoDefinitionsAndToolsManagementViewModel : BaseViewModel
    {
        public enum StereoDefinitionsAndToolsTypeEnum
        {
            BomStatus = 0,

            SystemStatus = 1
        }
    }
}
