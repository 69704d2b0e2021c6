/*
 * Presents one receipt document for editing and keeps a list of line view models in step with the
 * document's itcontab lines. Lines are wrapped once in the constructor, then added or removed
 * through the document's DetailChanged events. Concept, payment and crossing lines are each built
 * as their own view model, opened on their page, and added to the document when confirmed. After
 * each change the formatted total is announced again. The client list is read from the repository
 * on first use and kept for the life of the view model.
 */
using Fennetix.Common.MVVM;
using Fennetix.Common.MVVM.Messaging;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.LogDatabase;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.DTO;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;


namespace ERP.Sales.Mobile.ViewModels
{
  public class ReceiptViewModel : DocumentViewModelBase
  {
    public bool _isDVAdded = false;
    List<ERP.Entities.Mobile.tercero> _terces;
    List<terceroDTO> _ClientList;
    decimal _vrtotalbruto;
    private string _TituloDoc = "recibo";   

    /// <summary>
    /// Lines already on a saved document are wrapped here, because no Added events are raised for
    /// them. The DetailChanged handler covers every line that changes after this point. The title
    /// set here replaces the field's initial value.
    /// </summary>
    public ReceiptViewModel(ReceiptDocument cashReceiptDoc, SalesModel service, SalesSettings settings, LogRepository logRepo, SynchronizationContext syncContext)
      : base(cashReceiptDoc, service, settings, logRepo)
    {
      if (!cashReceiptDoc.IsNewDocument)
        foreach (var itc in this.DocBuilderBase.Itcontabs)
          ItContabsViewModel.Add(new ItcontabViewModel(ReceiptDoc, itc));

      ReceiptDoc.DetailChanged += CashReceiptDocument_DetailChanged;
      this.ReceiptDoc.PropertyChanged += ReceiptDoc_PropertyChanged;

      this.TituloDoc = "Recibo de caja";
    }

    public ReceiptDocument ReceiptDoc
    {
      get { return (ReceiptDocument)this.DocBuilderBase; }
    }
  
    private void CashReceiptDocument_DetailChanged(object sender, DetailChangedEventArgs e)
    {
      // Only the simple type name is compared, so any entity type named itcontab matches whatever
      // its namespace.
      if (e.EntityType.Name == typeof(itcontab).Name)
      {
        if (e.ChangeType == DetailChangeType.Added)
        {
          itcontab itc = (itcontab)e.Entity;

          // This check stops a second view model being added when a caller such as
          // AdicionarItcontab has already put one in the list before the document raised the
          // event.
          if (this.ObtenerItcontabVM(itc) == null)
            this.ItContabsViewModel.Add(new ItcontabViewModel(this.ReceiptDoc, itc));
        }

        if (e.ChangeType == DetailChangeType.Removed)
        {
          itcontab itc = (itcontab)e.Entity;
          ItcontabViewModel icvm = this.ObtenerItcontabVM(itc);

          if (icvm != null)
            this.ItContabsViewModel.Remove(icvm);
        }
      }
    }

    private void ReceiptDoc_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      
    }

    public string TituloDoc
    {
      get { return this._TituloDoc; }
      set {

        this._TituloDoc = value;
        this.OnPropertyChanged(nameof(TituloDoc));
      }
    }

    public ERP.Entities.Mobile.tercero Cliente
    {
        get { return ReceiptDoc.Cliente; }
        set {
            ReceiptDoc.Cliente = value;
            OnPropertyChanged(nameof(Cliente));
        }
    }

    public DateTime FechaRealPago
    {
      // Reading .Value throws InvalidOperationException while fecha1 is null, so a date must be
      // set before this is bound.
      get { return this.Documento.fecha1.Value; }
      set
      {
        this.Documento.fecha1 = value;
        // The formatted text is derived from this value, so it is announced as well to refresh any
        // display bound to it.
        this.OnPropertyChanged(nameof(FechaRealPago));
        this.OnPropertyChanged(nameof(FechaRealPagoFormatted));
      }
    }

    public string FechaRealPagoFormatted
    {
      // The month abbreviation follows the current culture.
      get { return FechaRealPago.ToString("dd MMM yyyy"); }
    }

