using Fennetix.Common.Core;
using Fennetix.Common.MVVM.Messaging;
using Fennetix.Common.MVVM.Navigation;
using System;

namespace Fennetix.Common.MVVM
{
    /// <summary>
    /// Base of the view models: notification (open to other objects too), the platform's
    /// messaging service, a loading flag and the last error.
    /// </summary>
    public abstract class ViewModelBase : BindableUI
    {
        public new void OnPropertyChanged(string propname = null)
        {
            base.OnPropertyChanged(propname);
        }

        public IMessagingService Messaging { get; set; }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        private Exception _err;
        public Exception Err
        {
            get => _err;
            set => SetProperty(ref _err, value);
        }
    }

    /// <summary>
    /// A view model that moves between the pages of the application.
    /// </summary>
    public abstract class ViewModelBase<TPages> : ViewModelBase
    {
        public INavigationService<TPages> Navigation { get; set; }
    }

    /// <summary>
    /// One tile of a menu: the option it stands for, its texts, image and counter.
    /// </summary>
    public abstract class MenuItemViewModelBase<TOption, TImage> : ViewModelBase
    {
        private TOption _id;
        public TOption Id { get => _id; set => SetProperty(ref _id, value); }

        private string _titulo;
        public string Titulo { get => _titulo; set => SetProperty(ref _titulo, value); }

        private TImage _imageCode;
        public TImage ImageCode { get => _imageCode; set => SetProperty(ref _imageCode, value); }

        private Uri _imageUri;
        public Uri ImageUri { get => _imageUri; set => SetProperty(ref _imageUri, value); }

        private string _detalle;
        public string Detalle { get => _detalle; set => SetProperty(ref _detalle, value); }

        private string _detalle2;
        public string Detalle2 { get => _detalle2; set => SetProperty(ref _detalle2, value); }

        private bool _detalleDestacado;
        public bool DetalleDestacado { get => _detalleDestacado; set => SetProperty(ref _detalleDestacado, value); }

        private int _counter;
        public int Counter { get => _counter; set => SetProperty(ref _counter, value); }

        private bool _activado = true;
        public bool Activado { get => _activado; set => SetProperty(ref _activado, value); }
    }
}
