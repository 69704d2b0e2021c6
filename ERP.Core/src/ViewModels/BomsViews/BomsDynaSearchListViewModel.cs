using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.BomsViews
{
    // S'hereta de la llista plana
    public class BomsDynaSearchListViewModel : BaseDynaSearchListViewModel<BomDynaSearchItem>
    {

        // Es retorna una nova instància de BomsDynaSearchFilterViewModel
        private BomsDynaSearchFilterViewModel _filterViewModel;
        /// <summary>
        /// Created lazily with BuildList as its filter action, so changing a filter rebuilds this
        /// list.
        /// </summary>
        public override BaseDynaSearchFilterViewModel<BomDynaSearchItem> FilterViewModel 
        { 
            get
            {
                if (_filterViewModel == null)
                {
                    _filterViewModel = new BomsDynaSearchFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }

        // Pels mètodes Edit, View, Add, etc. Busca els menús i troba la primera llista en aquest menú per al que fer la crida.
        // En aquest cas retorna la llista dels BOMs
        public override List<string> MenuItems => new List<string>() { "ERP.Core.UserControls.Boms.BomsViewList" };

        #region Constructors 

        public BomsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, autoLoad: true) { }

        public BomsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, autoLoad: true) { }

        #endregion

        #region FuncionalitatsComunesLlista 
        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(
                new BomsDynaSearchList() 
                { 
                    DataContext = this 
                }
            );
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = false)
        {
            base.InitializeViewModel(shouldLoadAdvancedFilters);
        }

        public override void Edit(BomDynaSearchItem searchItem)
        {
            // Obre la finestra de editar el bom escollit.
            BomsViewListViewModel.OpenEditWindow(
                bomId: searchItem.Id,
                bomTypeId: searchItem.Type
            );
        }
        public override void View(BomDynaSearchItem searchItem)
        {
            // Obre la finestra de veure el bom escollit.
            BomsViewListViewModel.OpenViewWindow(
                bomId: searchItem.Id,
                bomType: searchItem.Type
            );
        }

        /// <summary>
        /// Optional hook run on the new, unsaved model before the add window is built, for example
        /// to prefill fields.
        /// </summary>
        public Action<BomModel> BeforeAdd { get; set; }
        /// <summary>
        /// Optional hook that receives the new model together with the database context of the add
        /// window's view model.
        /// </summary>
        public Action<BomModel, ErpDatabaseContainer> OnAddDbContextGet { get; set; }

        // No obre la llista perquè afegim el Bom sobrescrivint el mètode.
        public override void Add(object param)
        {
            // Fem servir el using perquè el model es Disposable.
            using (BomModel bomModel = new BomModel(new Bom()))
            {
                if (BeforeAdd != null)
                {
                    BeforeAdd(bomModel);
                }

                // Prepara la finestra d'afegir Bom.
                DynaWindow window = BomsViewListViewModel.GetAddWindow(null, bomModel);

                // El contexte utilitzat és el del ViewModel de la finestra acabada de crear
                if (OnAddDbContextGet != null)
                {
                    // This assumes the window's DataContext is a BaseViewModel; if it is not, the
                    // `as` cast gives null and reading DbContext throws.
                    OnAddDbContextGet(bomModel, (((FrameworkElement)window).DataContext as ERP.Core.ViewModels.Base.BaseViewModel).DbContext);
                }

                // Finalment, s'obre la finestra del BomAdd
                UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(window, "Boms.BomAdd.Title.Label", new Action(() =>
                {
                    // After the window closes, AfterAdd receives the new Id and the added record
                    // is then selected in this list.
                    if (AfterAdd != null)
                    {
                        AfterAdd((bomModel.Entity as Bom).Id);
                    }

                    // Sel·leccionem l'element afegit
                    SetSelectedModel(bomModel.Entity.Id);
                }));
            }
        }
        #endregion

    }
}
