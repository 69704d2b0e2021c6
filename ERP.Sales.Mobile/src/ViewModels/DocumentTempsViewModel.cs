/*
 * Lists the temporary documents stored in the sales settings and lets the user reopen or delete
 * one. Load deserializes each stored entry into a row showing its id, date, tipodoc code and
 * client name. SelectTemp stores the chosen id on the application and navigates to the sales page,
 * and RemoveTemp deletes the entry from storage and from the observable list.
 */
using Fennetix.Common.MVVM;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ERP.Sales.Mobile.ViewModels
{
    public class DocumentTempsViewModel : ViewModelBase<ApplicationPages>
    {
        SalesSettings settings;
        UnitOfWorkSL uow;

        public ObservableCollection<DocumentTempLineViewModel> DocumentsTemps { get; } = new ObservableCollection<DocumentTempLineViewModel>();

        public DocumentTempsViewModel(SalesSettings settings, UnitOfWorkSL uow)
        {
            this.settings = settings;
            this.uow = uow;
        }

        public void Load()
        {
            // Cleared first so that repeated loads do not duplicate rows.
            DocumentsTemps.Clear();

            foreach (var kvDocTemp in settings.TempDocuments)
            {
                var docTemp = DocumentBuilderSerialization.DeSerializeDocumentBuilder(kvDocTemp.Value);

                var docTempVM = new DocumentTempLineViewModel();

                // Reads DocumentTempID and DocumentTempDate through Value, so every stored entry
                // must carry both.
                docTempVM.DocumentTempID = docTemp.DocumentTempID.Value;
                docTempVM.Fecha = docTemp.DocumentTempDate.Value;
                // Uses a 12-hour clock without an AM/PM marker, so 14:05:09 shows as "02:05:09";
                // month names follow the current culture.
                docTempVM.FechaStr = docTempVM.Fecha.ToString("dd MMM yyyy, hh:mm:ss");
                docTempVM.TipoDoc = docTemp.Tipodoc.codigo;

                // An entry with no client is shown as "Sin cliente".
                if (docTemp.Cliente != null)
                    docTempVM.NomCliente = docTemp.Cliente.nombrecompleto;
                else
                    docTempVM.NomCliente = "Sin cliente";

                DocumentsTemps.Add(docTempVM);
            }
        }


        public void SelectTemp(DocumentTempLineViewModel d)
        {
            // The selected id is stored before navigating, so it is already set when the sales
            // page opens.
            SalesApplication.Current.SelectedDocumentTemp = d.DocumentTempID;

            Navigation.Navigate(ApplicationPages.Sales);
        }

        public void RemoveTemp(DocumentTempLineViewModel tempVM)
        {
            // Deletes from storage first and then from the list, which tells the view of the removal.
            SalesApplication.Current.DeleteDocumentTemp(tempVM.DocumentTempID);

            DocumentsTemps.Remove(tempVM);

            Messaging.ShowMsg("Documento temporal eliminado.");
        }
    }

    public class DocumentTempLineViewModel : ViewModelBase
    {
        public Guid DocumentTempID { get; set; }
        public string TipoDoc { get; set; }
        public string NomCliente { get; set; }
        public DateTime Fecha { get; set; }
        public string FechaStr { get; set; }

        public DocumentTempLineViewModel() { }
    }
}
