/*
 * Drives the FEFCO box search list. It builds its filter view model around BuildList and creates
 * the list window with itself as DataContext. Add opens an add window for a new box and, in the
 * callback, reports and selects the new id. Two commands drive an image preview: ShowImage decodes
 * the item's Base64 text into Image and sets ImageVisibility, and CloseImageDialog clears that
 * flag. CanOpenWindow turns down every item.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.FEFCOBoxes;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities.Images;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Windows.Controls;
using ERP.Core.ViewModels.Base;
using Image = ERP.Domain.Utilities.Images.Images;

namespace ERP.Core.ViewModels.FefcoBoxes
{
    public class FefcoBoxesDynaSearchListViewModel : BaseDynaSearchListViewModel<FefcoBoxDynaSearchItem>
    {
        private DelegateCommand _showImageCommand;
        private DelegateCommand _closeImageDialogCommand;

        private System.Windows.Media.Imaging.BitmapImage _image;

        private bool _imageVisibility;

        private FefcoBoxesDynaSearchFilterViewModel _filterViewModel;

        /// <summary>
        /// Each command is created on first read and then reused. The parameter is cast with as, so
        /// an argument that is not a FefcoBoxDynaSearchItem reaches the handler as null.
        /// </summary>
        public DelegateCommand ShowImageCommand => _showImageCommand ?? (_showImageCommand = new DelegateCommand(param => ShowImage(param as FefcoBoxDynaSearchItem), param => CanShowImage(param as FefcoBoxDynaSearchItem)));
        public DelegateCommand CloseImageDialogCommand => _closeImageDialogCommand ?? (_closeImageDialogCommand = new DelegateCommand(param => CloseImageDialog(param as FefcoBoxDynaSearchItem), param => CanCloseImageDialog(param as FefcoBoxDynaSearchItem)));

        public System.Windows.Media.Imaging.BitmapImage Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                NotifyPropertyChanged(nameof(Image));
            }
        }

        public bool ImageVisibility
        {
            get
            {
                return _imageVisibility;
            }
            set
            {
                _imageVisibility = value;
                NotifyPropertyChanged(nameof(ImageVisibility));
            }
        }

        /// <summary>
        /// Created once, with BuildList as the callback handed to the filter's base, so a filter
        /// change can rebuild this list.
        /// </summary>
        public override BaseDynaSearchFilterViewModel<FefcoBoxDynaSearchItem> FilterViewModel
        {
            get
            {
                return _filterViewModel ?? (_filterViewModel = new FefcoBoxesDynaSearchFilterViewModel(BuildList));
            }
        }


        public FefcoBoxesDynaSearchListViewModel(
            int id,
            DynaWindow dynaWindow = null
        ) : base(
                id,
                dynaWindow,
                true
        )
        { }

        public FefcoBoxesDynaSearchListViewModel(
            DynaWindow dynaWindow = null
        ) : base(
                dynaWindow,
                true
            )
        { }

        private bool CanCloseImageDialog(FefcoBoxDynaSearchItem FefcoBoxDynaSearchItem)
        {
            return true;
        }
        private void CloseImageDialog(FefcoBoxDynaSearchItem FefcoBoxDynaSearchItem)
        {
            ImageVisibility = false;
        }

        private bool CanShowImage(FefcoBoxDynaSearchItem param)
        {
            return true;
        }

        private void ShowImage(FefcoBoxDynaSearchItem param)
        {
            // Image is assigned before ImageVisibility turns true, so bindings already hold the
            // decoded bitmap when the preview becomes visible.
            Image = Images.ConvertFromBase64(param.Base64);
            ImageVisibility = true;
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            // Setting this view model as the DataContext lets the list control's bindings reach
            // ShowImageCommand, Image and ImageVisibility.
            return new DynaSearchListWindow(new FefcoBoxesDynaSearchList() { DataContext = this });
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
        }

        /// <summary>
        /// Returning false for every item means no search result can open its own window from this
        /// list.
        /// </summary>
        public override bool CanOpenWindow(FefcoBoxDynaSearchItem searchItem)
        {
            return false;
        }

        public override void Add(object param)
        {
            // The model wraps a new, empty FefcoBox and is disposed when the using block ends. The
            // callback passed to OpenWindow reads fefcoBoxModel.Entity.Id to raise AfterAdd and to
            // select that id.
            using (FefcoBoxModel fefcoBoxModel = new FefcoBoxModel(new FefcoBox()))
            {
                WindowsManager.OpenWindow(new AddWindow(new UserControls.FefcoBoxes.FefcoBoxAdd(null, fefcoBoxModel)), "FEFCOBoxes.FEFCOBoxAdd.Title.Label", () =>
                {
                    AfterAdd?.Invoke(fefcoBoxModel.Entity.Id);
                    SetSelectedModel(fefcoBoxModel.Entity.Id);
                });
            }
        }
    }
}
