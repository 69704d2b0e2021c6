/*
 * Wraps one document info row for a document list, adding selection, sending and error state. Most
 * properties read and write straight through DocInfo_Result, so it must be set before any of them
 * is read. Changing the local state also refreshes its displayed name. SePuedeEnviar decides from
 * the document class, an approval flag and the local state whether the row may be sent.
 */
using Fennetix.Common.MVVM;
using ERP.Constants;
using ERP.Entities.Mobile;
using System;

namespace ERP.Sales.Mobile.ViewModels
{
    public class DocumentExplorerInfodocViewModel : ViewModelBase
    {
        #region Fields
        private DocumentoInfo_Result _DocumentoInfo_Result;
        private bool _marcado;
        private bool _Enviando;
        private Exception _errorinfo;
        private string _errorinfotext;
        #endregion
        #region Properties
        public DocumentoInfo_Result DocInfo_Result
        {
            get { return _DocumentoInfo_Result; }
            set { _DocumentoInfo_Result = value; OnPropertyChanged(nameof(DocInfo_Result)); }
        }
        public int DocumentoID => DocInfo_Result.documentoID;
        public string clasedoc => DocInfo_Result.clasedoc;
        public string estadolocal
        {
            get { return DocInfo_Result.estadolocal; }
            // Writes into the wrapped row and also notifies nomestadolocal, whose text depends on
            // this state.
            set { DocInfo_Result.estadolocal = value; OnPropertyChanged(nameof(estadolocal)); OnPropertyChanged(nameof(nomestadolocal)); }
        }
        public string nomestadolocal
        {
            get
            {
                // A non-empty StatusMessage takes precedence over the state's name from
                // EstadosDocLocales.
                if (string.IsNullOrEmpty(StatusMessage))
                    return EstadosDocLocales.Coleccion[DocInfo_Result.estadolocal].Nombre;
                else
                    return StatusMessage;
            }
        }
        public bool marcado
        {
            get { return _marcado; }
            set
            {
                // Notifies only on a real change, unlike the error properties below, which notify
                // on every set.
                if (_marcado != value)
                {
                    _marcado = value;
                    OnPropertyChanged(nameof(marcado));
                }
            }
        }
        public bool Enviando
        {
            get { return _Enviando; }
            set
            {
                if (_Enviando != value)
                {
                    _Enviando = value;
                    OnPropertyChanged(nameof(Enviando));
                }
            }
        }
        public Exception errorinfo
        {
            get { return _errorinfo; }
            set
            {
                _errorinfo = value;
                OnPropertyChanged(nameof(errorinfo));
            }
        }
        public string ErrorInfoText
        {
            get { return _errorinfotext; }
            set
            {
                _errorinfotext = value;
                OnPropertyChanged(nameof(ErrorInfoText));
            }
        }
        /// <summary>
        /// Plain flag with no change notification. It must be set before SePuedeEnviar is read for
        /// documents that need approval.
        /// </summary>
        public bool EnvioAprobado { get; set; }
        public bool DebeAprobarEnvio => DocInfo_Result.clasedoc == ClasesComprobante.TrasladoEntreBodegas.Codigo;
        public bool SePuedeEnviar
        {
            get
            {
                // A document whose class is TrasladoEntreBodegas and is not yet approved is
                // blocked. Otherwise, sending is allowed only in the NoEnviado, NoReenviado and
                // ErrorDeComunicacion states.
                if (DebeAprobarEnvio & !EnvioAprobado) return false;
                return DocInfo_Result.estadolocal == EstadosDocLocales.NoEnviado.Codigo
                    | DocInfo_Result.estadolocal == EstadosDocLocales.NoReenviado.Codigo
                    | DocInfo_Result.estadolocal == EstadosDocLocales.ErrorDeComunicacion.Codigo;
            }
        }
        public bool IsCediProblems
        {
            get
            {
                return DocInfo_Result.iscediproblems;
            }

            set 
            {
                // Writes through to the wrapped row, so the flag is kept on DocInfo_Result itself.
                DocInfo_Result.iscediproblems = value;
                OnPropertyChanged("IsCediProblems");
            }
        }
        #endregion
    }
}
