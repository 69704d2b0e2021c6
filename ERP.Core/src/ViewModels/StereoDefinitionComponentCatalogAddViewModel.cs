/*
 * Adds a component row to a stereo definition catalog's child collection held by a parent inner
 * list, without writing to the database. SaveAsync appends the entity to the parent's
 * FatherCollection unless it is already there, then raises "ModelsList" so the parent re-checks
 * its rows. The component type choices are loaded on first read from combo box items of the
 * "StereoDefinitionComponentTypes" combo that are not deleted. Each choice is keyed by item Id and
 * shows the localized text of its NameResourceKey.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;
using System.Linq;
using System;
using System.Windows.Threading;
using System.Globalization;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionComponentCatalogAddViewModel : BaseAddViewModel<StereoDefinitionComponentCatalogModel, StereoDefinitionComponentCatalog>
    {
        #region Properties

        // Private backing members.
        private Dictionary<int, string> _stereoDefinitionComponentTypeItems;

        // Load combo items while accessing the property.
        public Dictionary<int, string> StereoDefinitionComponentTypeItems
        {
            get
            {
                // Loaded once per view model; combo items changed afterwards are not seen by this
                // instance.
                if (_stereoDefinitionComponentTypeItems == null)
                {
                    // Get component types list.
                    using (ComboBoxItemModel _comboBoxItemModel = new())
                    {
                        // ToDictionary runs the query before the using block disposes the model.
                        // An item with Id 5 whose resource key resolves to some text becomes the
                        // entry 5 mapped to that text.
                        _stereoDefinitionComponentTypeItems = _comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "StereoDefinitionComponentTypes")
                                                              .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, (string)null, (CultureInfo)null) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _stereoDefinitionComponentTypeItems;
            }
        }

        #endregion

        #region Constructors

        public StereoDefinitionComponentCatalogAddViewModel(IEditableListViewModel<StereoDefinitionComponentCatalogModel, StereoDefinitionComponentCatalog> editableListViewModel,
                                        StereoDefinitionComponentCatalogModel entityModel)
            : base(editableListViewModel, entityModel)
        {

        }

        /// <summary>
        /// Used when the row is added from a parent inner list; SaveAsync reaches that parent
        /// through SourceInnerEditableListViewModel.
        /// </summary>
        public StereoDefinitionComponentCatalogAddViewModel(BaseInnerEditableListViewModel<StereoDefinitionComponentCatalogModel, StereoDefinitionComponentCatalog> innerEditableListViewModel,
                                        StereoDefinitionComponentCatalogModel entityModel)
                            : base(innerEditableListViewModel, entityModel)
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Cancel takes no action here, and the base cancel logic is not called.
        /// </summary>
        public async override Task CancelAsync()
        {
        }


        public async override Task<bool> SaveAsync()
        {
        
                // The Contains check keeps the entity from being added twice when save runs more
                // than once on the same row.
                if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                {
                    // Add entity to collection.
                    SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

                }

                // Notify model changes to perform necessary validations.
                SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
                // Always true, because nothing here can fail before the database save.
                return true;

         
        }
        #endregion
        #region  Dispose

        // To detect redundant calls
        private bool disposedValue;

        /// <summary>
        /// There are no resources of its own to release; the dictionary is left to the garbage
        /// collector.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            /// <summary>
            /// Dispose parent.
            /// </summary>
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion
    }

}
