/*
 * Backs an editable grid of Arrival rows that belong to one purchase order row. Each Arrival
 * entity sits in the parent's child collection and is wrapped as an ArrivalModel. Add and Delete
 * change that parent collection directly and raise change notifications so bound views re-read
 * ModelsList; Delete also removes already persisted rows from the database context.
 * ScheduledShippingQuantityWarning compares the summed shipping quantity of all rows with the
 * order row's main quantity and returns the total along with a foreground brush.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ERP.Core.ViewModels
{
    public class ArrivalsInnerEditableListViewModel : BaseInnerEditableListViewModel<ArrivalModel, Arrival>
    {
        /// <summary>
        /// Scheduled Shipping quantity Warning
        /// </summary>
        public Dictionary<string, object> ScheduledShippingQuantityWarning
        {
            get
            {
                // A new dictionary is built on every read, always holding exactly two keys,
                // "Quantity" and "Foreground".
                Dictionary<string, object> scheduledShippingQuantityWarning = new Dictionary<string, object>();
                // TryFindResource returns null instead of throwing when the key is missing, so
                // blueBrush may be null.
                Brush blueBrush = System.Windows.Application.Current.TryFindResource("PrimaryHueMidBrush") as Brush;
                Brush redBrush = Brushes.Transparent;
                BrushConverter bc = new BrushConverter();

                if (ModelsList != null)
                {
                    // Example: rows of 40 and 70 against a main quantity of 100 sum to 110 and
                    // take the first branch; rows of 40 and 60 equal 100 and get the theme brush.
                    decimal converterShippingQuantity = ModelsList.Sum(x => x.Entity.ShippingQuantity);

                    // A total above the ordered quantity and a total below it each get their own
                    // fixed color, and an exact match keeps the theme brush.
                    if(converterShippingQuantity > PurchaseOrderRowModel.Entity.MainQuantity)
                    {
                        redBrush = (Brush)bc.ConvertFromString("#FFC4413A");
                    }
                    else if (converterShippingQuantity < PurchaseOrderRowModel.Entity.MainQuantity)
                    {
                        redBrush = (Brush)bc.ConvertFromString("#FFF0C400");
                    }
                    else
                    {
                        redBrush = blueBrush;
                    }

                    scheduledShippingQuantityWarning.Add("Quantity", converterShippingQuantity);
                    scheduledShippingQuantityWarning.Add("Foreground", redBrush);
                }
                else
                {
                    // Without a list, Quantity holds the text "0" rather than a decimal, paired
                    // with the theme brush.
                    scheduledShippingQuantityWarning.Add("Quantity", "0");
                    scheduledShippingQuantityWarning.Add("Foreground", blueBrush);
                }

                return scheduledShippingQuantityWarning;
            }
        }

        public PurchaseOrderRowModel PurchaseOrderRowModel { get; set; }

        /// <summary>
        /// Default Builder
        /// </summary>
        /// <param name="fatherCollection"></param>
        /// <param name="dbContext"></param>
        /// <param name="purchaseOrderRowModel"></param>
        public ArrivalsInnerEditableListViewModel(ObservableCollection<Arrival> fatherCollection, ErpDatabaseContainer dbContext, PurchaseOrderRowModel purchaseOrderRowModel) 
            : base(fatherCollection, dbContext)
        {
            PurchaseOrderRowModel = purchaseOrderRowModel;
        }

        /// <summary>
        /// Model Builder
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override ArrivalModel ModelBuilder(Arrival entity)
        {
            return new ArrivalModel(entity);
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            //inizializzo l'entità da inserire
            Arrival arrivalEntity = new Arrival()
            {
                Sequence = ModelsList.Any() ? ModelsList.Count : 0,
                ShippingDate = PurchaseOrderRowModel?.Entity.DeliveryDate ?? DateTime.Now.Date
            };

            // FirstOrDefault on an int yields 0 when no row matches, so 0 stands for "no default
            // delivery mode found".
            int defaultMode = DbContext.DeliveryModes.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            // The fallback takes the first non-deleted delivery mode of any kind.
            if (defaultMode == 0)
                defaultMode = DbContext.DeliveryModes.Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            // If no usable mode exists at all, DeliveryModeId is left at its initial value.
            if (defaultMode != 0)
                arrivalEntity.DeliveryModeId = defaultMode;

            //la aggiungo alla collezione di figli del padre
            FatherCollection.Add(arrivalEntity);


            //notifico tutte le modifiche
            NotifyPropertyChanged("ModelsList");
        }

        /// <summary>
        /// Edit
        /// </summary>
        /// <param name="model"></param>
        public override void Edit(ArrivalModel model)
        {
            //per il momento non ci sono edit perchè la grid è direttamente modificabile
        }

        /// <summary>
        /// Elimina
        /// </summary>
        /// <param name="model"></param>
        public override void Delete(ArrivalModel model)
        {
            //lo rimuovo dalla collezione di figli del padre
            FatherCollection.Remove(model.Entity);

            //se non è nuovo lo rimuovo anche dal db
            if (!model.Entity.IsNew)
                DbContext.Arrivals.Remove(model.Entity);

            // Removing a row changes the summed shipping quantity, so the warning is re-read along
            // with the list.
            NotifyPropertyChanged("ScheduledShippingQuantityWarning");

            //notifico tutte le modifiche
            NotifyPropertyChanged("ModelsList");
        }
    }
}