    public List<ERP.Entities.Mobile.tercero> Terces
    {
      // Loaded on first read and cached, with only terceros whose escliente is true. Clients added
      // later are not seen by this instance.
      get { if (_terces == null) _terces = UOW.GetRepository<ERP.Entities.Mobile.tercero>().GetQuery(t => t.escliente).ToList(); return _terces; }
    }

    public List<ERP.Entities.Mobile.DTO.terceroDTO> ClientsList
    {
        get {

            // Built from Terces once and cached. Only the five fields the client picker uses are
            // copied into each DTO.
            if (_ClientList == null) _ClientList =
                (
                    from t in Terces
                    select new terceroDTO
                    { id = t.id,
                        codigo = t.codigo,
                        nombrecompleto = t.nombrecompleto,
                        nombrec = t.nombrec,
                        direccion = t.direccion }
                    ).ToList();
            return _ClientList;

        }
    }

    public void NewPortfolio()
    {
      SalesApplication.Current.CreateCurrentPortfolioViewModel(this.Documento.terceroID1);
      base.Navigation.Navigate(ApplicationPages.Portfolio);
    }

    public void NewDocumentCrossing(itcontab cartera)
    {
      SalesApplication.Current.CreateCurrentDocumentCrossingViewModel(cartera, this.Documento.terceroID1);
      base.Navigation.Navigate(ApplicationPages.DocumentCrossing);
    }

    public ReceiptConceptLineViewModel CurrentReceiptConceptLine { get; set; }

    public void NewConceptLine()
    {
      ReceiptConceptLineViewModel reglvm = this.CreateNewConceptLineViewModel();
      this.EditReceiptConceptLine(reglvm);
    }

    public ReceiptConceptLineViewModel CreateNewConceptLineViewModel()
    {
      return new ReceiptConceptLineViewModel(this);
    }

    public void EditReceiptConceptLine(ReceiptConceptLineViewModel conceptLineVM)
    {
      this.CurrentReceiptConceptLine = conceptLineVM;
      base.Navigation.Navigate(ApplicationPages.ReceiptConceptLine);
    }

    public bool AddReceiptConceptLineViewModel(ReceiptConceptLineViewModel conceptLineVM)
    {
      // The view model for the new line is expected from the document's Added event rather than
      // being added here.
      this.ReceiptDoc.AddItcontab(conceptLineVM.ItcontabConcepto, true);

      this.OnPropertyChanged(nameof(this.VrTotalFormatted));

      return true;
    }

    public ReceiptPaymentLineViewModel CurrentReceiptPagoVM { get; set; }

    public ReceiptPaymentLineViewModel CreateNewReceiptPaymentLineVM(SaldosCXCPTer_Result saldcartera = null)
    {
      // With no balance passed, the balance selected on the current portfolio view model is used.
      if (saldcartera == null)
        saldcartera = SalesApplication.Current.CurrentPortfolioVM.SaldoCarteraSeleccionada;

      this.CurrentReceiptPagoVM = new ReceiptPaymentLineViewModel(this.DocBuilderBase, saldcartera);
      return this.CurrentReceiptPagoVM;
    }      

    public ReceiptDocumentCrossingLineViewModel CurrentReceiptDocumentCrossingVM { get; set; }

    public ReceiptDocumentCrossingLineViewModel CreateNewReceiptDocumentCrossingLineVM(itcontab carteraSeleccionada = null, SaldosCXCPTer_Result selectedCreditNote = null)
    {
      // The fallback applies only when both arguments are null. If only one is passed, the other
      // stays null.
      if (carteraSeleccionada == null && selectedCreditNote == null)
      {
        carteraSeleccionada = SalesApplication.Current.CurrentDocumentCrossingVM.CarteraSeleccionada;
        selectedCreditNote = SalesApplication.Current.CurrentDocumentCrossingVM.NotaCreditoSeleccionada;
      }

      this.CurrentReceiptDocumentCrossingVM = new ReceiptDocumentCrossingLineViewModel(this.DocBuilderBase, carteraSeleccionada, selectedCreditNote);
      return this.CurrentReceiptDocumentCrossingVM;
    }
    
    public void AdicionarItcontab(ItcontabViewModel itcvm)
    {
      if (!ReceiptDoc.Itcontabs.Contains(itcvm.Item))
      {
        this.ItContabsViewModel.Add(itcvm);
        this.ReceiptDoc.AddItcontab(itcvm.Item);
      }
    }

