/*
 * Edits the arrivals of one purchase order row inline, in memory. The constructor loads them with
 * their delivery mode and builds the list at once. Add appends a new arrival with a sequence, date
 * and delivery mode already filled in. Delete removes a row from the loaded list only.
 * ScheduledShippingQuantityWarning compares the total shipping quantity in the list with the row's
 * main quantity for display.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ERP.Core.ViewModels
{
    public class ArrivalsInlineEditableListViewModel : BaseInlineEditableListViewModel<ArrivalModel, Arrival>
    {
        /// <summary>
        /// This must be set whenever ModelsList is non-null, because the warning property reads its
        /// entity's main quantity without a null check.
        /// </summary>
        public PurchaseOrderRowModel PurchaseOrderRowModel { get; set; }

        /// <summary>
        /// Returns a dictionary with the keys "Quantity" and "Foreground". Over the main quantity
        /// gives one fixed colour, under gives another, and equal gives the theme's primary brush.
        /// For example, arrivals of 40 and 50 against a main quantity of 100 sum to 90, which picks
        /// the "under" colour. With no list, Quantity is the string "0" rather than a decimal.
        /// </summary>
        public Dictionary<string, object> ScheduledShippingQuantityWarning 
        {
            get 
            {
                Dictionary<string, object> result = new Dictionary<string, object>();
                // TryFindResource returns null when the key is missing, so this brush, and the
                // equal-case foreground, can be null.
                Brush PrimaryHueMidBrush = Application.Current.TryFindResource("PrimaryHueMidBrush") as Brush;

                Brush Foreground = Brushes.Transparent;
                BrushConverter converter = new BrushConverter();

                if(ModelsList is not null)
                {
                    decimal ModelsListSum = ModelsList.Sum(x => x.Entity.ShippingQuantity);

                    if(ModelsListSum > PurchaseOrderRowModel.Entity.MainQuantity)
                    {
                        Foreground = (Brush)converter.ConvertFromString("#FFC4413A");
                    }
                    else if(ModelsListSum < PurchaseOrderRowModel.Entity.MainQuantity)
                    {
                        Foreground = (Brush)converter.ConvertFromString("#FFF0C400");
                    }
                    else
                    {
                        Foreground = PrimaryHueMidBrush;
                    }

                    result.Add("Quantity", ModelsListSum);
                    result.Add("Foreground", Foreground);
                }
                else
                {
                    result.Add("Quantity", "0");
                    result.Add("Foreground", PrimaryHueMidBrush);
                }

                return result;
            } 
        }


        public ArrivalsInlineEditableListViewModel(PurchaseOrderRowModel purchaseOrderRowModel, bool shouldPaginate = true) : base(shouldPaginate)
        {
            PurchaseOrderRowModel = purchaseOrderRowModel;

            List<string> includedProperties = new List<string> { "DeliveryMode" };

            // DeliveryMode is included so each loaded arrival carries its delivery mode, which the
            // second sortable field reads.
            Paginator = new Paginator<Arrival>(new QueryBuilder<Arrival>(DbContext.Arrivals, includes: includedProperties), pageSize: 15, pagesDisplayLimit: 7, sorter: new Sorter<Arrival>(new List<SortableField<Arrival>>() {
                new SortableField<Arrival>(entity => entity.Sequence),
                new SortableField<Arrival>(entity => entity.DeliveryMode.Description),
                new SortableField<Arrival>(entity => entity.ShippingQuantity),
                new SortableField<Arrival>(entity => entity.ShippingDate),
            }));

            // The list is built in the constructor, so it is populated as soon as the view model
            // exists.
            BuildListAsync(ModelBuilder);
        }

        public override ArrivalModel ModelBuilder(Arrival entity)
        {
            return new ArrivalModel(entity);
        }

        public override void Add(object param)
        {
            Arrival arrival = new Arrival();

            // The sequence is the current row count, so with three rows loaded the new arrival
            // gets 3.
            arrival.Sequence = ModelsList.Any() ? ModelsList.Count : 0;
            // The shipping date defaults to the row's delivery date, or to today's date when there
            // is no row model.
            arrival.ShippingDate = PurchaseOrderRowModel?.Entity.DeliveryDate ?? DateTime.Now.Date;

            // FirstOrDefault on an int projection yields 0 when nothing matches, so 0 serves as
            // "not found". A default, non-deleted mode is preferred, and then any non-deleted
            // mode.
            int deliveryModeId = DbContext.DeliveryModes.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            if (deliveryModeId == 0)
            {
                deliveryModeId = DbContext.DeliveryModes.Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            }

            // When no delivery mode exists at all, DeliveryModeId is left at its initial value.
            if(deliveryModeId != 0)
            {
                arrival.DeliveryModeId = deliveryModeId;
            }

            // The arrival is only added to the in-memory list; nothing here writes it to the
            // database.
            ModelsList.Add(new ArrivalModel(arrival));
        }

        public override void Edit(ArrivalModel model)
        {
        }

        public override void Delete(ArrivalModel model)
        {
            // Only the loaded list changes; the database row is not touched here.
            ModelsList.Remove(model);
        }

        public override bool Save(object param)
        {
            return true;
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Arrival> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
