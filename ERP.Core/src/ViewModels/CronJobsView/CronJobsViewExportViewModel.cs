/*
 * Defines which CronJobItem values can be exported from the cron jobs list. The constructor gives
 * the shared items collection to the base export view model and then calls
 * LoadUserBaseViewExportableFields. LoadExportableFields lets the base run first and then replaces
 * ExportableFields with nine fields. Each field pairs a localized label, a value selector and a
 * CronJobsViewLists column id.
 */
using System.Collections.ObjectModel;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.CronJobsView
{
    public class CronJobsViewExportViewModel : BaseViewExportViewModel<CronJobItem>
    {
        #region Constructors

        /// <summary>
        /// The items collection goes to the base, so exports read from the same collection the list
        /// fills.
        /// </summary>
        public CronJobsViewExportViewModel(ObservableCollection<CronJobItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        #endregion


        #region Methods

        public override void LoadExportableFields()
        {
            // ExportableFields is reassigned right after this call, so whatever the base put into
            // that property is replaced.
            base.LoadExportableFields();

            // The order in this initializer is the field order. Each column id is the enum value
            // cast to int, which ties the field to the matching column setting. The
            // InternalCronJob label exports InternalCronJobId, the raw id, and not a name.
            ExportableFields = new ObservableCollection<BaseViewExportableField<CronJobItem>>
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                new BaseViewExportableField<CronJobItem>(Resources.Entities_Default_Properties_Name_Label, x => x.Name, (int) ColumnsUserSettingsDefinitions.CronJobsViewLists.Name, false),
                // ReSharper disable once UseObjectOrCollectionInitializer
                new BaseViewExportableField<CronJobItem>(Resources.Entities_CronJob_Properties_LogEventId_Label, x => x.LogEventId, (int) ColumnsUserSettingsDefinitions.CronJobsViewLists.LogEventId, false),
                // ReSharper disable once UseObjectOrCollectionInitializer
                new BaseViewExportableField<CronJobItem>(Resources.Entities_CronJob_Properties_ExecutionTime_Label, x => x.ExecutionTime, (int) ColumnsUserSettingsDefinitions.CronJobsViewLists.ExecutionTime, false),
                // ReSharper disable once UseObjectOrCollectionInitializer
                new BaseViewExportableField<CronJobItem>(Resources.Entities_CronJob_Properties_ExecutablePath_Label, x => x.ExecutablePath, (int) ColumnsUserSettingsDefinitions.CronJobsViewLists.ExecutablePath, false),
                // ReSharper disable once UseObjectOrCollectionInitializer
                new BaseViewExportableField<CronJobItem>(Resources.Entities_CronJob_Properties_ExecutableArguments_Label, x => x.ExecutableArguments, (int) ColumnsUserSettingsDefinitions.CronJobsViewLists.ExecutableArguments, false),
                // ReSharper disable once UseObjectOrCollectionInitializer
                new BaseViewExportableField<CronJobItem>(Resources.Entities_CronJob_Properties_InternalCronJob_Label, x => x.InternalCronJobId, (int) ColumnsUserSettingsDefinitions.CronJobsViewLists.InternalCronJobId, false),
                // ReSharper disable once UseObjectOrCollectionInitializer
                new BaseViewExportableField<CronJobItem>(Resources.Entities_CronJob_Properties_MaxRepetitions_Label, x => x.MaxRepetitions, (int) ColumnsUserSettingsDefinitions.CronJobsViewLists.MaxRepetitions, false),
                // ReSharper disable once UseObjectOrCollectionInitializer
                new BaseViewExportableField<CronJobItem>(Resources.Entities_CronJob_Properties_ExecutedRepetitions_Label, x => x.ExecutedRepetitions, (int) ColumnsUserSettingsDefinitions.CronJobsViewLists.ExecutedRepetitions, false),
                // ReSharper disable once UseObjectOrCollectionInitializer
                new BaseViewExportableField<CronJobItem>(Resources.Entities_CronJob_Properties_LastRun_Label, x => x.LastRun, (int) ColumnsUserSettingsDefinitions.CronJobsViewLists.LastRun, false)
            };
        }

        #endregion
    }
}
