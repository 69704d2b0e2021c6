/*
 * Shows setting categories as a tree and edits their settings in place on the application-wide
 * database context. Only root categories are queried, each listed with ChildrenSettingCategories
 * and Settings as related data. Selecting another node while the context holds unsaved changes
 * does not switch at once. Instead, the target is parked in TreeViewWillSelectItem and a confirm
 * dialog bound to this view model appears. Save or Cancel then persists or reloads the current
 * settings and completes the switch. Saving also clears the settings cache and reinitialises the
 * mail sender from the stored mail settings.
 */
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Core.Interfaces;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.UserControls;
using ERP.Core.UserControls.Settings;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using System.Windows;
using MaterialDesignThemes.Wpf;
using System;
using ERP.Domain.Components;
using ERP.Core.UserControls.Dialogs;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
    public class SettingCategoriesEditableListViewModel : BaseEditableListViewModel<SettingCategoryModel, SettingCategory>
    {
        #region Properties

        /// <summary>
        /// The category currently shown. Its Settings are what Cancel reloads and what a culture
        /// change refreshes.
        /// </summary>
        public SettingCategory _treeViewSelectedItem;
        public SettingCategory TreeViewSelectedItem
        {
            get { return this._treeViewSelectedItem; }
            set
            {
                this._treeViewSelectedItem = value;
                this.NotifyPropertyChanged("TreeViewSelectedItem");
            }
        }

        /// <summary>
        /// The category waiting to be selected once pending changes are saved or discarded; null
        /// when no switch is pending.
        /// </summary>
        public SettingCategory _treeViewWillSelectItem;
        public SettingCategory TreeViewWillSelectItem
        {
            get { return this._treeViewWillSelectItem; }
            set
            {
                this._treeViewWillSelectItem = value;
                this.NotifyPropertyChanged("TreeViewWillSelectItem");
            }
        }

        #endregion

        #region Delegate commands

        private DelegateCommand _treeViewSelectedItemChanged;
        public DelegateCommand TreeViewSelectedItemChanged
        {
            get
            {
                if (_treeViewSelectedItemChanged == null)
                {
                    // A parameter that is not a SettingCategory reaches both methods as null
                    // through the as cast.
                    _treeViewSelectedItemChanged = new DelegateCommand(
                        (param) => ChangeSelectedItem(param as SettingCategory),
                        (param) => CanChangeSelectedItem(param as SettingCategory)
                    );
                }
                return _treeViewSelectedItemChanged;
            }
        }

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(
                        (param) => Save(param),
                        (param) => CanSave(param)
                    );
                }
                return _saveCommand;
            }
        }

        private DelegateCommand _testEmailCommand;
        public DelegateCommand TestEmailCommand
        {
            get
            {
                if (_testEmailCommand == null)
                {
                    _testEmailCommand = new DelegateCommand(
                        (param) => TestEmail(param),
                        (param) => CanTestEmail(param)
                    );
                }
                return _testEmailCommand;
            }
        }

        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(
                        (param) => Cancel(),
                        (param) => CanCancel()
                    );
                }
                return _cancelCommand;
            }
        }

        #endregion

        #region Methods

        private bool CanCancel()
        {
            return true;
        }
        /// <summary>
        /// Discards edits by reloading each setting of the current category from the database, then
        /// completes the pending switch and closes the dialog. With no current category nothing is
        /// reloaded, and with no parked category the selection becomes null.
        /// </summary>
        private void Cancel()
        {
            if (this.TreeViewSelectedItem != null)
            {
                foreach (var setting in this.TreeViewSelectedItem.Settings)
                {
                    App.DatabaseContext.Entry(setting).Reload();
                }
            }

            this.TreeViewSelectedItem = this.TreeViewWillSelectItem;
            this.TreeViewWillSelectItem = null;

            this.CloseDialog();
        }

        private bool CanSave(object param)
        {
            return true;
        }
        private void Save(object param)
        {
            try
            {
                // Writes every pending change in the shared context, not just the current
                // category's settings.
                App.DatabaseContext.SaveChanges();

                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar"));

                // The cache is cleared first, so the GetValue calls below read the values just
                // saved. Port and IsSSLEnabled are converted from text, and a conversion exception
                // lands in the catch like a save error.
                Domain.Components.AppSettings.ClearCache();
                App.MailSender.ReInit(
                    ERP.Domain.Components.AppSettings.GetValue("MailSettings.Sender"),
                    ERP.Domain.Components.AppSettings.GetValue("MailSettings.SMTP"),
                    System.Convert.ToInt32(ERP.Domain.Components.AppSettings.GetValue("MailSettings.Port")),
                    ERP.Domain.Components.AppSettings.GetValue("MailSettings.User"),
                    ERP.Domain.Components.AppSettings.GetValue("MailSettings.Password"),
                    System.Convert.ToBoolean(ERP.Domain.Components.AppSettings.GetValue("MailSettings.IsSSLEnabled"))
                );
            }
            catch (System.Exception)
            {
                // Only the error message goes through the dispatcher; the success message above is
                // enqueued directly.
                Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                    }
                );
            }

            // Without a parameter, the save also completes the pending switch and closes the
            // dialog; with one, the selection stays and no dialog is closed.
            if (param == null)
            {
                this.TreeViewSelectedItem = this.TreeViewWillSelectItem;
                this.TreeViewWillSelectItem = null;

                this.CloseDialog();
            }
        }

        private bool CanTestEmail(object param)
        {
            return true;
        }

        /// <summary>
        /// Sends a fixed test message through App.MailSender and reports the result in the main
        /// snackbar. A missing sender shows the same message as a failed send.
        /// </summary>
        private void TestEmail(object param)
        {
            ERP.Domain.Components.Email email = new ERP.Domain.Components.Email(
                "services@mailtest.example",
                "TEST SUBJECT",
                "TEST BODY FROM JALVOVIK CLIENT"
            );

            if (App.MailSender == null)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Oops, i can't send the email correctly!");
                return;
            }

            if (App.MailSender.Test(email))
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Your email was sent successfully!");
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Oops, i can't send the email correctly!");
            }
        }
        private bool CanChangeSelectedItem(SettingCategory category)
        {
            return true;
        }
        private void ChangeSelectedItem(SettingCategory category)
        {
            // Any tracked change in the shared context counts, even one outside the current
            // category.
            if (App.DatabaseContext.ChangeTracker.HasChanges())
            {
                this.TreeViewWillSelectItem = category;

                // The dialog's DataContext is this view model, so bindings inside it reach
                // SaveCommand, CancelCommand and the parked item.
                this.ShowDialog(new ConfirmCancelDialog { DataContext = this });
            }
            else
            {
                this.TreeViewSelectedItem = category;
            }
        }

        #endregion

        #region Constructors

        public SettingCategoriesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            this.ApplicationFunctionalityString = "TreeViewEditableList";

            var queryBuilder = new QueryBuilder<SettingCategory>(
                App.DatabaseContext.SettingCategories,
                null,
                null,
                null,
                new List<string>()
                {
                    "ChildrenSettingCategories",
                    "Settings",
                }
            );

            // Only root categories are listed; their children hang under them through
            // ChildrenSettingCategories.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.FatherSettingCategoryId == null);

            List<SortableField<SettingCategory>> sortableFields = new List<SortableField<SettingCategory>>()
            {
                new SortableField<SettingCategory>(entity => entity.Id.ToString(), 1, 0),
            };
            var sorter = new Sorter<SettingCategory>(sortableFields);

            this.Paginator = new Paginator<SettingCategory>(queryBuilder, 15, 7, sorter);

            // Called synchronously here, not through BuildListAsync.
            this.BuildList(this.ModelBuilder);
        }

        #endregion

        #region Overridden methods

        public override SettingCategoryModel ModelBuilder(SettingCategory entity)
        {
            return new SettingCategoryModel(entity);
        }

        /// <summary>
        /// These list actions are overridden with empty bodies, so the base add, edit, delete,
        /// filter, paging and sorting behaviour never runs on this view.
        /// </summary>
        public override void Add(object param) { }
        public override void Edit(SettingCategoryModel model) { }
        public override void Delete(SettingCategoryModel model) { }
        public override void Filter() { }
        public override void ChangePage(Page page) { }
        public override void Sort(SortableField<SettingCategory> sortableField) { }

        #endregion

        #region Event Handlers
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // An empty property name tells WPF bindings that every property changed, so
            // culture-dependent text on this view model refreshes. Each setting of the selected
            // category gets the same notification.
            this.NotifyPropertyChanged("");

            if (this.TreeViewSelectedItem != null)
            {
                foreach (var setting in this.TreeViewSelectedItem.Settings)
                {
                    setting.NotifyPropertyChanged("");
                }
            }
        }
        #endregion
    }
}
