/*
 * Defines the containers view's filter. The list of filterable fields and the advanced filter
 * control are both created on first read and cached. Text fields test the shared
 * MixedFilterString. The boolean fields come in pairs that share a group name, "IsClosed" or
 * "IsEmpty", with one entry for each value.
 */
using ERP.Core.UserControls.ContainersView;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.ContainersView
{
    /// <summary>
    /// The containers list's filter: serial number, seals and supplier match on substring; open or
    /// closed and empty or full containers are options of one group each.
    /// </summary>
    public class ContainersViewFilterViewModel : BaseViewFilterViewModel<ContainerItem>
    {
        private List<FilterableViewField<ContainerItem>> _filterableFields;
        public override List<FilterableViewField<ContainerItem>> FilterableFields
        {
            get
            {
                if (_filterableFields is null)
                {
                    // The predicates read MixedFilterString when they are evaluated, so the cached
                    // list follows changes to the text; the labels, though, are looked up only on
                    // this first read.
                    _filterableFields = new List<FilterableViewField<ContainerItem>>()
                    {
                        new FilterableViewField<ContainerItem>(container => container.SerialNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Container.Properties.SerialNumber.Label")),
                        new FilterableViewField<ContainerItem>(container => container.InboundSealIdentifier.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Container.Properties.InboundSealIdentifier.Label")),
                        new FilterableViewField<ContainerItem>(container => container.OutboundSealIdentifier.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Container.Properties.OutboundSealIdentifier.Label")),
                        new FilterableViewField<ContainerItem>(container => container.SupplierName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label")),
                        new FilterableViewField<ContainerItem>(container => container.IsClosed, App.Resources.GetByKey("Entities.Container.Properties.ShowClosed.Label"), group: "IsClosed"),
                        new FilterableViewField<ContainerItem>(container => !container.IsClosed, App.Resources.GetByKey("Entities.Container.Properties.ShowOpen.Label"), group: "IsClosed"),
                        new FilterableViewField<ContainerItem>(container => container.IsEmpty, App.Resources.GetByKey("Entities.Container.Properties.ShowEmpty.Label"), group: "IsEmpty"),
                        new FilterableViewField<ContainerItem>(container => !container.IsEmpty, App.Resources.GetByKey("Entities.Container.Properties.ShowNotEmpty.Label"), group: "IsEmpty"),
                    };
                }
                return _filterableFields;
            }
        }

        private UserControl _advancedFilter;
        /// <summary>
        /// Passes this view model to the control's constructor and keeps the instance, so every
        /// read returns the same control.
        /// </summary>
        public override UserControl AdvancedFilter => _advancedFilter ??= new ContainersViewAdvancedFilter(this);

        /// <summary>
        /// filter is the async callback handed to the base class to run the filtering.
        /// </summary>
        public ContainersViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// Nothing to prepare here: the fields and the advanced filter are built by their getters.
        /// </summary>
        public override void InitializeViewModel()
        {
        }
    }
}
