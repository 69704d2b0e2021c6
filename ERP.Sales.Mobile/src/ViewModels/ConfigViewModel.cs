/*
 * Edits sales settings through bindable properties. The constructor copies every value from the
 * given SalesSettings into private fields through Cargar, the page binds to and changes those
 * properties, and Grabar or GrabarYContinuar writes them back. Each property setter raises a
 * change notification whose name is written as a literal, so renaming a property means changing
 * that string too. The search order and three printer settings are shown as entries of lookup
 * collections, and the option lists for the pickers are exposed as properties. The search order is
 * held as a name while on screen and is turned back into a code on save.
 */
using Fennetix.Common.MVVM;
using Fennetix.Common.MVVM.Messaging;
using ERP.Constants;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Sales.Mobile.ViewModels
{
    public class ConfigViewModel : ViewModelBase<ApplicationPages>
    {
        #region Fields
        /// <summary>
        /// The instance passed to the constructor. Cargar reads from it and GrabarYContinuar
        /// assigns back to it; no other copy of the values is kept apart from the fields below.
        /// </summary>
        private SalesSettings Settings;


        bool _ActivarSolCant;
        bool _ActivarUsoImg;
        int _AnchoImpresion;
        string _NomImpresora;
        string _ModelImpresora;
        string _TamFuenteImpresion;
        string _TipFuenteImpresion;
        bool _ActivarLocalizacion;
        bool _ActivarTotalGrande;
        bool _ActivarFVContingencia;
        bool _ActivarObservaciones;
        bool _ActivarOriginalCliente;
        #endregion

        #region Constructor
        public ConfigViewModel(SalesSettings settings)
        {
            Settings = settings;
            // Called here so every bound property already holds the stored value when the page
            // first reads it.
            Cargar();
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Can be called again to discard unsaved edits, since it overwrites every backing field,
        /// the search order included, from Settings and raises a notification for each.
        /// </summary>
        public void Cargar()
        {
            ActivarSolCant = Settings.ActivarSolCant;
            ActivarUsoImg = Settings.ActivarUsoImg;
            ActivarLocalizacion = Settings.ActivarLocalizacion;
            // The stored search order is used as the key into TipoOrdenBusc.Coleccion, and the
            // entry's Nombre is displayed. GrabarYContinuar maps that name back to a Codigo.
            OrdenBuscador = TipoOrdenBusc.Coleccion[Settings.OrdenBuscador].Nombre;
            AnchoImpresion = Settings.AnchoImpresion;
            NomImpresora = Settings.NomImpresora;
            // For the printer model and both font settings, the stored value is the key and the
            // entry's Codigo is shown, which matches the Codigo lists offered to the pickers
            // below.
            ModelImpresora = TipoModeloImpresora.Coleccion[Settings.ModeloImpresora].Codigo;
            TamFuenteImpresion = TamanosFuenteImpresion.Coleccion[Settings.TamanoFuenteImpresion].Codigo;
            TipFuenteImpresion = TiposFuenteImpresion.Coleccion[Settings.TipoFuenteImpresion].Codigo;
            ActivarTotalGrande = Settings.ActivarTotalGrande;
            ActivarFVContingencia = Settings.ActivarFVContingencia;
            ActivarObservaciones = Settings.ActivarObservaciones;
            ActivarOriginalCliente = Settings.ActivarOriginalCliente;
        }

        /// <summary>
        /// Returns true in every case, so a caller that checks it before saving is never blocked.
        /// </summary>
        public bool Validar()
        {
            return true;
        }

        /// <summary>
        /// Writes first and navigates back afterwards, so the page is left only once the values
        /// have been assigned to Settings.
        /// </summary>
        public void Grabar()
        {
            GrabarYContinuar();
            Navigation.GoBack();
        }

        /// <summary>
        /// Copies every edited value to Settings without leaving the page.
        /// </summary>
        public void GrabarYContinuar()
        {
            Settings.ActivarSolCant = ActivarSolCant;
            Settings.ActivarUsoImg = ActivarUsoImg;
            Settings.ActivarTotalGrande = ActivarTotalGrande;
            Settings.ActivarFVContingencia = ActivarFVContingencia;
            Settings.ActivarObservaciones = ActivarObservaciones;
            Settings.ActivarOriginalCliente = ActivarOriginalCliente;
            Settings.AnchoImpresion = AnchoImpresion;
            Settings.NomImpresora = NomImpresora;
            Settings.ModeloImpresora = ModelImpresora;
            Settings.TamanoFuenteImpresion = TamFuenteImpresion;
            Settings.TipoFuenteImpresion = TipFuenteImpresion;
            Settings.ActivarLocalizacion = ActivarLocalizacion;
            // Single needs exactly one entry whose Nombre equals the shown name. With no match, or
            // with two entries sharing the name, it throws InvalidOperationException; the search
            // order is then not saved, while the assignments above it are already done.
            Settings.OrdenBuscador = TiposOrdenBuscador.Single(t => t.Nombre == OrdenBuscador).Codigo;
        }
        #endregion

        #region Properties
        public bool ActivarSolCant
        {
            get
            {
                return _ActivarSolCant;
            }

            set
            {
                _ActivarSolCant = value;
                OnPropertyChanged("ActivarSolCant");
            }
        }
        public bool ActivarUsoImg
        {
            get
            {
                return _ActivarUsoImg;
            }

            set
            {
                _ActivarUsoImg = value;
                OnPropertyChanged("ActivarUsoImg");
            }
        }

        public int AnchoImpresion
        {
            get
            {
                return _AnchoImpresion;
            }

            set
            {
                _AnchoImpresion = value;
                OnPropertyChanged("AnchoImpresion");
            }
        }

        public string NomImpresora
        {
            get
            {
                return _NomImpresora;
            }

            set
            {
                _NomImpresora = value;
                OnPropertyChanged("NomImpresora");
            }
        }

        public string ModelImpresora
        {
            get
            {
                return _ModelImpresora;
            }

            set
            {
                _ModelImpresora = value;
                OnPropertyChanged("ModelImpresora");
            }
        }
        public string TamFuenteImpresion
        {
            get
            {
                return _TamFuenteImpresion;
            }

            set
            {
                _TamFuenteImpresion = value;
                OnPropertyChanged("TamFuenteImpresion");
            }
        }

        public string TipFuenteImpresion
        {
            get
            {
                return _TipFuenteImpresion;
            }

            set
            {
                _TipFuenteImpresion = value;
                OnPropertyChanged("TipFuenteImpresion");
            }
        }

        public bool ActivarLocalizacion
        {
            get { return _ActivarLocalizacion; }
            set { _ActivarLocalizacion = value; OnPropertyChanged("ActivarLocalizacion"); }
        }

        public bool ActivarTotalGrande
        {
            get { return _ActivarTotalGrande; }
            set { _ActivarTotalGrande = value; OnPropertyChanged("ActivarTotalGrande"); }
        }
        public bool ActivarFVContingencia
        {
            get { return _ActivarFVContingencia; }
            set { _ActivarFVContingencia = value; OnPropertyChanged("ActivarFVContingencia"); }
        }
        public bool ActivarObservaciones
        {
            get { return _ActivarObservaciones; }
            set { _ActivarObservaciones = value; OnPropertyChanged("ActivarObservaciones"); }
        }
        public bool ActivarOriginalCliente
        {
            get { return _ActivarOriginalCliente; }
            set { _ActivarOriginalCliente = value; OnPropertyChanged("ActivarOriginalCliente"); }
        }

        /// <summary>
        /// Builds a new list from the collection on every read. It is used on save to turn the
        /// shown name back into a code.
        /// </summary>
        public List<CodNom> TiposOrdenBuscador => TipoOrdenBusc.Coleccion.ToList();
        string _OrdenBuscar;
        public string OrdenBuscador
        {
            get
            {
                return _OrdenBuscar;
            }

            set
            {
                _OrdenBuscar = value;
                OnPropertyChanged("OrdenBuscador");
            }
        }
        /// <summary>
        /// Picker sources, rebuilt on each read. The search order list offers names, while the
        /// printer model and font lists offer codes, the same forms Cargar puts into the bound
        /// properties.
        /// </summary>
        public List<string> OrdenResultadosBusquedaArticulosList => TipoOrdenBusc.Coleccion.Select(t => t.Nombre).ToList();
        public List<string> ModelosImpresoraList => TipoModeloImpresora.Coleccion.Select(t => t.Codigo).ToList();
        public List<string> TamanosFuenteImpresionList => TamanosFuenteImpresion.Coleccion.Select(t => t.Codigo).ToList();
        public List<string> TiposFuenteImpresionList => TiposFuenteImpresion.Coleccion.Select(t => t.Codigo).ToList();

        #endregion
    }
}
