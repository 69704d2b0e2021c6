using System.Collections.Generic;
using ERP.Core.Interfaces;
using System.Windows;
using ERP.Core.ViewModels.Base;
using System.Windows.Controls;
using System;
using ERP.Core.ViewModels;
using CrystalDecisions.CrystalReports.Engine;
using System.IO;
using ERP.Database;
using ERP.Domain;
using ERP.Core.DynaReports.Base;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Threading.Tasks;
using ERP.Domain.Interfaces;
using System.Linq;
using CrystalDecisions.Shared;
using ERP.Domain.Utilities.String;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using MahApps.Metro.Controls.Dialogs;
using ZetaLongPaths;

namespace ERP.Core.ViewModels {
    public abstract partial class BaseReportViewModel<EntityModel, Entity> : BaseViewModel, ISensibleMenuItem
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity {
        #region Commands
        
        #region Export Pdf Command

        private DelegateCommand _exportPdfCommand;
        public DelegateCommand ExportPdfCommand {
            get {
                return _exportPdfCommand ?? (_exportPdfCommand = new DelegateCommand(
                    param => ExportPdf(),
                    param => CanExportPdf()
                ));
            }
        }

        #endregion
        #region Export Excel Command

        private DelegateCommand _exportExcelCommand;
        public DelegateCommand ExportExcelCommand {
            get {
                return _exportExcelCommand ?? (_exportExcelCommand = new DelegateCommand(
                    param => ExportExcel(),
                    param => _userCanExportExcel()
                ));
            }
        }

        #endregion

        #region Export Crystal Command

        private DelegateCommand _exportCrystalCommand;
        public DelegateCommand ExportCrystalCommand {
            get {
                return _exportCrystalCommand ?? (_exportCrystalCommand = new DelegateCommand(
                    param => ExportCrystal(),
                    param => _userCanExportCrystal()
                ));
            }
        }

        #endregion
        
        #region Create Report Command

        private DelegateCommand _createReportCommand;
        public DelegateCommand CreateReportCommand {
            get {
                return _createReportCommand ?? (_createReportCommand = new DelegateCommand(
                    param => CreateReport(),
                    param => CanCreateReport()
                ));
            }
        }

        #endregion
        #endregion


        #region Crystal templates

        private List<CrystalTemplate> _crystalTemplates;
        public virtual List<CrystalTemplate> CrystalTemplates {
            get {
                return _crystalTemplates ?? (_crystalTemplates = new List<CrystalTemplate>() {
                    
                });
            }
        }

        /// <summary>
        /// Worked out again on every read, so changes to a template's IsAvailable show up straight
        /// away.
        /// </summary>
        public List<CrystalTemplate> AvailableCrystalTemplates {
            get {
                return CrystalTemplates
                    .Where(x => x.IsAvailable)
                    .ToList();
            }
        }

        /// <summary>
        /// Contains no await, so it runs synchronously and returns a task that has already
        /// finished.
        /// </summary>
        public async Task<int> GetCrystalTemplateCount() {          
            return AvailableCrystalTemplates.Count;
        }

        /// <summary>
        /// With exactly one available template its path is returned and no dialog is shown. With
        /// zero or several, the selector dialog is shown.
        /// </summary>
        public async Task<string> GetCrystalTemplatePath() {           
            // Se só existir um valido já traz ele
            if (AvailableCrystalTemplates.Count == 1) {
                return AvailableCrystalTemplates.First().FullPath;
            }
            else {
                var crystalTemplateSelector = new CrystalTemplateSelector(AvailableCrystalTemplates, CurrentWindow);

                await CurrentWindow.ShowMetroDialogAsync(crystalTemplateSelector);

                // Waits until the dialog unloads so the selection is final before it is read.
                await crystalTemplateSelector.WaitUntilUnloadedAsync();

                var crystalTemplateSelectorViewModel = crystalTemplateSelector.DataContext as CrystalTemplateSelectorViewModel;

                // Null when the user closes the selector without choosing a template.
                return crystalTemplateSelectorViewModel.SelectedCrystalTemplate?.FullPath;
            }
        }

        #endregion

        #region Dynamic List
        private UserControl _dynamicList;
        public UserControl DynamicList {
            get {
                return _dynamicList;
            }
            set {
                _dynamicList = value;
                NotifyPropertyChanged("DynamicList");
            }
        }
        #endregion

        #region Crystal options
        private UserControl _crystalOptions;
        public UserControl CrystalOptions {
            get {
                return _crystalOptions;
            }
            set {
                _crystalOptions = value;
                NotifyPropertyChanged("CrystalOptions");
            }
        }
        #endregion

        #region ControlPropertiesBools

        /// <summary>
        /// Esta bool vai controlar se o utilizador pode adicionar, quando estávamos em regiões diferentes 
        /// não podiamos adiciona qq registo
        /// </summary>
        public bool CanAddPermission {
            get; set;
        } = true;
        /// <summary>
        /// Esta bool vai controlar se o utilizador pode editar os dados selecionados na lista
        /// </summary>
        public bool CanEditPermission {
            get; set;
        } = true;
        /// <summary>
        /// Esta bool vai controlar se o utilizador pode ver os dados na lista
        /// </summary>
        public bool CanViewPermission {
            get; set;
        } = true;
        /// <summary>
        /// Esta bool vai controlar se é possível exportar para MS Excel
        /// </summary>
        public bool CanExportExcelPermission {
            get; set;
        } = true;
        /// <summary>
        /// Esta bool vai controlar se é possível exportar para crystal
        /// </summary>
        public bool CanExportCrystalPermission {
            get; set;
        } = true;
        /// <summary>
        /// Esta bool vai controlar se o utilizador pode duplicar os dados selecionados na lista
        /// </summary>
        public bool CanDuplicatePermission {
            get; set;
        } = true;
        /// <summary>
        /// Esta bool vai controlar se o utilizador pode eliminar os dados selecionados na lista
        /// </summary>
        public bool CanDeletePermission {
            get; set;
        } = true;
        #endregion

        /// <summary>
        /// The table functionality of the report's own screen, where the report names one.
        /// </summary>
        public TableApplicationFunctionality CustomTableApplicationFunctionality { get; set; }

        #region Construtor
        /// <summary>
        /// Permissions all default to true until SetPermissions is called.
        /// </summary>
        public BaseReportViewModel() : base(true) {
            ApplicationFunctionalityString = "Report";
        }

        /// <summary>
        /// Report building sets IsBuildingReport and the UI is notified of each change; StartReport
        /// and StopReport should be called in pairs.
        /// </summary>
        public void StartReport() {
            IsBuildingReport = true;
        }

        public void StopReport() {
            IsBuildingReport = false;
        }
        private bool _isBuildingReport;
        public bool IsBuildingReport {
            get {
                return _isBuildingReport;
            } set {
                _isBuildingReport = value;
                NotifyPropertyChanged("IsBuildingReport");
            }
        }
        #endregion

        #region Export Commands
        /// <summary>
        /// Permite saber se pode ser exportado para PDF os dados.
        /// </summary>
        /// <returns></returns>
        public virtual bool CanExportPdf() {
            return false;
        }

        /// <summary>
        /// Indica se o utilizador pode exportar os registos do grid para excel.
        /// </summary>
        /// <returns></returns>
        private bool _userCanExportExcel() {
            // Both the user's permission and the screen's own capability must allow it; subclasses
            // override only the capability part.
            return CanExportExcelPermission && CanExportExcel();
        }

        public virtual bool CanExportExcel() {
            return false;
        }

        /// <summary>
        /// Indica se o utilizador pode exportar os registos do grid para crystal.
        /// </summary>
        /// <returns></returns>
        private bool _userCanExportCrystal() {
            return CanExportCrystalPermission && CanExportCrystal();
        }

        public virtual bool CanExportCrystal() {
            return false;
        }

        /// <summary>
        /// Declared async void, so exceptions from overrides cannot be awaited by the command and
        /// go to the dispatcher.
        /// </summary>
        public virtual async void ExportCrystal() {
        }

        /// <summary>
        /// Exports the report's rows; a report that can export overrides it together with its
        /// CanExportPdf or CanExportExcel.
        /// </summary>
        public virtual async void ExportPdf() {
        }

        public virtual async void ExportExcel() {
        }
        #endregion

        #region Criar relatorios e mappers

        public abstract void CreateReport();

        public virtual bool CanCreateReport() {
            return true;
        }

        #endregion

        #region Crystal Report Export

        /// <summary>
        /// Builds the report through the viewer and writes a PDF, returning its full path. The name
        /// has second precision, so two exports within the same second to the same folder get the
        /// same name.
        /// </summary>
        public string GetExportCrystalPdfFilePath(
            BaseCrystalViewerViewModel crystalViewerViewModel,
            string basePath = ""
        ) {
            string exportsCrystalsFolder = @"\Export\Crystals";
            string exportCrystalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + exportsCrystalsFolder;
            string exportCrystalName = $"Export-{DateTime.Now:yyyyMMddHHmmss}";
            exportCrystalName = exportCrystalName.MakeValidFileName();

            // The desktop folder is always created, even when basePath replaces it below.
            if (!ZlpIOHelper.DirectoryExists(exportCrystalFolder)) {
                ZlpIOHelper.CreateDirectory(exportCrystalFolder);
            }

            // A non-empty basePath is used as-is and is not created, so it must already exist.
            // Only an empty string keeps the default folder; null is not equal to it and would be
            // used as the folder.
            if (basePath != string.Empty)
            {
                exportCrystalFolder = basePath;
            }

            string exportCrystalPath = exportCrystalFolder + @"\" + exportCrystalName + ".pdf";

            // The viewer is a WPF control, so it is created on the UI thread. The initialization
            // and export that follow run on the calling thread.
            Application.Current.Dispatcher.Invoke(() => crystalViewerViewModel.CrystalReportsViewer = new SAPBusinessObjects.WPF.Viewer.CrystalReportsViewer());
            crystalViewerViewModel.InitializeViewModel();

            ReportDocument reportDocument = (ReportDocument)crystalViewerViewModel.CrystalReportsViewer.ViewerCore.ReportSource;
            // The report source is expected to be a ReportDocument after InitializeViewModel;
            // otherwise the cast throws.
            reportDocument.ExportToDisk(ExportFormatType.PortableDocFormat, exportCrystalPath);

            return exportCrystalPath;
        }

        #endregion Crystal Report Export

        /// <summary>
        /// Este método é chamado antes de navegar para a janela 'ListWindow'.
        /// Este método serve para passar os parâmetros necessários para criar as permissões perante
        /// cada utilizador, associado a cada módulo (Região, Tarefas, etc.).
        /// </summary>
        /// <param name="canEditPermission">Indica se o utilizador pode editar os dados da lista.</param>
        /// <param name="canAddPermission">Indica se o utilizador pode adicionar novos dados à lista.</param>
        /// <param name="canViewPermission">Indica se o utilizador pode ver os dados da lista.</param>
        /// <param name="canExportExcelPermission">Indica se o utilizador pode exportar os dados da lista para excel.</param>
        /// <param name="canExportCrystalPermission">Indica se o utilizador pode exportar para o crystal.</param>
        /// <param name="canDuplicatePermission">Indica se o utilizador pode duplicar os dados da lista.</param>
        /// <param name="canDeletePermission">Indica se o utilizador pode eliminar os dados da lista.</param>
        public void SetPermissions(
                bool canEditPermission,
                bool canAddPermission,
                bool canViewPermission,
                bool canExportExcelPermission,
                bool canExportCrystalPermission,
                bool canDuplicatePermission,
                bool canDeletePermission
            ) {
            // Assigned without change notification, so bound controls update only when the
            // commands re-evaluate their state.
            CanAddPermission = canAddPermission;
            CanEditPermission = canEditPermission;
            CanViewPermission = canViewPermission;
            CanExportExcelPermission = canExportExcelPermission;
            CanExportCrystalPermission = canExportCrystalPermission;
            CanDuplicatePermission = canDuplicatePermission;
            CanDeletePermission = canDeletePermission;
        }
    }
}
