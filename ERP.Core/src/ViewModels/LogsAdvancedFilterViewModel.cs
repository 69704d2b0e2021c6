/*
 * Gives the advanced log filter lookup data read from the shared App.DatabaseContext: every table
 * wrapped as a TableModel, and every application functionality action. Each list is loaded on its
 * first read and kept for the life of the view model, so later database changes are not seen. When
 * the culture changes, it raises change notification for all properties so that bindings which use
 * converters are evaluated again.
 */
using ERP.Core.Interfaces;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Components.Paginator;
using System;
using System.Data.Entity;
using ERP.Domain.Extensions;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Resources;

namespace ERP.Core.ViewModels
{
    public class LogsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<LogModel, Log>
    {
        #region attributes

        private DelegateCommand _showDialogCommand;

        private ObservableCollection<TableModel> _tables;

        private List<ApplicationFunctionalityAction> _applicationFunctionalityActions;

        #endregion

        #region properties

        public DelegateCommand ShowDialogCommand
        {
            get
            {
                if (_showDialogCommand == null)
                    _showDialogCommand = new DelegateCommand((param) => this.ShowDialog(param), (param) => this.CanShowDialog(param));

                return _showDialogCommand;
            }
        }

        public ObservableCollection<TableModel> Tables
        {
            get
            {
                // AsEnumerable brings the tables into memory before the Select, so the TableModel
                // constructor runs on loaded rows rather than being turned into SQL.
                if (_tables == null)
                    _tables = new ObservableCollection<TableModel>(App.DatabaseContext.Tables.AsEnumerable().Select(table => new TableModel(table)));

                return _tables;
            }
        }

        public List<ApplicationFunctionalityAction> ApplicationFunctionalityActions
        {
            get
            {
                // ToList runs the query once, and every later read returns that same list.
                if (_applicationFunctionalityActions == null)
                    _applicationFunctionalityActions = App.DatabaseContext.ApplicationFunctionalityActions.ToList();

                return _applicationFunctionalityActions;
            }
        }
        #endregion

        #region constructor

        public LogsAdvancedFilterViewModel()
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// WPF treats a property name of "" as "all properties changed", so every binding on this
        /// view model reads its value again in the new culture.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // Forçar atualização dos bindings que possuem Converter
            this.NotifyPropertyChanged("");
        }
        private bool CanShowDialog(object param)
        {
            return true;
        }

        private void ShowDialog(object param)
        {
        }
        #endregion

    }
}
