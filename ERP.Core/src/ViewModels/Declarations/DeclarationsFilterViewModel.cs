/*
 * Supplies the declaration list's text filters: InitializeViewModel defines two fields, one
 * matching declarations whose Code contains MixedFilterString and one whose Description does, each
 * labelled with its localized property name.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.Declarations
{
    public class DeclarationsFilterViewModel : BaseFilterViewModel<Models.DeclarationModel, Database.Declaration>
    {
        /// <summary>
        /// The action passed in is handed to the base filter view model unchanged.
        /// </summary>
        public DeclarationsFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterableFields = new List<FilterableField<Database.Declaration>>
                {
                   new FilterableField<Database.Declaration>(x => x.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                   new FilterableField<Database.Declaration>(x => x.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
                };
        }
    }
}
