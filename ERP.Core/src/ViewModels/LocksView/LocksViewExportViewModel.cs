/*
 * Defines which lock-row columns can be exported. The constructor calls
 * LoadUserBaseViewExportableFields. The LoadExportableFields override runs the base step first,
 * then replaces ExportableFields with seven fields, each pairing a resource label with a selector
 * on LockItem.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.LocksView
{
    public class LocksViewExportViewModel : BaseViewExportViewModel<LockItem>
    {
        public LocksViewExportViewModel(ObservableCollection<LockItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }
        public override void LoadExportableFields()
        {
            // Runs before the assignment at the end of the method, so any value the base step
            // leaves in ExportableFields is overwritten by the list built here.
            base.LoadExportableFields();

            ObservableCollection<BaseViewExportableField<LockItem>> exportableFields = new ObservableCollection<BaseViewExportableField<LockItem>>();

            // SortIndex runs 0 to 6 in insertion order, and every field passes DefaultValue false.
            // Labels come from typed resource properties, some shared with other entities; for
            // example, TableName uses the counter's table label.
            exportableFields.Add(new BaseViewExportableField<LockItem>(Resources.Entities_Counter_Properties_Table_Label, p => p.TableName, SortIndex: 0, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<LockItem>(Resources.Entities_Default_Properties_Code_Label, p => p.RecordId, SortIndex: 1, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<LockItem>(Resources.Entities_TransactionType_Properties_Reference_Label, p => p.EntityReference, SortIndex: 2, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<LockItem>(Resources.Entities_Lock_Properties_SessionMachine_Label, p => p.MachineName, SortIndex: 3, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<LockItem>(Resources.Entities_Lock_Properties_SessionUser_Label, p => p.EmFullName, SortIndex: 4, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<LockItem>(Resources.Entities_Lock_Properties_Pid_Label, p => p.Pid, SortIndex: 5, DefaultValue: false));
            exportableFields.Add(new BaseViewExportableField<LockItem>(Resources.Entities_Attachment_Properties_CreationDate_Label, p => p.CreatedAt, SortIndex: 6, DefaultValue: false));

            ExportableFields = exportableFields;
        }
    }
}