    public void QuitarItcontab(ItcontabViewModel itcVM)
    {
      // Only the document is changed here. The matching view model leaves ItContabsViewModel when
      // the document raises a Removed change.
      this.ReceiptDoc.RemoveItcontab(itcVM.Item);

      this.OnPropertyChanged(nameof(this.VrTotalFormatted));


    }

    public bool YaExisteItcontab(ItcontabViewModel itcVM)
    {
      return this.ReceiptDoc.Itcontabs.Contains(itcVM.Item);
    }

    public bool DocumentAlreadyExistPayment(string tipo, string numero)
    {      
      // The check runs over the view-model list, not the document, and compares tdr and numdocr
      // joined as one string against tipo and numero joined.
      var result = ItContabsViewModel.Where(ivm => ivm.Item.tdr + ivm.Item.numdocr == tipo + numero).Any();
      return result;

    }

    public ItcontabViewModel ObtenerItcontabVM(itcontab itc)
    {
      
      return this.ItContabsViewModel.Where(ivm => ivm.Item == itc).FirstOrDefault();
    }

    public bool ExistePago(string tdr, string numdocr, int? docrelaID, string cuota)
    {
      bool exisdocr = false;
      try
      {
        // When docrelaID has a value, lines match on docrelaID alone; otherwise they match on tdr
        // and numdocr. Either way cuotadocr must equal cuota. For example, docrelaID 7 with cuota
        // "1" matches a line with docrelaID 7 and cuotadocr "1" whatever its tdr.
        exisdocr = ItContabsViewModel.Any(itcVM => (docrelaID.HasValue && itcVM.Item.docrelaID == docrelaID || !docrelaID.HasValue && itcVM.Item.tdr == tdr && itcVM.Item.numdocr == numdocr) && itcVM.Item.cuotadocr == cuota);
      }
      catch (Exception ex)
      {
        throw ex;
      }

      return exisdocr;
    }

    public void ConfirmarPagoVM(ReceiptPaymentLineViewModel pagoViewModel)
    {
      try
      {
        SaldosCXCPTer_Result pago = pagoViewModel.saldodoc;

        // A payment already on the receipt for the same document and installment is skipped
        // silently, with no message and no total refresh.
        if (!this.ExistePago(pago.tipo, pago.numero, pago.docrelaID, pago.cuota))
        {
          // Validar runs before anything is added, so if it throws, the document is left
          // unchanged.
          pagoViewModel.Validar();
          this.ReceiptDoc.AddItcontab(pagoViewModel.ItcontabPago);
          // ItcontabsRetesDtos is read only after ContabilizarRetesDtos has run, and after the
          // payment line itself has been added.
          pagoViewModel.ContabilizarRetesDtos();

          foreach (itcontab it in pagoViewModel.ItcontabsRetesDtos)
            this.ReceiptDoc.AddItcontab(it);

          this.OnPropertyChanged(nameof(this.VrTotalFormatted));
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    public void ConfirmarCruceVM(ReceiptDocumentCrossingLineViewModel docCrossViewModel)
    {
      try
      {
        this.ReceiptDoc.AddItcontab(docCrossViewModel.ItcontabCruce);

        this.OnPropertyChanged(nameof(this.VrTotalFormatted));
      }
      catch( Exception ex)
      {
        throw ex;
      }
    }

    public string VrTotalFormatted
    {
      // The format groups thousands and keeps up to two decimals. For example, 1234567.5 shows as
      // 1,234,567.5, with separators taken from the current culture.
      get { return this.ReceiptDoc.Documento.vrtotal.ToString("#,0.##"); }
      // Convert.ToDecimal parses with the current culture and throws FormatException on text that
      // is not a number.
      set { this.ReceiptDoc.Documento.vrtotal= Convert.ToDecimal(value); this.OnPropertyChanged(nameof(this.VrTotalFormatted)); }
    }

    public decimal vrtotalbruto
    {
      // Held only in this view model; nothing shown here ties it to the document's totals.
      get { return _vrtotalbruto; }
      set { _vrtotalbruto = value; OnPropertyChanged(nameof(vrtotalbruto)); }
    }
  }
}
