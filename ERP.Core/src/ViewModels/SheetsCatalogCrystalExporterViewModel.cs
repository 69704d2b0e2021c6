/*
 * Collects options for a sheets-catalog print preview and opens it in a maximized Crystal viewer
 * window. The data comes either from catalog models already in memory or from a list of ids. The
 * choice depends on which constructor was used, since only the id constructor sets Ids. The
 * commands are created on first access and reused, and each one calls a public method. The open
 * methods work only on paths held in GeneratedFilePaths.
 */
using ERP.Database;
using ERP.Domain.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using ERP.Core.SolmelioReports.SheetsCatalogs;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.IO.Compression;
using Newtonsoft.Json;
using System.Windows.Controls;
using Decimal = System.Decimal;
using String = System.String;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogCrystalExporterViewModel : BaseViewModel
    {
        private DelegateCommand _exportCommand;

        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand != null) return _exportCommand;

                // The command parameter is ignored, and Export reads the view model's current
                // state.
                _exportCommand = new DelegateCommand(param =>
                {
                    Export();
                });

                return _exportCommand;
            }
        }

        private DelegateCommand _openAttachmentCommand;

        public DelegateCommand OpenAttachmentCommand
        {
            get
            {
                if (_openAttachmentCommand != null) return _openAttachmentCommand;

                _openAttachmentCommand = new DelegateCommand(param =>
                {
                    // A parameter that is not a string becomes null before the lookup.
                    OpenAttachment(param as string);
                });

                return _openAttachmentCommand;
            }
        }


        private DelegateCommand _openAllAttachmentCommand;

        public DelegateCommand OpenAllAttachmentCommand
        {
            get
            {
                if (_openAllAttachmentCommand != null) return _openAllAttachmentCommand;

                _openAllAttachmentCommand = new DelegateCommand(param =>
                {
                    OpenAllAttachment();
                });

                return _openAllAttachmentCommand;
            }
        }


        private List<SheetsCatalogModel> _models;
        public List<SheetsCatalogModel> Models
        {
            // Never returns null: an empty list is created on first read, and assigning a list
            // raises a notification.
            get => _models ?? (_models = new List<SheetsCatalogModel>());
            set
            {
                _models = value;
                NotifyPropertyChanged("Models");
            }
        }

        private string _footerText;
        /// <summary>
        /// Passed to the viewer when Export runs, so the value at that moment is used.
        /// </summary>
        public string FooterText { get => _footerText; set => _footerText = value; }

        private bool _checkCode;
        public bool CheckCode { get => _checkCode; set => _checkCode = value; }

        private bool _checkDescription;
        public bool CheckDescription { get => _checkDescription; set => _checkDescription = value; }

        private bool _checkCustomer;
        public bool CheckCustomer { get => _checkCustomer; set => _checkCustomer = value; }

        private string _mixedFilterString;
        public string MixedFilterString { get => _mixedFilterString; set => _mixedFilterString = value; }

        private bool _dividePerCustomer;
        public bool DividePerCustomer
        {
            get => _dividePerCustomer;
            set
            {
                _dividePerCustomer = value;
                NotifyPropertyChanged("DividePerCustomer");
            }

        }

        private bool _showExportedLists;
        public bool ShowExportedLists
        {
            get => _showExportedLists;
            set
            {
                _showExportedLists = value;
                NotifyPropertyChanged("ShowExportedLists");
            }
        }


        private Dictionary<string, string> _generatedFilePaths;
        /// <summary>
        /// Created empty on first access. Only the values, which are file paths, are used by the
        /// open methods.
        /// </summary>
        public Dictionary<string, string> GeneratedFilePaths => _generatedFilePaths ?? (_generatedFilePaths = new Dictionary<string, string>());

        /// <summary>
        /// Stays null unless the id constructor ran, and Export uses that to pick its data source.
        /// </summary>
        private List<int> Ids;

        public SheetsCatalogCrystalExporterViewModel(List<SheetsCatalogModel> models, ErpDatabaseContainer dbContext) : base(true)
        {
            Models = models;
            // The caller's context is stored and later handed to the viewer view model.
            DbContext = dbContext;
        }

        public SheetsCatalogCrystalExporterViewModel(List<int> ids, ErpDatabaseContainer dbContext) : base(true)
        {
            Ids = ids;
            DbContext = dbContext;
        }


        public async void Export()
        {
            try
            {
                // With Ids set, the viewer loads catalogs by id. Otherwise it gets Models, which
                // is an empty list if none were given.
                var viewModel = Ids != null ? new SheetsCatalogsCrystalViewerViewModel(Ids, DbContext, FooterText) : new SheetsCatalogsCrystalViewerViewModel(Models, DbContext, FooterText);

                // The window is centered and maximized, and the resource key supplies its title
                // text.
                WindowsManager.OpenWindow(new CrystalViewerWindow(viewModel)
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Maximized,
                }, "Views.MainWindow.Menu.Items.SheetsCatalogs.Text");
            }
            catch (Exception e)
            {

            }
        }

        public void OpenAttachment(string attachmentPath)
        {
            // Only a path already stored as a value in GeneratedFilePaths is opened. Any other
            // path does nothing.
            if (GeneratedFilePaths.Any(x => x.Value == attachmentPath))
            {
                Process.Start(GeneratedFilePaths.First(x => x.Value == attachmentPath).Value);
            }
        }

        public void OpenAllAttachment()
        {
            // Every stored path is passed at once. An empty dictionary passes an empty list.
            ProcessExtensions.StartAll(GeneratedFilePaths.Select(x => x.Value).ToList());
        }
    }
}
