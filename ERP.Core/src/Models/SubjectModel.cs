/*
 * Wraps a Subject row, which points at a record of some other table through TableId and
 * TableRecordId, and turns that record into display and business data such as name, code, address,
 * sales agent and pallet service. SubjectEntity resolves the referenced row by reflection and
 * caches it; almost every other property starts from it and switches on its runtime type:
 * Customer, Destination, Supplier, Plant, Deposit or Carrier. Most getters open their own
 * short-lived database context and reload the row with the related data they need. Destinations
 * and plants often take their values from the first customer or supplier linked to them. The two
 * query overrides at the end load Subject rows detached from any context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Reflection;

namespace ERP.Core.Models
{
    public class SubjectModel : BaseModel<Subject, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Lazily filled by SubjectEntity and then returned as is for the life of this model.
        /// </summary>
        private BaseEntity _subjectEntity;
        /// <summary>
        /// Cache for HolderName. A null result is not remembered, so that getter queries again on
        /// the next read.
        /// </summary>
        private string _holderName;
        /// <summary>
        /// Builds a new TableModel on each read. The `as` cast yields null when Table is not a
        /// Table, and the TableModel gets that null.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// The record this subject refers to, typed as its concrete entity class so the other
        /// properties can switch on it.
        /// </summary>
        public BaseEntity SubjectEntity
        {
            get
            {
                // Only the first read hits the database. The context is disposed right after, so
                // other getters reload any related rows through their own context.
                if (_subjectEntity == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if no Table row has the subject's TableId.
                        Table table = dbContext.Tables.Where(x => x.Id == Entity.TableId).First();
                        // The entity class name stored on the Table row selects the CLR type. For
                        // example, EntityName "Customer" gives "ERP.Database.Customer,
                        // ERP.Database". Type.GetType returns null when the name does not resolve
                        // in that assembly.
                        Type type = Type.GetType($"ERP.Database.{table.EntityName}, ERP.Database");
                        // A non-generic set is used because the entity type is known only at run
                        // time.
                        var set = dbContext.Set(type);
                        // Finds the row whose "Id" column equals TableRecordId, returned as the
                        // common BaseEntity base.
                        _subjectEntity = QueryableMethods.First<BaseEntity>(set, "Id", Entity.TableRecordId);
                    }
                }

                return _subjectEntity;
            }
        }
        
        /// <summary>
        /// Sales agent of the subject. A customer or supplier uses its own agent. A destination
        /// uses its own agent, or else the agent of a linked customer. A plant always uses the
        /// agent of a linked supplier. Deposits, carriers and unresolved subjects give null.
        /// </summary>
        public SalesAgent SubjectSalesAgent
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    BaseEntity subjectEntity = SubjectEntity;
                    switch (subjectEntity)
                    {
                        case Customer customer:
                            // Reloaded with Include because the cached SubjectEntity has no
                            // related rows loaded.
                            Customer customerWithSalesAgentInfo = dbContext.Customers
                                .Where(x => x.Id == subjectEntity.Id)
                                .Include(nameof(Customer.SalesAgent))
                                .FirstOrDefault();
                            if (customerWithSalesAgentInfo != null)
                            {
                                return customerWithSalesAgentInfo.SalesAgent;
                            }
                            break;
                        case Destination destination:
                            Destination destinationWithSalesAgentInfo = dbContext.Destinations
                                .Where(x => x.Id == subjectEntity.Id)
                                .Include(nameof(Destination.SalesAgent))
                                .FirstOrDefault();
                            if (destinationWithSalesAgentInfo != null)
                            {
                                // The destination's own agent takes precedence; the customer link
                                // is read only when it is unset.
                                if (destinationWithSalesAgentInfo.SalesAgent != null)
                                {
                                    return destinationWithSalesAgentInfo.SalesAgent;
                                }
                                else
                                {
                                    // Deleted customer links are skipped. With several live links
                                    // there is no ordering, so which customer is used is up to the
                                    // database.
                                    Customer destinationCustomerWithSalesAgentInfo = dbContext.CustomersDestinations
                                        .Where(x => x.DestinationId == destinationWithSalesAgentInfo.Id && !x.IsDeleted)
                                        .Select(x => x.Customer)
                                        .Include(nameof(Customer.SalesAgent))
                                        .FirstOrDefault();
                                    if (destinationCustomerWithSalesAgentInfo != null)
                                    {
                                        return destinationCustomerWithSalesAgentInfo.SalesAgent;
                                    }
                                }
                            }
                            break;
                        case Supplier supplier:
                            Supplier supplierWithSalesAgentInfo = dbContext.Suppliers
                                .Include(nameof(Supplier.SalesAgent))
                                .Where(x => x.Id == subjectEntity.Id)
                                .FirstOrDefault();
                            if (supplierWithSalesAgentInfo != null)
                            {
                                return supplierWithSalesAgentInfo.SalesAgent;
                            }
                            break;
                        // A plant's own columns are not read for the agent. Only the plant's
                        // existence is checked before going to the supplier link.
                        case Plant plant:
                            Plant plantWithSalesAgentInfo = dbContext.Plants
                                .Where(x => x.Id == subjectEntity.Id)
                                .FirstOrDefault();
                            if (plantWithSalesAgentInfo != null)
                            {
                                // Same rule as for destinations: the first non-deleted supplier
                                // link, in no defined order.
                                Supplier plantSupplierWithSalesAgentInfo = dbContext.SuppliersPlants
                                    .Where(x => x.PlantId == plantWithSalesAgentInfo.Id && !x.IsDeleted)
                                    .Select(x => x.Supplier)
                                    .Include(nameof(Supplier.SalesAgent))
                                    .FirstOrDefault();
                                if (plantSupplierWithSalesAgentInfo != null)
                                {
                                    return plantSupplierWithSalesAgentInfo.SalesAgent;
                                }
                            }
                            break;
                        // Deposits have no sales agent and fall through to the null result.
                        case Deposit _:
                            break;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Same lookup as SubjectSalesAgent, but for the second agent and only for customers and
        /// destinations. Every other subject type returns null.
        /// </summary>
        public SalesAgent SubjectSalesAgent2
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    BaseEntity subjectEntity = SubjectEntity;
                    switch (subjectEntity)
                    {
                        case Customer customer:
                            Customer customerWithSalesAgent2Info = dbContext.Customers
                                .Where(x => x.Id == subjectEntity.Id)
                                .Include(nameof(Customer.SalesAgent2))
                                .FirstOrDefault();
                            if (customerWithSalesAgent2Info != null)
                            {
                                return customerWithSalesAgent2Info.SalesAgent2;
                            }
                            break;
                        case Destination destination:
                            Destination destinationWithSalesAgent2Info = dbContext.Destinations
                                .Where(x => x.Id == subjectEntity.Id)
                                .Include(nameof(Destination.SalesAgent2))
                                .FirstOrDefault();
                            if (destinationWithSalesAgent2Info != null)
                            {
                                // As with the first agent, the destination's own value wins, and
                                // the linked customer is the fallback.
                                if (destinationWithSalesAgent2Info.SalesAgent2 != null)
                                {
                                    return destinationWithSalesAgent2Info.SalesAgent2;
                                }
                                else
                                {
                                    Customer destinationCustomerWithSalesAgentInfo = dbContext.CustomersDestinations
                                        .Where(x => x.DestinationId == destinationWithSalesAgent2Info.Id && !x.IsDeleted)
                                        .Select(x => x.Customer)
                                        .Include(nameof(Customer.SalesAgent2))
                                        .FirstOrDefault();
                                    if (destinationCustomerWithSalesAgentInfo != null)
                                    {
                                        return destinationCustomerWithSalesAgentInfo.SalesAgent2;
                                    }
                                }
                            }
                            break;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the statistical group description. An empty string means the owning customer or
        /// supplier was found but has no group. Null means the subject type is not handled, or no
        /// owning record was found.
        /// </summary>
        public string SubjectStatisticalGroupDescription
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    BaseEntity subjectEntity = SubjectEntity;
                    switch (subjectEntity)
                    {
                        case Customer customer:
                            Customer customerWithStatisticalGroupInfo = dbContext.Customers
                                .Where(x => x.Id == subjectEntity.Id)
                                .Include(nameof(Customer.CustomersStatisticalGroup))
                                .FirstOrDefault();
                            if (customerWithStatisticalGroupInfo != null)
                            {
                                // The ?. and ?? turn a missing group into an empty string instead
                                // of null.
                                return customerWithStatisticalGroupInfo.CustomersStatisticalGroup?.Description ?? String.Empty;
                            }
                            break;
                        case Destination destination:
                            // For a destination the group always comes from a linked, non-deleted
                            // customer. Any group of the destination itself is not read.
                            Destination destinationWithCustomerInfo = dbContext.Destinations
                                .Where(x => x.Id == subjectEntity.Id)
                                .FirstOrDefault();
                            if (destinationWithCustomerInfo != null)
                            {
                                Customer destinationCustomerWithStatisticalGroupInfo = dbContext.CustomersDestinations
                                    .Where(x => x.DestinationId == destinationWithCustomerInfo.Id && !x.IsDeleted)
                                    .Select(x => x.Customer)
                                    .Include(nameof(Customer.CustomersStatisticalGroup))
                                    .FirstOrDefault();
                                if (destinationCustomerWithStatisticalGroupInfo != null)
                                {
                                    return destinationCustomerWithStatisticalGroupInfo.CustomersStatisticalGroup?.Description ?? String.Empty;
                                }
                            }
                            break;
                        case Supplier supplier:
                            Supplier supplierWithSuppliersStatisticalGroupInfo = dbContext.Suppliers
                                .Include(nameof(Supplier.SuppliersStatisticalGroup))
                                .Where(x => x.Id == subjectEntity.Id)
                                .FirstOrDefault();
                            if (supplierWithSuppliersStatisticalGroupInfo != null)
                            {
                                return supplierWithSuppliersStatisticalGroupInfo.SuppliersStatisticalGroup?.Description ?? String.Empty;
                            }
                            break;
                        // Plants take the group of a linked, non-deleted supplier, in the same way
                        // destinations use their customer.
                        case Plant plant:
                            Plant plantWithSupplierInfo = dbContext.Plants
                                .Where(x => x.Id == subjectEntity.Id)
                                .FirstOrDefault();
                            if (plantWithSupplierInfo != null)
                            {
                                Supplier plantSupplierWithStatisticalGroupInfo = dbContext.SuppliersPlants
                                    .Where(x => x.PlantId == plantWithSupplierInfo.Id && !x.IsDeleted)
                                    .Select(x => x.Supplier)
                                    .Include(nameof(Supplier.SuppliersStatisticalGroup))
                                    .FirstOrDefault();
                                if (plantSupplierWithStatisticalGroupInfo != null)
                                {
                                    return plantSupplierWithStatisticalGroupInfo.SuppliersStatisticalGroup?.Description ?? String.Empty;
                                }
                            }
                            break;
                    }
                    // Reached for deposits, carriers, unknown types, and when the row or its owner
                    // link is missing.
                    return null;
                }
            }
        }

        /// <summary>
        /// Commercial contact for customers, and for destinations through a linked non-deleted
        /// customer. Every other type gives null.
        /// </summary>
        public Commercial SubjectCommercial
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    BaseEntity subjectEntity = SubjectEntity;
                    switch (subjectEntity)
                    {
                        case Customer customer:
                            Customer customerWithCommercialInfo = dbContext.Customers
                                .Where(x => x.Id == subjectEntity.Id)
                                .Include(nameof(Customer.Commercial))
                                .FirstOrDefault();
                            if (customerWithCommercialInfo != null)
                            {
                                return customerWithCommercialInfo.Commercial;
                            }
                            break;
                        case Destination destination:
                            Destination destinationWithCommercialInfo = dbContext.Destinations
                                .Include(nameof(Destination.City) + "." + nameof(City.Province))
                                .Where(x => x.Id == subjectEntity.Id)
                                .FirstOrDefault();
                            if (destinationWithCommercialInfo != null)
                            {
                                // The destination's own Commercial is not consulted; only the
                                // customer link is.
                                Customer destinationCustomerWithCommercialInfo = dbContext.CustomersDestinations
                                    .Where(x => x.DestinationId == destinationWithCommercialInfo.Id && !x.IsDeleted)
                                    .Select(x => x.Customer)
                                    .Include(nameof(Customer.Commercial))
                                    .FirstOrDefault();
                                if (destinationCustomerWithCommercialInfo != null)
                                {
                                    return destinationCustomerWithCommercialInfo.Commercial;
                                }
                            }
                            break;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Label of the form "&lt;type text&gt;: &lt;name&gt;". For example, when the type item's
        /// resource text is "Customer" and Name1 is "North Yard", the result is "Customer: North
        /// Yard". Deposits and carriers use Description instead of Name1.
        /// </summary>
        public string SubjectFullName
        {
            get
            {
                BaseEntity subjectEntity = SubjectEntity;
                // Caches the type combo item on the Subject so later reads skip the query. Unlike
                // the other getters, this one uses the application-wide App.DatabaseContext, not a
                // new context. First throws if no item matches TypeId.
                if (Entity.TypeIdComboBoxItem == null)
                {
                    Entity.TypeIdComboBoxItem = App.DatabaseContext.ComboBoxItems.First(x => x.Id == Entity.TypeId);
                }

                // Subject types outside the six handled ones give null.
                return subjectEntity switch
                {
                    Customer _ => $"{App.Resources.GetByKey(Entity.TypeIdComboBoxItem.NameResourceKey)}: {(subjectEntity as Customer).Name1}",
                    Destination _ => $"{App.Resources.GetByKey(Entity.TypeIdComboBoxItem.NameResourceKey)}: {(subjectEntity as Destination).Name1}",
                    Supplier _ => $"{App.Resources.GetByKey(Entity.TypeIdComboBoxItem.NameResourceKey)}: {(subjectEntity as Supplier).Name1}",
                    Plant _ => $"{App.Resources.GetByKey(Entity.TypeIdComboBoxItem.NameResourceKey)}: {(subjectEntity as Plant).Name1}",
                    Deposit _ => $"{App.Resources.GetByKey(Entity.TypeIdComboBoxItem.NameResourceKey)}: {(subjectEntity as Deposit).Description}",
                    Carrier _ => $"{App.Resources.GetByKey(Entity.TypeIdComboBoxItem.NameResourceKey)}: {(subjectEntity as Carrier).Description}",
                    _ => null
                };
            }

        }

        /// <summary>
        /// Street address of the subject, with a null address turned into an empty string. Carriers
        /// and unknown types give null.
        /// </summary>
        public string SubjectAddress
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    BaseEntity entity = SubjectEntity;
                    // Also fills Entity.TypeIdComboBoxItem as a side effect, which SubjectFullName
                    // then reuses instead of querying.
                    if (Entity.TypeIdComboBoxItem == null)
                    {
                        Entity.TypeIdComboBoxItem = dbContext.ComboBoxItems.First(x => x.Id == Entity.TypeId);
                    }

                    switch (entity)
                    {
                        case Customer _:
                            var customer = dbContext.Customers.Where(x => x.Id == entity.Id).FirstOrDefault();
                            // Each branch reloads the row by id and reads Address from it, so the
                            // row must still exist.
                            return customer.Address ?? "";
                        case Destination _:
                            var destination = dbContext.Destinations.Where(x => x.Id == entity.Id).Include(nameof(Destination.City) + "." + nameof(City.Province)).FirstOrDefault();
                            return destination.Address ?? "";
                        case Supplier _:
                            var supplier = dbContext.Suppliers.Where(x => x.Id == entity.Id).Include(nameof(Supplier.City) + "." + nameof(City.Province)).FirstOrDefault();
                            return supplier.Address ?? "";
                        case Plant _:
                            var plant = dbContext.Plants.Where(x => x.Id == entity.Id).Include(nameof(Plant.City) + "." + nameof(City.Province)).FirstOrDefault();
                            return plant.Address ?? "";
                        case Deposit _:
                            var deposit = dbContext.Deposits.Where(x => x.Id == entity.Id).Include(nameof(Deposit.City) + "." + nameof(City.Province)).FirstOrDefault();
                            return deposit.Address ?? "";
                        case Carrier _:
                        default:
                            return null;
                    }

                }

            }
        }

        /// <summary>
        /// Builds "Cap City (ProvinceCode)" and trims it. With Cap "20100", city "Milano" and
        /// province "MI" the result is "20100 Milano (MI)". With a null Cap, concatenation gives "
        /// Milano (MI)", which the Trim turns into "Milano (MI)".
        /// </summary>
        public string SubjectLocation
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    BaseEntity entity = SubjectEntity;
                    // Same side effect as in SubjectAddress: the type combo item is loaded once
                    // and kept on Entity.
                    if (Entity.TypeIdComboBoxItem == null)
                    {
                        Entity.TypeIdComboBoxItem = dbContext.ComboBoxItems.First(x => x.Id == Entity.TypeId);
                    }

                    switch (entity)
                    {
                        case Customer _:
                            var customer = dbContext.Customers.Where(x => x.Id == entity.Id).Include(nameof(Customer.City) + "." + nameof(City.Province)).FirstOrDefault();
                            return (customer.Cap + " " + customer.City.Name + " (" + customer.City.Province.Code + ")").Trim();
                        case Destination _:
                            // City and its Province are loaded in the same query because both are
                            // dereferenced below.
                            var destination = dbContext.Destinations.Where(x => x.Id == entity.Id).Include(nameof(Destination.City) + "." + nameof(City.Province)).FirstOrDefault();
                            // Only destinations allow a city without a province, printing
                            // "(Unknown)". The other branches require City and Province to be
                            // present.
                            return (destination.Cap + " " + destination.City.Name + " (" + (destination.City.Province == null ? "Unknown" : destination.City.Province.Code) + ")").Trim();
                        case Supplier _:
                            var supplier = dbContext.Suppliers.Where(x => x.Id == entity.Id).Include(nameof(Supplier.City) + "." + nameof(City.Province)).FirstOrDefault();
                            return (supplier.Cap + " " + supplier.City.Name + " (" + supplier.City.Province.Code + ")").Trim();
                        case Plant _:
                            var plant = dbContext.Plants.Where(x => x.Id == entity.Id).Include(nameof(Plant.City) + "." + nameof(City.Province)).FirstOrDefault();
                            return (plant.Cap + " " + plant.City.Name + " (" + plant.City.Province.Code + ")").Trim();
                        case Deposit _:
                            var deposit = dbContext.Deposits.Where(x => x.Id == entity.Id).Include(nameof(Deposit.City) + "." + nameof(City.Province)).FirstOrDefault();
                            return (deposit.Cap + " " + deposit.City.Name + " (" + deposit.City.Province.Code + ")").Trim();
                        // Carriers have no location and return null, like unknown types.
                        case Carrier _:
                        default:
                            return null;
                    }

                }
            }
        }

        /// <summary>
        /// True when the subject's pallet service is the one whose id is configured under the
        /// InvoiceEndMonth setting. For example, if the setting holds 7, a customer with
        /// PalletServiceId 7 gives true, and one with null or 3 gives false.
        /// </summary>
        public bool IsInvoiceEndMonth
        {
            get
            {
                BaseEntity entity = SubjectEntity;
                int invoiceEndMonthId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:InvoiceEndMonth");
                // Only destinations are reloaded, because their fallback flag may redirect the
                // check to a customer. The other types compare the values already on the cached
                // SubjectEntity.
                if (entity is Destination)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        Destination destination = dbContext.Destinations.Include(nameof(Destination.CustomerDestinations)).Where(x => x.Id == entity.Id).FirstOrDefault();
                        // A null or false fallback flag means the destination's own
                        // PalletServiceId decides.
                        if (destination.PalletServiceFallBacksToDefault.HasValue)
                        {
                            if (destination.PalletServiceFallBacksToDefault.Value)
                            {
                                // A destination with no customer link gives false. Unlike the
                                // sales agent lookups, deleted links are not filtered out here.
                                int customerId = destination.CustomerDestinations.FirstOrDefault()?.CustomerId ?? 0;
                                Customer customerOfDestination = dbContext.Customers.FirstOrDefault(x => x.Id == customerId);
                                return customerOfDestination?.PalletServiceId != null && customerOfDestination.PalletServiceId.Value == invoiceEndMonthId;
                            }
                        }
                        // A null PalletServiceId gives false.
                        return destination.PalletServiceId.HasValue && destination.PalletServiceId.Value == invoiceEndMonthId;
                    }
                }
                else
                {
                    // Deposits, carriers and unknown types are never invoice-end-month.
                    switch (entity)
                    {
                        case Customer _:
                            return (entity as Customer).PalletServiceId != null ? (entity as Customer).PalletServiceId.Value == invoiceEndMonthId : false;
                        case Plant _:
                            return (entity as Plant).PalletServiceId != null ? (entity as Plant).PalletServiceId.Value == invoiceEndMonthId : false;
                        case Supplier _:
                            return (entity as Supplier).PalletServiceId != null ? (entity as Supplier).PalletServiceId.Value == invoiceEndMonthId : false;
                        default:
                            return false;
                    }
                }
            }
        }

        /// <summary>
        /// Display text of the subject's pallet service, taken from the combo item's resource key.
        /// An empty string means no service is set, or the type is not handled.
        /// </summary>
        public string SubjectPalletService
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    BaseEntity entity = SubjectEntity;
                    switch (entity)
                    {
                        case Destination _:
                            // Loaded with its customer links and its own combo item, so both the
                            // fallback and the direct path can read them.
                            Destination destination = dbContext.Destinations.Include(nameof(Destination.CustomerDestinations)).Include(nameof(Destination.PalletServiceIdComboBoxItem)).Where(x => x.Id == entity.Id).FirstOrDefault();
                            if (destination.PalletServiceFallBacksToDefault.HasValue)
                            {
                                if (destination.PalletServiceFallBacksToDefault.Value)
                                {
                                    // When the fallback applies, an unset customer service, or no
                                    // linked customer, returns an empty string at once. It does not
                                    // fall back to the destination's own service.
                                    int customerId = destination.CustomerDestinations.FirstOrDefault()?.CustomerId ?? 0;
                                    Customer customerOfDestination = dbContext.Customers.Include(nameof(Customer.PalletServiceIdComboBoxItem)).Where(x => x.Id == customerId).FirstOrDefault();
                                    // The customer is reloaded with its combo item, because the
                                    // text comes from that item's NameResourceKey.
                                    if (!(customerOfDestination?.PalletServiceId).IsNullOrZero())
                                    {
                                        return App.Resources.GetByKey(customerOfDestination.PalletServiceIdComboBoxItem.NameResourceKey);
                                    }
                                    return string.Empty;
                                }
                            }
                            // Reached when the fallback flag is null or false. IsNullOrZero
                            // decides whether an id counts as set, for the destination as for the
                            // other types.
                            if (!destination.PalletServiceId.IsNullOrZero())
                            {
                                return App.Resources.GetByKey(destination.PalletServiceIdComboBoxItem.NameResourceKey);
                            }
                            break;
                        case Customer _:
                            // Unlike IsInvoiceEndMonth, customers, plants and suppliers are
                            // reloaded here, because the combo item must be included to read its
                            // resource key.
                            Customer customer = dbContext.Customers.Include(nameof(Customer.PalletServiceIdComboBoxItem)).Where(x => x.Id == entity.Id).FirstOrDefault();
                            if (!customer.PalletServiceId.IsNullOrZero())
                            {
                                return App.Resources.GetByKey(customer.PalletServiceIdComboBoxItem.NameResourceKey);
                            }
                            break;
                        case Plant _:
                            Plant plant = dbContext.Plants.Include(nameof(Plant.PalletServiceIdComboBoxItem)).Where(x => x.Id == entity.Id).FirstOrDefault();
                            if (!plant.PalletServiceId.IsNullOrZero())
                            {
                                return App.Resources.GetByKey(plant.PalletServiceIdComboBoxItem.NameResourceKey);
                            }
                            break;
                        case Supplier _:
                            Supplier supplier = dbContext.Suppliers.Include(nameof(Supplier.PalletServiceIdComboBoxItem)).Where(x => x.Id == entity.Id).FirstOrDefault();
                            if (!supplier.PalletServiceId.IsNullOrZero())
                            {
                                return App.Resources.GetByKey(supplier.PalletServiceIdComboBoxItem.NameResourceKey);
                            }
                            break;
                    }
                    // Deposits, carriers, unknown types and the cases with no service all end here
                    // with an empty string.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Keys for the view: which vector icon or image to show and their visibility strings. Each
        /// call returns a new dictionary.
        /// </summary>
        public Dictionary<string, string> SubjectStyle
        {
            get
            {
                var result = new Dictionary<string, string>();
                BaseEntity entity = SubjectEntity;
                switch (entity)
                {
                    case Carrier _:
                        // Carriers are the only type shown with an icon instead of an image.
                        result.Add("Icon", "TruckFast");
                        result.Add("IconVisibility", "Visible");
                        result.Add("Image", "");
                        result.Add("ImageVisibility", "Collapsed");
                        break;
                    case Deposit _:
                        result.Add("Icon", "");
                        result.Add("IconVisibility", "Collapsed");
                        result.Add("Image", "Warehouse");
                        result.Add("ImageVisibility", "Visible");
                        break;
                    // Customers and destinations share one image, and suppliers and plants share
                    // another.
                    case Customer _:
                    case Destination _:
                        result.Add("Icon", "");
                        result.Add("IconVisibility", "Collapsed");
                        result.Add("Image", "ForegroundCustomer");
                        result.Add("ImageVisibility", "Visible");
                        break;
                    case Supplier _:
                    case Plant _:
                        result.Add("Icon", "");
                        result.Add("IconVisibility", "Collapsed");
                        result.Add("Image", "ForegroundSupplier");
                        result.Add("ImageVisibility", "Visible");
                        break;
                    // Unknown types get only the two visibility keys. "Icon" and "Image" are
                    // absent, so readers must not index them without checking.
                    default:
                        result.Add("IconVisibility", "Collapsed");
                        result.Add("ImageVisibility", "Collapsed");
                        break;
                }
                return result;
            }
        }

        public bool IsLastSubject { get; set; }

        /// <summary>
        /// Plain name without the type prefix used by SubjectFullName. Null values become empty
        /// strings, while unknown types give null.
        /// </summary>
        public string SubjectName
        {
            get
            {
                BaseEntity subjectEntity = SubjectEntity;
                switch (subjectEntity)
                {
                    case Carrier _:
                        return (subjectEntity as Carrier).Description ?? "";
                    case Deposit _:
                        return (subjectEntity as Deposit).Description ?? "";
                    case Customer _:
                        return (subjectEntity as Customer).Name1 ?? "";
                    case Destination _:
                        return (subjectEntity as Destination).Name1 ?? "";
                    case Supplier _:
                        return (subjectEntity as Supplier).Name1 ?? "";
                    case Plant _:
                        return (subjectEntity as Plant).Name1 ?? "";
                    default:
                        return null;
                }
            }

        }

        /// <summary>
        /// Carriers are identified by LicensePlate; every other type by its Code. Null values
        /// become "", and unknown types give null.
        /// </summary>
        public string SubjectCode
        {
            get
            {
                BaseEntity subjectEntity = SubjectEntity;
                switch (subjectEntity)
                {
                    case Carrier _:
                        return (subjectEntity as Carrier).LicensePlate ?? "";
                    case Deposit _:
                        return (subjectEntity as Deposit).Code ?? "";
                    case Customer _:
                        return (subjectEntity as Customer).Code ?? "";
                    case Destination _:
                        return (subjectEntity as Destination).Code ?? "";
                    case Supplier _:
                        return (subjectEntity as Supplier).Code ?? "";
                    case Plant _:
                        return (subjectEntity as Plant).Code ?? "";
                    default:
                        return null;
                }
            }

        }

        /// <summary>
        /// Name of whoever holds the subject: the first linked customer for a destination, the
        /// first linked supplier for a plant, and the record's own name or description for the
        /// other types.
        /// </summary>
        public string HolderName
        {
            get
            {
                // Only a non-null result is cached. A destination without a customer, or a null
                // name, is queried again on every read.
                if (_holderName == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        BaseEntity entity = SubjectEntity;
                        switch (entity)
                        {
                            case Destination _:
                                {
                                    // Customer links are taken as loaded, with no IsDeleted
                                    // filter, and the first one is used.
                                    Destination destination = dbContext.Destinations.Where(x => x.Id == entity.Id).Include(nameof(Destination.CustomerDestinations)).FirstOrDefault();
                                    // With no link the id falls back to 0, the customer lookup
                                    // then finds nothing, and the result is null.
                                    int customerId = destination.CustomerDestinations.FirstOrDefault()?.CustomerId ?? 0;
                                    Customer customer = dbContext.Customers.Where(x => x.Id == customerId).FirstOrDefault();
                                    _holderName = customer?.Name1;
                                    break;
                                }
                            case Customer _:
                                {
                                    Customer customer = dbContext.Customers.Where(x => x.Id == entity.Id).FirstOrDefault();
                                    _holderName = customer.Name1;
                                    break;
                                }
                            case Plant _:
                                {
                                    Plant plant = dbContext.Plants.Where(x => x.Id == entity.Id).Include(nameof(Plant.SupplierPlants)).FirstOrDefault();
                                    // Same pattern for plants: the first supplier link, or id 0
                                    // when there is none.
                                    int supplierId = plant.SupplierPlants.FirstOrDefault()?.SupplierId ?? 0;
                                    Supplier supplier = dbContext.Suppliers.Where(x => x.Id == supplierId).FirstOrDefault();
                                    _holderName = supplier?.Name1;
                                    break;
                                }
                            case Supplier _:
                                {
                                    Supplier supplier = dbContext.Suppliers.Where(x => x.Id == entity.Id).FirstOrDefault();
                                    _holderName = supplier.Name1;
                                    break;
                                }
                            case Deposit _:
                                {
                                    Deposit deposit = dbContext.Deposits.Where(x => x.Id == entity.Id).FirstOrDefault();
                                    _holderName = deposit.Description;
                                    break;
                                }
                            case Carrier _:
                                {
                                    Carrier carrier = dbContext.Carriers.Where(x => x.Id == entity.Id).FirstOrDefault();
                                    _holderName = carrier.Description;
                                    break;
                                }
                            // Unknown types store an empty string, which is cached, unlike the
                            // null cases.
                            default:
                                _holderName = string.Empty;
                                break;
                        }
                    }
                }
                return _holderName;
            }
        }

        #region Constructor

        /// <summary>
        /// A call written as new SubjectModel() binds to this constructor, not to the one with the
        /// optional Subject argument, because C# prefers the overload that needs no default
        /// arguments.
        /// </summary>
        public SubjectModel() { }

        public SubjectModel(int subjectId, ErpDatabaseContainer dbContext) : base(subjectId, dbContext) { }

        public SubjectModel(int subjectId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(subjectId, dbContext, defaultIncludes) { }

        /// <summary>
        /// A null or omitted entity is replaced by a new, empty Subject before it reaches the base
        /// class.
        /// </summary>
        public SubjectModel(Subject entity = null) : base(entity ?? new Subject()) { }

        #endregion

        #region Methods

        /// <summary>
        /// Loads one Subject by id through a fresh context, applying each include path in order.
        /// Returns null when no row matches.
        /// </summary>
        public override Subject GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Subject> query = dbContext.Subjects;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // AsNoTracking returns the row detached. It is not tied to the context, which is
                // disposed right after.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Runs the predicate as a database query against Subjects, with the same optional include
        /// paths as GetEntity.
        /// </summary>
        public override IEnumerable<Subject> GetEntities(Expression<Func<Subject, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Subject> query = dbContext.Subjects;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // ToList runs the query before the context is disposed. Enumerating a deferred
                // query after that point would fail.
                return query.Where(predicate).AsNoTracking().ToList();
            }
        }

        #endregion
    }
}
