/*
 * Lists machine readings in pages. Every reading is queried and shown newest first by default.
 * Each entity is wrapped in a MachineReadingModel for display.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class MachineReadingsViewListViewModel : BaseViewListViewModel<MachineReadingModel, MachineReading>
	{
		public MachineReadingsViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
		{
			// The query has no base filter, so every machine reading in the context is a
			// candidate.
			QueryBuilder<MachineReading> mainQuery = new(DbContext.MachineReadings);

			List<SortableField<MachineReading>> defaultOrder = new()
			{
				new(entity => entity.Date.ToString(), (int)SortDirection.DESC, 0)
			};

			Sorter<MachineReading> fieldsSorter = new(defaultOrder);

			Paginator = new Paginator<MachineReading>(mainQuery, 15, 7, fieldsSorter);
		}


		public override MachineReadingModel ModelBuilder(MachineReading entity)
		{
			// Wraps the entity so the list binds to the model, not to the raw entity.
			return new(entity);
		}

        public override void Filter()
        {
		}

		public override void ChangePage(Page page)
		{
		}

		public override void Sort(SortableField<MachineReading> sortableField)
		{
		}
	}
}
