/*
 * Shows the approval log of one document. The constructor looks the document up through the
 * document repository and turns its AlertResponse JSON into entries of LogItems for binding. A
 * missing document or a null AlertResponse leaves the list empty.
 */
using Fennetix.Common.MVVM;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.LogDatabase.DTO;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ERP.Sales.Mobile.ViewModels
{
    public class ApproveProblemsDetailsViewModel : ViewModelBase<ApplicationPages>
    {
        DAL.Mobile.Repositories.UnitOfWorkSL uowGen;
        DAL.Mobile.Repositories.IDocumentoRepository documentoRep;

        public ApproveProblemsDetailsViewModel(DAL.Mobile.Repositories.UnitOfWorkSL uowGen, int documentID)
        {
            this.uowGen = uowGen;
            // The generic repository is cast to IDocumentoRepository; the cast throws if the unit
            // of work returns another type.
            documentoRep = (DAL.Mobile.Repositories.IDocumentoRepository)uowGen.GetRepository<documento>();

            Load(documentID);

        }

        ObservableCollection<logapprovaldocDTO> _LogItems;
        /// <summary>
        /// Created on first read and never replaced, so bindings keep the same collection.
        /// </summary>
        public ObservableCollection<logapprovaldocDTO> LogItems
        {
            get
            {
                if(_LogItems == null) _LogItems = new ObservableCollection<logapprovaldocDTO>();
                return _LogItems;
            }
        }

        /// <summary>
        /// Entries are appended without clearing LogItems, so each call adds after whatever is
        /// already there.
        /// </summary>
        public void Load(int documentID)
        {
            var doc = documentoRep.GetById(documentID);

            if (doc!= null && doc.AlertResponse != null)
            {
                // A JSON "null" or an empty string deserializes to null and is treated as an empty list.
                foreach (var logItem in JsonConvert.DeserializeObject<List<logapprovaldocDTO>>(doc.AlertResponse) ?? new List<logapprovaldocDTO>())
                {
                    LogItems.Add(logItem);
                }
            }
            
        }
    }
}
