/*
 * Works out, for an outbound product transaction, which pallet-service setting applies, and
 * exposes it as a localized description, an immediate-invoice flag and a to-return flag, next to
 * some grouping keys and a total of the rows. Every pallet property opens its own database context
 * and finds the PalletServices combo box and its items by their stored names. It then follows the
 * same precedence each time. For a customer-related transaction, the destination's setting is used
 * unless the destination falls back to default, in which case its customer's setting is used; with
 * no destination, the transaction's customer is used. For a supplier-related transaction, the
 * plant's setting is used if a plant is set, otherwise the supplier's. Nothing is cached, so each
 * read runs these queries again.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model di ProductTransaction di tipo Outbound
    /// </summary>
    public partial class DynaOutboundProductTransactionModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Returns the localized name of the resolved pallet-service item only when that item is
        /// the immediate-invoice one. Any other setting, an unset setting, or a transaction that is
        /// neither customer- nor supplier-related gives an empty string.
        /// </summary>
        public string PalletServiceDescription
        {
            get
            {
                // A fresh context is created for every read and disposed when the getter returns,
                // so binding this property in a view costs several queries each time it is read.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // With lazy loading off, navigation properties are filled only through
                    // Include. This is why every lookup below includes PalletServiceIdComboBoxItem
                    // before its NameResourceKey is read.
                    dbContext.Configuration.LazyLoadingEnabled = false;
                
                    // First() throws when no combo box has the description "PalletServices", so
                    // the getter fails instead of returning an empty string.
                    var PalletServiceComboBoxId = dbContext.ComboBoxes.Where(x => x.Description == "PalletServices").First().Id;
                    // The item is filtered by ComboBoxId, so an item with either name that belongs
                    // to another combo box is not matched. Only its Id is kept, for the
                    // comparisons below.
                    var PalletServiceImmediateInvoicePalletServiceComboBoxItemId = dbContext.ComboBoxItems.Where(x => (x.Name == "Fatturazione Immediata" || x.Name == "Facturacion Inmediata") && x.ComboBoxId == PalletServiceComboBoxId).First().Id;
               
                    // Customer-related transactions are handled first, and every branch in this
                    // block returns. The supplier block is therefore reached only when
                    // IsCustomerRelated is false.
                    if (IsCustomerRelated)
                    {
                        // A set destination takes precedence over the customer on the transaction.
                        // A DestinationId that is null or 0 falls through to the customer branch.
                        if (!Entity.DestinationId.IsNullOrZero())
                        {
                            // CustomerDestinations is included because the fallback path reads the
                            // destination's linked customer.
                            var destination = dbContext.Destinations.Include("CustomerDestinations").Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.DestinationId).FirstOrDefault();

                            // Any value other than true leaves the destination's own
                            // PalletServiceId in force.
                            if (destination.PalletServiceFallBacksToDefault == true)
                            {
                                // The customer id comes from the first CustomerDestinations link,
                                // and the query applies no ordering to choose among several links.
                                var customerId = destination.CustomerDestinations.FirstOrDefault().CustomerId;
                                var customer = dbContext.Customers.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == customerId).FirstOrDefault();
                                // IsNullOrZero treats an unset setting as no service. For example,
                                // a customer whose PalletServiceId equals the immediate-invoice id
                                // gets the item's localized name; any other id gets an empty
                                // string.
                                if (!customer.PalletServiceId.IsNullOrZero() && customer.PalletServiceId == PalletServiceImmediateInvoicePalletServiceComboBoxItemId)
                                {
                                    // The name is resolved through App.Resources with culture null
                                    // rather than stored text, so the label follows the resource
                                    // table.
                                    return App.Resources.GetByKey(key: customer.PalletServiceIdComboBoxItem.NameResourceKey, culture: null);
                                }
                                else
                                {
                                    return string.Empty;
                                }
                            }


                            // Reached only when the destination does not fall back, so its own
                            // setting decides the result.
                            if (!destination.PalletServiceId.IsNullOrZero() && destination.PalletServiceId == PalletServiceImmediateInvoicePalletServiceComboBoxItemId)
                            {
                                return App.Resources.GetByKey(key: destination.PalletServiceIdComboBoxItem.NameResourceKey, culture: null);
                            }
                            else
                            {
                                return string.Empty;
                            }


                        }
                        else
                        {
                            // With no destination, the customer on the transaction itself supplies
                            // the setting.
                            var customer = dbContext.Customers.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.CustomerId).FirstOrDefault();
                            if (!customer.PalletServiceId.IsNullOrZero() && customer.PalletServiceId == PalletServiceImmediateInvoicePalletServiceComboBoxItemId)
                            {
                                return App.Resources.GetByKey(key: customer.PalletServiceIdComboBoxItem.NameResourceKey, culture: null);
                            }
                            else
                            {
                                return string.Empty;
                            }
                        }

                    }

                    // The supplier side has no fallback flag: a plant's setting wins whenever a
                    // plant is set.
                    if (IsSupplierRelated)
                    {
                        if (!Entity.PlantId.IsNullOrZero())
                        {
                            // PlantId was checked as non-zero, so this looks up the plant
                            // referenced by the transaction.
                            var plant = dbContext.Plants.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.PlantId).FirstOrDefault();
                            if (!plant.PalletServiceId.IsNullOrZero() && plant.PalletServiceId == PalletServiceImmediateInvoicePalletServiceComboBoxItemId)
                            {
                                return App.Resources.GetByKey(key: plant.PalletServiceIdComboBoxItem.NameResourceKey, culture: null);
                            }
                            else
                            {
                                return string.Empty;
                            }
                        }
                        else
                        {
                            // With no plant, the supplier on the transaction supplies the setting.
                            var supplier = dbContext.Suppliers.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.SupplierId).FirstOrDefault();
                            if (!supplier.PalletServiceId.IsNullOrZero() && supplier.PalletServiceId == PalletServiceImmediateInvoicePalletServiceComboBoxItemId)
                            {
                                return App.Resources.GetByKey(key: supplier.PalletServiceIdComboBoxItem.NameResourceKey, culture: null);
                            }
                            else
                            {
                                return string.Empty;
                            }
                        }

                    }
                }
                // Reached only when the transaction is neither customer- nor supplier-related.
                return string.Empty;
            }
        }

        /// <summary>
        /// Repeats PalletServiceDescription's lookup and precedence step for step, but returns
        /// whether the resolved PalletServiceId equals the immediate-invoice item's id instead of
        /// the item's name.
        /// </summary>
        public bool IsPalletServiceIstantInvoice
        {
            get
            {
                // Each read opens and disposes its own context, so this flag and
                // PalletServiceDescription query separately even when both are read together.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // Throws through First() when the PalletServices combo box is missing, as in
                    // the other pallet properties.
                    var PalletServiceComboBoxId = dbContext.ComboBoxes.Where(x => x.Description == "PalletServices").First().Id;
                    // The immediate-invoice item is matched by either of its two stored names,
                    // "Fatturazione Immediata" or "Facturacion Inmediata", within the
                    // PalletServices combo box. First() throws if neither name exists there.
                    var PalletServiceImmediateInvoicePalletServiceComboBoxItemId = dbContext.ComboBoxItems.Where(x => (x.Name == "Fatturazione Immediata" || x.Name == "Facturacion Inmediata") && x.ComboBoxId == PalletServiceComboBoxId).First().Id;

                    // Every branch under the customer check returns, so a transaction that is both
                    // customer- and supplier-related is judged only on the customer side.
                    if (IsCustomerRelated)
                    {
                        if (!Entity.DestinationId.IsNullOrZero())
                        {
                            var destination = dbContext.Destinations.Include("CustomerDestinations").Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.DestinationId).FirstOrDefault();

                            // True only when the flag is true; in every other case the
                            // destination's own setting is used.
                            if (destination.PalletServiceFallBacksToDefault == true)
                            {
                                // The customer comes from the destination's first linked
                                // CustomerDestinations entry.
                                var customerId = destination.CustomerDestinations.FirstOrDefault().CustomerId;
                                var customer = dbContext.Customers.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == customerId).FirstOrDefault();
                                if (!customer.PalletServiceId.IsNullOrZero() && customer.PalletServiceId == PalletServiceImmediateInvoicePalletServiceComboBoxItemId)
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }


                            if (!destination.PalletServiceId.IsNullOrZero() && destination.PalletServiceId == PalletServiceImmediateInvoicePalletServiceComboBoxItemId)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }


                        }
                        else
                        {
                            // Without a destination, the transaction's CustomerId selects the
                            // customer whose setting is tested.
                            var customer = dbContext.Customers.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.CustomerId).FirstOrDefault();
                            if (!customer.PalletServiceId.IsNullOrZero() && customer.PalletServiceId == PalletServiceImmediateInvoicePalletServiceComboBoxItemId)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }

                    }

                    // Plant before supplier, matching the description property.
                    if (IsSupplierRelated)
                    {
                        if (!Entity.PlantId.IsNullOrZero())
                        {
                            var plant = dbContext.Plants.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.PlantId).FirstOrDefault();
                            if (!plant.PalletServiceId.IsNullOrZero() && plant.PalletServiceId == PalletServiceImmediateInvoicePalletServiceComboBoxItemId)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // The transaction's supplier decides when no plant is set.
                            var supplier = dbContext.Suppliers.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.SupplierId).FirstOrDefault();
                            if (!supplier.PalletServiceId.IsNullOrZero() && supplier.PalletServiceId == PalletServiceImmediateInvoicePalletServiceComboBoxItemId)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }

                    }
                }
                // Reached only when neither relation flag is set, so the transaction counts as not
                // immediate-invoice.
                return false;
            }
        }

        /// <summary>
        /// Reports whether the resolved pallet-service setting means the pallets are to be
        /// returned. The customer-side and supplier-side precedence matches the other two
        /// properties, but which items count depends on the customized-code check.
        /// </summary>
        public bool IsPalletServiceToReturn
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading is off here too, so only included navigation properties are
                    // populated on the loaded entities.
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    var PalletServiceComboBoxId = dbContext.ComboBoxes.Where(x => x.Description == "PalletServices").First().Id;
                    // Looked up by its single stored name "A Rendere" within the PalletServices
                    // combo box.
                    var PalletServiceToReturnPalletServiceComboBoxItemId = dbContext.ComboBoxItems.Where(x => x.Name == "A Rendere" && x.ComboBoxId == PalletServiceComboBoxId).First().Id;
                    // Both item ids are looked up before the customized-code check, so a missing
                    // "Fatturazione a Fine Periodo" item makes First() throw even in the branch
                    // that never uses it.
                    var PalletServiceToInvoicePalletServiceComboBoxItemId = dbContext.ComboBoxItems.Where(x => x.Name == "Fatturazione a Fine Periodo" && x.ComboBoxId == PalletServiceComboBoxId).First().Id;

                    // Under IsElrorio or IsDallavik only the "A Rendere" item counts. Otherwise
                    // either item counts. For example, a resolved setting equal to the
                    // end-of-period item gives false here but true in the else branch.
                    if (CustomizedCode.IsElrorio() || CustomizedCode.IsDallavik())
                    {
                        if (IsCustomerRelated)
                        {
                            if (!Entity.DestinationId.IsNullOrZero())
                            {
                                var destination = dbContext.Destinations.Include("CustomerDestinations").Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.DestinationId).FirstOrDefault();

                                // The fallback again means the destination's linked customer
                                // decides.
                                if (destination.PalletServiceFallBacksToDefault == true)
                                {
                                    var customerId = destination.CustomerDestinations.FirstOrDefault().CustomerId;
                                    var customer = dbContext.Customers.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == customerId).FirstOrDefault();
                                    // Only the to-return id is accepted in this branch.
                                    if (!customer.PalletServiceId.IsNullOrZero() && customer.PalletServiceId == PalletServiceToReturnPalletServiceComboBoxItemId)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }


                                // The destination's own setting is used when it does not fall
                                // back.
                                if (!destination.PalletServiceId.IsNullOrZero() && destination.PalletServiceId == PalletServiceToReturnPalletServiceComboBoxItemId)
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }


                            }
                            else
                            {
                                // Without a destination, the transaction's customer is checked
                                // against the to-return id alone.
                                var customer = dbContext.Customers.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.CustomerId).FirstOrDefault();
                                if (!customer.PalletServiceId.IsNullOrZero() && customer.PalletServiceId == PalletServiceToReturnPalletServiceComboBoxItemId)
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }

                        }

                        // Reached only for transactions that are not customer-related, and the
                        // plant still takes precedence over the supplier.
                        if (IsSupplierRelated)
                        {
                            if (!Entity.PlantId.IsNullOrZero())
                            {
                                var plant = dbContext.Plants.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.PlantId).FirstOrDefault();
                                if (!plant.PalletServiceId.IsNullOrZero() && plant.PalletServiceId == PalletServiceToReturnPalletServiceComboBoxItemId)
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                // The supplier is used when PlantId is null or 0.
                                var supplier = dbContext.Suppliers.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.SupplierId).FirstOrDefault();
                                if (!supplier.PalletServiceId.IsNullOrZero() && supplier.PalletServiceId == PalletServiceToReturnPalletServiceComboBoxItemId)
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same customer precedence as the branch above; only the accepted item ids
                        // differ.
                        if (IsCustomerRelated)
                        {
                            if (!Entity.DestinationId.IsNullOrZero())
                            {
                                var destination = dbContext.Destinations.Include("CustomerDestinations").Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.DestinationId).FirstOrDefault();

                                if (destination.PalletServiceFallBacksToDefault == true)
                                {
                                    var customerId = destination.CustomerDestinations.FirstOrDefault().CustomerId;
                                    var customer = dbContext.Customers.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == customerId).FirstOrDefault();
                                    // Either the to-return id or the end-of-period invoice id
                                    // makes the result true; an unset setting gives false.
                                    if (!customer.PalletServiceId.IsNullOrZero() && (customer.PalletServiceId == PalletServiceToReturnPalletServiceComboBoxItemId || customer.PalletServiceId == PalletServiceToInvoicePalletServiceComboBoxItemId))
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }


                                // Accepts the same two ids for the destination's own setting.
                                if (!destination.PalletServiceId.IsNullOrZero() && (destination.PalletServiceId == PalletServiceToReturnPalletServiceComboBoxItemId || destination.PalletServiceId == PalletServiceToInvoicePalletServiceComboBoxItemId))
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }


                            }
                            else
                            {
                                // Customer lookup for transactions without a destination,
                                // accepting both ids.
                                var customer = dbContext.Customers.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.CustomerId).FirstOrDefault();
                                if (!customer.PalletServiceId.IsNullOrZero() && (customer.PalletServiceId == PalletServiceToReturnPalletServiceComboBoxItemId || customer.PalletServiceId == PalletServiceToInvoicePalletServiceComboBoxItemId))
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }

                        }

                        // Supplier side of the non-customized branch, with plant before supplier.
                        if (IsSupplierRelated)
                        {
                            if (!Entity.PlantId.IsNullOrZero())
                            {
                                var plant = dbContext.Plants.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.PlantId).FirstOrDefault();
                                // Accepts either id on the plant's setting.
                                if (!plant.PalletServiceId.IsNullOrZero() && (plant.PalletServiceId == PalletServiceToReturnPalletServiceComboBoxItemId || plant.PalletServiceId == PalletServiceToInvoicePalletServiceComboBoxItemId))
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                var supplier = dbContext.Suppliers.Include("PalletServiceIdComboBoxItem").Where(x => x.Id == this.Entity.SupplierId).FirstOrDefault();
                                // Accepts either id on the supplier's setting.
                                if (!supplier.PalletServiceId.IsNullOrZero() && (supplier.PalletServiceId == PalletServiceToReturnPalletServiceComboBoxItemId || supplier.PalletServiceId == PalletServiceToInvoicePalletServiceComboBoxItemId))
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }

                }
                // Reached only when neither relation flag is set, in either customized-code
                // branch.
                return false;
            }
        }

        /// <summary>
        /// Kept in _isHolderIsCustomer. Setting it raises a change notification on every
        /// assignment, even when the value does not change.
        /// </summary>
        public bool IsHolderIsCustomer
        {
            get
            {
                return _isHolderIsCustomer;
            }
            set
            {
                _isHolderIsCustomer = value;
                NotifyPropertyChanged();
            }

        }

        /// <summary>
        /// Unlike IsHolderIsCustomer, these auto-properties raise no change notification when
        /// assigned.
        /// </summary>
        public string CustomerReferenceForAdmissionRuleGrouping { get; set; }
        public int? OrderIdForAdmissionRuleGrouping { get; set; }
        public int? ProductIdForSameProductRuleGrouping { get; set; }

        /// <summary>
        /// Sums RowTotal over this transaction's rows that are not deleted, computed by the row
        /// model rather than read from a column. The Where runs in SQL. AsEnumerable switches to
        /// memory because building DynaOutboundProductTransactionRowModel cannot be translated. The
        /// rows are read without tracking, with ProductTransaction included for the row model.
        /// </summary>
        public decimal RowsTotal
        {
            get
            {
                // A new context per read, so the total reflects the database state at that moment,
                // not unsaved rows held elsewhere.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // DefaultIfEmpty makes an empty row set sum to 0. For example, row totals of
                    // 10.50 and 4.25 give 14.75, and no rows give 0.
                    return new List<DynaOutboundProductTransactionRowModel>(
                           dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == this.Entity.Id && x.IsDeleted == false)
                                                    .Include(p => p.ProductTransaction)
                                                    .AsNoTracking().AsEnumerable()
                                                    .Select(x => new DynaOutboundProductTransactionRowModel(x)).ToList())
                                                    .Select(x => x.RowTotal).DefaultIfEmpty().Sum();
                }
            }
        }

    }
}
