/*
 * Lists FEFCO box items and handles adding, editing, exporting and previewing an image stored as
 * Base64 text. The constructor fills the list at once through BuildList, and the lazily created
 * filter view model gets BuildList as its callback, so filtering reruns the same build.
 * ShowImageCommand and CloseDialogCommand share the Image and ImageVisibility state: showing
 * decodes the item's Base64 into Image and sets the flag, while closing only clears the flag.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.FefcoBoxesView;
using ERP.Database.Views;
using ERP.Domain.Utilities.Images;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;

namespace ERP.Core.ViewModels.FefcoBoxesView
{
    public class FefcoBoxesViewListViewModel : BaseViewListViewModel<FefcoBoxItem>
    {
        /// <summary>
        /// Public backing field for FilterViewModel; it stays null until that property is first
        /// read.
        /// </summary>
        public FefcoBoxesViewFilterViewModel _fefcoBoxesViewFilterViewModel;
        private BitmapImage _image;

        public BitmapImage Image
        {
            get { return _image; }
            set
            {
                _image = value;
                NotifyPropertyChanged(nameof(Image));
            }
        }

        private bool _imageVisibility;

        public bool ImageVisibility
        {
            get { return _imageVisibility; }
            set
            {
                _imageVisibility = value;
                NotifyPropertyChanged(nameof(ImageVisibility));
            }
        }

        DelegateCommand _showImageCommand;

        public DelegateCommand ShowImageCommand
        {
            get
            {
                // Created on first read. The parameter is cast with as, so a parameter that is not
                // a FefcoBoxItem arrives as null, and CanShowImage then disables the command.
                if (_showImageCommand == null)
                {
                    _showImageCommand = new DelegateCommand(
                        param =>
                        {
                            ShowImage(param as FefcoBoxItem);
                        },
                        param =>
                        {
                            return CanShowImage(param as FefcoBoxItem);
                        }
                        );
                }
                return _showImageCommand;
            }
        }

        DelegateCommand _closeDialogCommand;

        public DelegateCommand CloseDialogCommand
        {
            get
            {
                if (_closeDialogCommand == null)
                {
                    _closeDialogCommand = new DelegateCommand(
                        param =>
                        {
                            CloseDialog(param as FefcoBoxItem);
                        },
                        param =>
                        {
                            return CanCloseDialog(param as FefcoBoxItem);
                        }
                        );
                }
                return _closeDialogCommand;
            }
        }

        public override BaseViewFilterViewModel<FefcoBoxItem> FilterViewModel
        {
            get
            {
                if (_fefcoBoxesViewFilterViewModel == null)
                {
                    _fefcoBoxesViewFilterViewModel = new FefcoBoxesViewFilterViewModel(BuildList);
                }
                return _fefcoBoxesViewFilterViewModel;
            }
        }
        public FefcoBoxesViewListViewModel()
        {
            BuildList();
        }

        public override void Add(object param)
        {
            // A new, empty FefcoBox entity wrapped in a model goes to the add control, so nothing
            // from the current selection is carried over.
            var fefcoBoxAddWindow = new AddWindow(new UserControls.FefcoBoxes.FefcoBoxAdd(null, new Models.FefcoBoxModel(new Database.FefcoBox())));
            WindowsManager.OpenWindow(fefcoBoxAddWindow, "FEFCOBoxes.FEFCOBoxAdd.Title.Label");
        }

        public override void Edit(FefcoBoxItem viewItem)
        {
            // Only the item's Id is passed, so the edit control works from that key rather than
            // the list row; a null viewItem throws here.
            var fefcoBoxEditWindow = new EditWindow(new UserControls.FefcoBoxes.FefcoBoxEdit(null, viewItem.Id));
            WindowsManager.OpenWindow(fefcoBoxEditWindow, "FEFCOBoxes.FEFCOBoxEdit.Title.Label");
        }

        /// <summary>
        /// Valida se é possivel apresentar a imagem associado ao item
        /// </summary>
        /// <param name="item">Item da tabela</param>
        /// <returns>True caso exista uma imagem associada, false caso contrário</returns>
        private bool CanShowImage(FefcoBoxItem item)
        {
            return item != null && !string.IsNullOrEmpty(item.Base64);
        }

        /// <summary>
        /// Converte base64 em imagem e apresenta no visualizador
        /// </summary>
        /// <param name="item">Item da tabela</param>
        private void ShowImage(FefcoBoxItem item)
        {
            // Relies on CanShowImage to rule out a null item or empty Base64. The decoded image
            // replaces the previous one before the viewer is made visible.
            Image = Images.ConvertFromBase64(item.Base64);
            ImageVisibility = true;
        }

        /// <summary>
        /// Pode sempre fechar o dialog
        /// </summary>
        /// <param name="item">Item da tabela</param>
        /// <returns>True se puder fechar, false caso contrário</returns>
        private bool CanCloseDialog(FefcoBoxItem item)
        {
            return true;
        }


        /// <summary>
        /// Esconde o visualizador da imagem
        /// </summary>
        /// <param name="item">Item da tabela</param>
        private void CloseDialog(FefcoBoxItem item)
        {
            // Image keeps its last value until another item is shown.
            ImageVisibility = false;
        }

        public override void Export()
        {
            // Copies the current items sorted by Code, e.g. codes B2, A1, C3 go out as A1, B2, C3.
            // The export gets its own collection object, but the items in it are shared.
            var exportVM = new FefcoBoxesViewExportViewModel(new ObservableCollection<FefcoBoxItem>(ItemsCollection.ToList().OrderBy(x => x.Code)));
            // The page limit equals the item count, e.g. 120 items give a limit of 120.
            exportVM.PageLimit = ItemsCollection.Count();
            var exportWindow = new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.BaseViewExportWindow(exportVM);
            WindowsManager.OpenWindowDialog(exportWindow, Window, "EXPORT EXCEL");
        }
    }
}
