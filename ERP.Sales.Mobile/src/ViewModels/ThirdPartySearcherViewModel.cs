/*
 * Searches third parties through the tercero repository and opens the chosen one. Search fills
 * Results while a loading indicator shows, and SelectTercero navigates to the ThirdParty page with
 * the id passed as a parameter.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile.DTO;
using ERP.Sales.Mobile.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile.ViewModels
{
    public class ThirdPartySearcherViewModel : Fennetix.Common.MVVM.ViewModelBase<ApplicationPages>
    {
        //Data
        UnitOfWorkSL uow;
        TerceroRepositorySL terRepo;
        /// <summary>
        /// Guard flag that keeps two searches from running at once.
        /// </summary>
        bool isSerching;

        //Ctor
        public ThirdPartySearcherViewModel(UnitOfWorkSL uow)
        {
            this.uow = uow;
            terRepo = uow.GetRepositoryAs<Entities.Mobile.tercero, TerceroRepositorySL>();
        }

        //Props
        public List<terceroDTO> Results { get; set; } = new List<terceroDTO>();

   
        private string _SearchText;
        public string SearchText
        {
            get => _SearchText;
            set { _SearchText = value; OnPropertyChanged(nameof(SearchText)); }
        }




        //Methods
        public async Task Search(string searchText)
        {
            // Calls made during a running search are dropped. The flag is reset in finally, so a
            // failed search does not block later ones.
            if (isSerching) { return; }
            
            isSerching = true;
            try
            {
                Messaging.ShowLoading(null);
                // Replaces the whole list without raising a change notification. On an exception
                // the previous list is kept and the error is shown.
                Results = await terRepo.SimpleSearchAsync(searchText);
            }
            catch (System.Exception ex)
            {
                Messaging.ShowMsgException(ex, "Problema buscando terceros");
            }
            finally
            {
                isSerching = false;
                Messaging.HideLoading();
            }
        }

        public void SelectTercero(terceroDTO ter)
        {
            // A null selection is ignored and does not navigate.
            if (ter == null) { return; }

            Navigation.Navigate(ApplicationPages.ThirdParty, $"terceroid={ter.id}");
        }
    }



}
