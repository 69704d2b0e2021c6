/*
 * Presents one article search result with image links, tag text and an added state. The image URLs
 * and the tag string are built on first read from the result and the application's image base URL,
 * then cached. Setting Agregado refreshes Opacidad and raises AgregadoChanged so listeners can
 * react to the change.
 */
using Fennetix.Common.MVVM;
using ERP.Entities.Mobile;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.ViewModels
{
    public class FindArticuloResultViewModel : ViewModelBase
    {
        #region Fields
        private FindArticulo_Result _Result;
        #endregion

        #region Constructors
        public FindArticuloResultViewModel(FindArticulo_Result result)
        {
            this._Result = result;
        }
        #endregion

        #region Properties
        public FindArticulo_Result Result => this._Result;

        string _UrlImagenM;
        public string UrlImagenM
        {
            get
            {
                // Built once and cached. When the base URL or the code is empty, it returns empty
                // without caching, so a later read tries again. For example, base img and code A1
                // give img/m/A1.png.
                if (_UrlImagenM == null)
                {
                    string urlBaseImg = SalesApplication.Current.Settings.URLImagenes;
                    if (string.IsNullOrEmpty(urlBaseImg) | string.IsNullOrEmpty(Result?.codigo)) return string.Empty;
                    var directorio = "m";
                    _UrlImagenM = urlBaseImg + "/" + directorio + "/" + Result.codigo + ".png";
                }
                return _UrlImagenM;
            }
        }

        public bool AlreadyTriedToLoadImageM { get; set; }

        string _UrlImagenL;
        public string UrlImagenL
        {
            get
            {
                if (_UrlImagenL == null)
                {
                    string urlBaseImg = SalesApplication.Current.Settings.URLImagenes;
                    if (string.IsNullOrEmpty(urlBaseImg) | string.IsNullOrEmpty(Result?.codigo)) return string.Empty;
                    // Same scheme as UrlImagenM, using the l folder instead of m.
                    var directorio = "l";
                    _UrlImagenL = urlBaseImg + "/" + directorio + "/" + Result.codigo + ".png";
                }
                return _UrlImagenL;
            }
        }

        bool _Agregado;
        public bool Agregado
        {
            get
            {
                return _Agregado;
            }
            set
            {
                // Every set notifies both properties and raises AgregadoChanged, even when the
                // value is unchanged.
                _Agregado = value;
                OnPropertyChanged(nameof(Agregado));
                OnPropertyChanged(nameof(Opacidad));

                OnAgregadoChanged();
            }
        }

        string _Tags;
        public string Tags
        {
            get
            {
                if (_Tags == null)
                {

                    // Splits on commas, lowercases each part and joins the parts with three
                    // spaces, so Rojo,Grande gives rojo   grande. Spaces around the commas are
                    // kept, and a null nomtag throws.
                    var tags = string.Join("   ", Result.nomtag.Split(new char[] { ',' }).Select(t => t.ToLower()));
                    _Tags = tags;
                }
                return _Tags;
            }
        }

        public double Opacidad
        {
            get
            {
                // Results already added are drawn at half opacity.
                if (this.Agregado)
                    return 0.5;
                else
                    return 1;
            }
        }
        #endregion

        public event EventHandler AgregadoChanged;
        public void OnAgregadoChanged() => AgregadoChanged?.Invoke(this, EventArgs.Empty);
    }
}
