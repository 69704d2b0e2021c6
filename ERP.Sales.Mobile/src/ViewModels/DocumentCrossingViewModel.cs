/*
 * Lists a customer's credit notes that can be crossed against a selected receivable, and starts
 * the crossing screen. LoadCreditNotes pulls the open items for terceroID through the unit of work
 * and keeps those whose type contains DV. It then lowers each note's balance by what ItContabDVs
 * already applies to it, so ItContabDVs must be set first. LaunchCrossCreditNoteVM creates a
 * receipt crossing line from the application's receipt view model, passes SaldoActualFV to it and
 * navigates. Of the two constructors, one draws the unit of work, seller and current document from
 * a document builder, and the other takes a unit of work alone and leaves those unset.
 */
using Fennetix.Common.MVVM;
using Fennetix.Common.MVVM.Messaging;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ERP.Sales.Mobile.ViewModels
{
    public class DocumentCrossingViewModel : ViewModelBase<ApplicationPages>
    {
        #region FIELDS
        /// <summary>
        /// terceroID selects whose items are loaded; vendedorID is filled only by the builder
        /// constructor.
        /// </summary>
        private string terceroID, vendedorID;
        private SalesModel model;
        public UnitOfWorkSL UOW;
        private DocumentBuilderBase BuilderBase;        
        private readonly ObservableCollection<SaldosCXCPTer_Result> _saldocartera = new ObservableCollection<SaldosCXCPTer_Result>();
        private List<SaldosCXCPTer_Result> _CreditNoteSource = new List<SaldosCXCPTer_Result>();
        public string _carteraSeleccionadaVrTotalFormatted;
        private SaldosCXCPTer_Result _NotaCreditoSeleccionada;        
        #endregion FIELDS

        #region PROPERTIES
        public itcontab CarteraSeleccionada { get; set; }

        public string CarteraSeleccionadaTipoNumeroFormatted { get; set; }

        public string CarteraSeleccionadaVrTotalFormatted
        {
            get => _carteraSeleccionadaVrTotalFormatted;
            set
            {
                _carteraSeleccionadaVrTotalFormatted = value;
                OnPropertyChanged(nameof(CarteraSeleccionadaVrTotalFormatted));
                OnPropertyChanged(CarteraSeleccionadaVrTotalFormatted);
            }
        }
        public ObservableCollection<SaldosCXCPTer_Result> saldoscartera => _saldocartera;
        public List<ItcontabViewModel> ItContabDVs { get; set; }
        public decimal SaldoActualFV { get; set; }
        public SaldosCXCPTer_Result NotaCreditoSeleccionada
        {
            get
            {
                return _NotaCreditoSeleccionada;
            }
            set
            {
                _NotaCreditoSeleccionada = value;
            }
        }
        public List<SaldosCXCPTer_Result> CreditNoteSource
        {
            get
            {
                return _CreditNoteSource;
            }
            set
            {
                _CreditNoteSource = value;
                OnPropertyChanged(nameof(CreditNoteSource));
            }
        }
        #endregion PROPERTIES

        #region CONSTRUCTORS
        public DocumentCrossingViewModel(DocumentBuilderBase BuilderBase, SalesModel model, itcontab cartera, string TerID = null)
        {
            this.BuilderBase = BuilderBase;
            this.model = model;
            // Cast to UnitOfWorkSL, so a builder carrying another kind of unit of work makes the
            // constructor throw InvalidCastException.
            UOW = (UnitOfWorkSL)BuilderBase.UOW;
            
            terceroID = TerID;
            CarteraSeleccionada = cartera;
            vendedorID = ConfigX.PDA_VendedorID(UOW);
        }

        /// <summary>
        /// Leaves BuilderBase and vendedorID unset, so LoadCreditNotes queries without the current
        /// document's details.
        /// </summary>
        public DocumentCrossingViewModel(UnitOfWorkSL uow, SalesModel model, itcontab cartera, string TerID = null)
        {
            UOW = uow;
            this.model = model;

            terceroID = TerID;
            CarteraSeleccionada = cartera;
        }
        #endregion CONSTRUCTORS

        #region METHODS

        public void LoadCreditNotes()
        {
            try
            {
                string documentType = null;
                string documentNumber = null;
                var documentAuthID = 0;
                // Without a builder, the query runs with a null type and number and an area id of
                // 0.
                if (BuilderBase != null)
                {
                    documentType = BuilderBase.Documento.tipo;
                    documentNumber = BuilderBase.Documento.numero;
                    documentAuthID = BuilderBase.Documento.areadatosID;
                }
                List<SaldosCXCPTer_Result> _SldAuth = null;
                // Cleared before the query, so a failed load leaves the list empty instead of
                // holding the previous results.
                CreditNoteSource.Clear();
                IsLoading = true; Messaging.ShowLoading("Cargando Notas crédito...");
                _SldAuth = UOW.terceroRep.GetCarteraCliente(terceroID, documentType, documentNumber, documentAuthID, null).ToList();
                
                if (_SldAuth != null && _SldAuth.Any())
                {
                    // Case-insensitive substring match: any type containing dv in any case is
                    // kept. A null tipo throws, and the catch below reports it.
                    foreach (SaldosCXCPTer_Result item in _SldAuth.Where(c => c.tipo.ToUpper().Contains("DV")))
                    {
                        // ItContabDVs must be assigned before this runs. If it is null, Where
                        // throws and the whole load ends in the error message.
                        var creditNoteSettlements = ItContabDVs.Where(itc => itc.Item.docrelaID == item.docrelaID);
                        if (creditNoteSettlements != null && creditNoteSettlements.Any())
                        {
                            // Total already applied to this note. For example, lines of 20 and 10
                            // turn a balance of -100 into -70.
                            var reduction = creditNoteSettlements.Sum(itc => itc.Valor);
                            var remainingCreditNoteBalance = Math.Max(Math.Abs(item.saldo) - reduction, 0);
                            // The result is forced negative, and over-applying leaves a zero
                            // balance, e.g. -100 with 130 applied gives 0.
                            item.saldo = -Math.Abs(remainingCreditNoteBalance);
                        }
                        CreditNoteSource.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowMsgException(ex, "Error obteniendo Notas crédito");
            }
            finally 
            {
                // Runs after success and failure alike, so the loading flag is reset and the
                // overlay is hidden on both paths.
                IsLoading = false; Messaging.HideLoading();
            }        
        }

        public void LaunchCrossCreditNoteVM()
        {
            try
            {
                ReceiptDocumentCrossingLineViewModel _ItRcbVM = SalesApplication.Current.DocAsReciptVM.CreateNewReceiptDocumentCrossingLineVM();
                // The balance is handed over before Initialize is called on the new line.
                _ItRcbVM.SaldoActualFV = this.SaldoActualFV;
                _ItRcbVM.Initialize();
                // Reached only if creation and Initialize both succeed. A ValidationException
                // shows its message under the title Cruzar pago; any other exception goes to the
                // generic exception display.
                Navigation.Navigate(ApplicationPages.CrossCreditNote);
            }
            catch (ValidationException ex)
            {
                Messaging.ShowMsgBox(ex.Message, "Cruzar pago");
            }         
            catch (Exception ex)
            {
                Messaging.ShowMsgException(ex);
            }
        }        
        #endregion METHODS
    }
}
