/*
 * Drives the paged list of FEFCO boxes. The constructor builds a query over all boxes with four
 * sortable columns and starts loading. The Add, Edit, View and Delete overrides open the matching
 * window or confirmation dialog and pass this list along. Image and ImageVisibility form a small
 * preview overlay: ShowImageCommand fills the image from a row and shows it, and
 * CloseDialogCommand hides it. Undocking opens a new copy of the list in its own maximized window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.FefcoBoxes;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using MaterialDesignThemes.Wpf;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using MiniExcelLibs;

namespace ERP.Core.ViewModels
{
    public class FefcoBoxesEditableListViewModel : BaseEditableListViewModel<FefcoBoxModel, FefcoBox>
    {
        /// <summary>
        /// Preview state for the overlay; both setters raise change notifications, so the overlay
        /// updates when a command changes them.
        /// </summary>
        private BitmapImage _image;
        private bool _imageVisibility;
        private DelegateCommand _showImageCommand;
        private DelegateCommand _closeDialogCommand;
        public BitmapImage Image
        {
            get { return _image; }
            set
            {
                _image = value;
                NotifyPropertyChanged("Image");
            }
        }
        public bool ImageVisibility
        {
            get { return _imageVisibility; }
            set
            {
                _imageVisibility = value;
                NotifyPropertyChanged("ImageVisibility");
            }
        }
        public DelegateCommand ShowImageCommand
        {
            get
            {
                if (_showImageCommand == null)
                {
                    // The command receives the row's model as its parameter; the can-execute
                    // checks of both commands always return true.
                    _showImageCommand = new DelegateCommand(param => ShowImage(param as FefcoBoxModel), param => CanShowImage(param as FefcoBoxModel));
                }
                return _showImageCommand;
            }
        }

        public DelegateCommand CloseDialogCommand
        {
            get
            {
                if (_closeDialogCommand == null)
                {
                    _closeDialogCommand = new DelegateCommand(param => CloseDialog(param as FefcoBoxModel), param => CanCloseDialog(param as FefcoBoxModel));
                }
                return _closeDialogCommand;
            }
        }

        private bool CanCloseDialog(FefcoBoxModel FefcoBoxModel)
        {
            return true;
        }

        /// <summary>
        /// Hides the overlay but keeps the last image in Image; the next ShowImage replaces it.
        /// </summary>
        private void CloseDialog(FefcoBoxModel FefcoBoxModel)
        {
            ImageVisibility = false;
        }

        private bool CanShowImage(FefcoBoxModel param)
        {
            return true;
        }

        /// <summary>
        /// Copies the row's FEFCOImage into the single shared Image, so only one preview can show
        /// at a time, and then makes the overlay visible.
        /// </summary>
        private void ShowImage(FefcoBoxModel model)
        {
            Image = model.FEFCOImage;
            ImageVisibility = true;
        }

        public FefcoBoxesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The overlay starts hidden, and the filter view model is given Filter as its
            // callback.
            ImageVisibility = false;
            FilterViewModel = new FefcoBoxesFilterViewModel(() => Filter());

            IQueryBuilder<FefcoBox> queryBuilder = new QueryBuilder<FefcoBox>(DbContext.FefcoBoxes);
            // A condition that is always true leaves every box in the default query.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Code is the only field given 1 as its second argument; the other fields use 0.
            List<SortableField<FefcoBox>> sortableFields = new List<SortableField<FefcoBox>>
            {
                new SortableField<FefcoBox>(entity => entity.Code, 1 , 0),
                new SortableField<FefcoBox>(entity => entity.Description, 0 , 0),
                new SortableField<FefcoBox>(entity => entity.Flap, 0 , 0),
                new SortableField<FefcoBox>(entity => entity.FormatChangeOption, 0 , 0),
            };
            ISorter<FefcoBox> sorter = new Sorter<FefcoBox>(sortableFields);
            Paginator = new Paginator<FefcoBox>(queryBuilder, 15, 7, sorter);
            // Starts building the first page with ModelBuilder. The constructor does not await it,
            // so the list may still be empty when construction returns.
            BuildListAsync(ModelBuilder);
        }

        public override FefcoBoxModel ModelBuilder(FefcoBox entity)
        {
            return new FefcoBoxModel(entity);
        }

        public override void Add(object param)
        {
            // A new, unsaved FefcoBox backs the add form, and passing this lets the add view work
            // with this list.
            AddWindow dynaWindow = new AddWindow(new UserControls.FefcoBoxes.FefcoBoxAdd(this, new FefcoBoxModel(new FefcoBox())));
            dynaWindow.WindowState = WindowState.Maximized;
            dynaWindow.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(dynaWindow, "FEFCOBoxes.FEFCOBoxAdd.Title.Label");
        }

        public override void Edit(FefcoBoxModel model)
        {
            // Edit and View both pass only the Id to the same FefcoBoxEdit control; they differ
            // only in the window type and the title key.
            EditWindow dynaWindow = new EditWindow(new UserControls.FefcoBoxes.FefcoBoxEdit(this, model.Entity.Id));
            dynaWindow.WindowState = WindowState.Maximized;
            dynaWindow.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(dynaWindow, "FEFCOBoxes.FEFCOBoxEdit.Title.Label");
        }

        public override void View(FefcoBoxModel model)
        {
            ViewWindow dynaWindow = new ViewWindow(new UserControls.FefcoBoxes.FefcoBoxEdit(this, model.Entity.Id));
            dynaWindow.WindowState = WindowState.Maximized;
            dynaWindow.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(dynaWindow, "FEFCOBoxes.FEFCOBoxView.Title.Label");
        }

        public override void Delete(FefcoBoxModel model)
        {
            // No deletion happens here: the confirmation dialog's FefcoBoxDeleteViewModel receives
            // this list and the row.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new FefcoBoxDeleteViewModel(this, model) }), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            // The base undock step runs first, and then a new FefcoBoxesEditableList opens in a
            // maximized child window.
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new FefcoBoxesEditableList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.FEFCOBoxes.Text");
        }
    }
}
