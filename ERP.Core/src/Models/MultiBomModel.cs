/*
 * Wraps a MultiBom entity with bindable properties and with the persistence steps that turn it
 * into boms, products and product transactions. Most instance properties read or write through
 * Entity or through BomModel, and each setter raises NotifyPropertyChanged, so InitializeBomModel
 * has to run before any property that dereferences BomModel is used. Save drives the main chain:
 * it may assign a code, builds or refreshes one group bom per assembly, links semifinished
 * products to assembly rows, and copies totals and palletization into the multi-bom's own bom
 * before the final SaveChanges. The static AssemblyMultiBom, LoadPallets and LoadPalletsQuantities
 * methods together build a production transaction whose pallets get their SSCC codes only after a
 * first save has given them ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Web;
using FluentValidation;
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Properties;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System.Threading.Tasks;
using System.Security.RightsManagement;
using MahApps.Metro.Controls;
using ComboBoxItems = ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
    /// <summary>
    /// Represents a MultiBom model.
    /// </summary>
    /// <remarks>Inherits from BaseModel<MultiBom>.</remarks>
    public class MultiBomModel : BaseModel<MultiBom, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Default Assembled Bom Product Group in Code
        /// </summary>
        public static string DefaultAssembledBomProductGroupInCode => AppSettings.GetValue<string>("MultiBoms.DefaultAssembledBomProductGroupInCode");

        /// <summary>
        /// Default Assembled Bom Product Group Id In
        /// </summary>
        public static int? DefaultAssembledBomProductGroupIdIn
        {
            // Reads the configured code on every access and looks the group up with a short-lived
            // context. A blank setting gives null, while a code that matches no non-deleted group
            // gives 0, because FirstOrDefault over int ids returns 0 rather than null.
            get
            {
                var productGroupCode = DefaultAssembledBomProductGroupInCode;
                if (string.IsNullOrEmpty(productGroupCode))
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductGroups.Where(x => x.Code == productGroupCode && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Default Assembled Bom Product Group Out Code
        /// </summary>
        public static string DefaultAssembledBomProductGroupOutCode => AppSettings.GetValue<string>("MultiBoms.DefaultAssembledBomProductGroupOutCode");

        /// <summary>
        /// Default Assembled Bom Product Group Id Out
        /// </summary>
        public static int? DefaultAssembledBomProductGroupIdOut
        {
            // Same lookup as the inbound counterpart but driven by the outbound code setting: null
            // for a blank setting, 0 when no non-deleted group carries that code, otherwise the
            // first matching group id.
            get
            {
                var productGroupCode = DefaultAssembledBomProductGroupOutCode;
                if (string.IsNullOrEmpty(productGroupCode))
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductGroups.Where(x => x.Code == productGroupCode && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Default Edit Includes
        /// </summary>
        public static List<string> DefaultIncludes => new List<string>
        {
            "Product.ProductCustomerReferences",
            "MultiBomComponents.Bom.BomDetail.ProductionQuality",
            "Customer",
            "MultiBomComponents.Bom.Product",
            "MultiBomComponents.Bom.BomDetail",
            "MultiBomComponents.Bom.PurchaseSupplier",

        };

        /// <summary>
        /// Manage Only Assembled
        /// </summary>
        /// <remarks> Using this appsetting for better readbility</remarks>
        public bool ManageOnlyAssembled => AppSettings.GetValue<bool>("MultiBoms.ManageOnlyAssembled");

        /// <summary>
        /// Is Forced First Production
        /// </summary>
        public bool IsForcedFirstProduction
        {
            // Reads false while BomModel is not yet set; the setter has no such guard, so BomModel
            // must be initialized before a value is assigned.
            get
            {
                return BomModel?.Entity.BomDetail.IsForcedFirstProduction ?? false;
            }
            // Turning the flag on also sets IsFirstProduction to true, but turning it off leaves
            // IsFirstProduction as it was. Save later copies both flags onto the details of every
            // component bom and every assembly group bom.
            set
            {
                BomModel.Entity.BomDetail.IsForcedFirstProduction = value;
                if (BomModel.Entity.BomDetail.IsForcedFirstProduction)
                {
                    BomModel.Entity.BomDetail.IsFirstProduction = true;
                }
                NotifyPropertyChanged(nameof(IsForcedFirstProduction));
            }
        }

        /// <summary>
        /// Quantity Per Bundle
        /// </summary>
        public int? QuantityPerBundle
        {
            get { return Entity.QuantityPerBundle; }
            // Each of the four pallet-layout setters stores its value, then recalculates
            // QuantityPerPallet before raising its own notification, so the QuantityPerPallet
            // change is raised first.
            set
            {
                Entity.QuantityPerBundle = value;
                _updateQuantityPerPallet();
                NotifyPropertyChanged(nameof(QuantityPerBundle));
            }
        }

        /// <summary>
        /// Vertical Bundles Per Pallet
        /// </summary>
        public int? VerticalBundlesPerPallet
        {
            get { return Entity.VerticalBundlesPerPallet; }
            // Vertical bundles are added on top of the layered bundles; a null count here is
            // treated as zero by the recalculation instead of clearing QuantityPerPallet.
            set
            {
                Entity.VerticalBundlesPerPallet = value;
                _updateQuantityPerPallet();
                NotifyPropertyChanged(nameof(VerticalBundlesPerPallet));
            }
        }

        /// <summary>
        /// Bundles Per Layer
        /// </summary>
        public int? BundlesPerLayer
        {
            get { return Entity.BundlesPerLayer; }
            set
            {
                Entity.BundlesPerLayer = value;
                _updateQuantityPerPallet();
                NotifyPropertyChanged(nameof(BundlesPerLayer));
            }
        }

        /// <summary>
        /// Layers Per Pallet
        /// </summary>
        public int? LayersPerPallet
        {
            get { return Entity.LayersPerPallet; }
            set
            {
                Entity.LayersPerPallet = value;
                _updateQuantityPerPallet();
                NotifyPropertyChanged(nameof(LayersPerPallet));
            }
        }

        /// <summary>
        /// Derives the pallet total as quantity per bundle × bundles per layer × layers per pallet,
        /// plus vertical bundles × quantity per bundle. Example: 10 per bundle, 4 bundles per
        /// layer, 5 layers and 2 vertical bundles give 10·4·5 + 2·10 = 220. When any of the three
        /// layered values is null or negative the total becomes null instead.
        /// </summary>
        private void _updateQuantityPerPallet()
        {
            if (Entity.QuantityPerBundle != null && Entity.BundlesPerLayer != null && Entity.LayersPerPallet != null && Entity.QuantityPerBundle >= 0 && Entity.BundlesPerLayer >= 0 && Entity.LayersPerPallet >= 0)
            {
                int? quantityPerPallet = Entity.QuantityPerBundle * Entity.BundlesPerLayer * Entity.LayersPerPallet;
                quantityPerPallet += (Entity.VerticalBundlesPerPallet ?? 0) * Entity.QuantityPerBundle;
                // Assigning through the property rather than Entity makes the recalculated total
                // raise its own change notification for bound controls.
                QuantityPerPallet = quantityPerPallet;
                return;
            }
            QuantityPerPallet = null;
        }

        /// <summary>
        /// QUantityPerPallet
        /// </summary>
        public int? QuantityPerPallet
        {
            get => Entity.QuantityPerPallet;
            // Stores the value directly with no check against the layout values, so a value typed
            // here stays until one of the four layout setters recalculates it.
            set
            {
                Entity.QuantityPerPallet = value;
                NotifyPropertyChanged(nameof(QuantityPerPallet));
            }
        }

        /// <summary>
        /// Is Palet Wrapped
        /// </summary>
        public bool IsPalletWrapped
        {
            get { return Entity.IsPalletWrapped; }
            // Turning wrapping off clears WrappingTypeId before the flag is stored; turning it on
            // keeps whatever wrapping type was already selected.
            set
            {
                /// <remarks>
                /// It was necessary to do this
                /// because the combo box of WrappingType was not being updated datacontext.
                /// </remarks>
                if (!value)
                {
                    Entity.WrappingTypeId = null;
                }
                Entity.IsPalletWrapped = value;
                NotifyPropertyChanged(nameof(IsPalletWrapped));
            }
        }

        /// <summary>
        /// Is Palet Strapped
        /// </summary>
        public bool IsPalletStrapped
        {
            get { return Entity.IsPalletStrapped; }
            // Turning strapping off clears StrappingTypeId before the flag is stored; turning it
            // on keeps whatever strapping type was already selected.
            set
            {
                /// <remarks>
                /// It was necessary to do this
                /// because the combo box of StrippingType was not being updated datacontext.
                /// </remarks>
                if (!value)
                {
                    Entity.StrappingTypeId = null;
                }
                Entity.IsPalletStrapped = value;
                NotifyPropertyChanged(nameof(IsPalletStrapped));
            }
        }

        /// <summary>
        /// Product Full Name
        /// </summary>
        public string ProductFullName
        {
            // Opens a new context and queries the product on every read, formatting it as code, a
            // dash and the first description, for example "P01 - Box". A product must exist for
            // Entity.ProductId, since the result is dereferenced.
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Product product = dbContext.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                    return product.Code + " - " + product.Description1;
                }
            }
        }

        /// <summary>
        /// Customer Full Name
        /// </summary>
        public string CustomerFullName
        {
            // Opens a new context on every read and formats the customer as code, a dash and the
            // first name, for example "C07 - Acme"; a customer must exist for Entity.CustomerId.
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Customer customer = dbContext.Customers.Where(x => x.Id == Entity.CustomerId).FirstOrDefault();
                    return customer.Code + " - " + customer.Name1;
                }
            }
        }

        /// <summary>
        /// Assemble Dynabom
        /// </summary>
        public static bool AssemblyMultiBom(int multiBomId, DynaTransformationProductTransactionModel multiBomProductTransactionModel, ObservableCollection<ViewModels.MultiBomComponentProductCollectionItemViewModel> multiBomComponentProductCollectionItemViewModels, int quantityToProduce, int quantityPerPallet, int udcNumber, ErpDatabaseContainer dbContext, int? productionOrderRowId, int? depositId)
        {
            // Resolves the keys the counter lookup needs: the ProductTransactions table, its
            // TransactionTypeId field and the transaction type id as text, used as the counter's
            // custom name. First throws if the table or field metadata is absent.
            var tableId = dbContext.Tables.Where(x => x.Name == "ProductTransactions").First().Id;
            var fieldId = dbContext.TableFields.AsNoTracking().Where(x => x.Name == "TransactionTypeId" && x.TableId == tableId).First().Id;
            var customName = multiBomProductTransactionModel.Entity.TransactionTypeId.ToString();

            var multiBomCounter = CountersViewModel.GetCounter(tableId, fieldId, customName, dbContext);
            var multiBomProductTransactionTypeCounter = DynaTransformationProductTransactionModel.GetCounterModel(multiBomProductTransactionModel.Entity, multiBomProductTransactionModel.TransactionTypeModel.Entity, multiBomCounter, dbContext);

            int counterId;
            // With a counter model the next code and its counter id become the document number;
            // without one the document number already on the entity is kept.
            if (multiBomProductTransactionTypeCounter != null)
            {
                multiBomProductTransactionModel.Entity.DocumentNumber = multiBomProductTransactionTypeCounter.GetNextAvailableCodeAndId(out counterId);
                multiBomProductTransactionModel.Entity.DocumentNumberCounterId = counterId;
            }

            var rowNumber = 1;
            // Iterates over a copy so rows can be removed while looping. Rows without pallets are
            // dropped from the transaction and from the context when tracked, and the rest are
            // renumbered in their current order; rows A (no pallets), B, C become B=1, C=2.
            foreach (var productTransactionRow in multiBomProductTransactionModel.Entity.ProductTransactionRows.ToList())
            {
                if (productTransactionRow.ProductTransactionRowPallets.Count == 0)
                {
                    multiBomProductTransactionModel.Entity.ProductTransactionRows.Remove(productTransactionRow);
                    /// It's not really required, but just in case that value is a property, we do the check
                    if (dbContext.Entry(productTransactionRow).State != EntityState.Detached)
                    {
                        dbContext.ProductTransactionRows.Remove(productTransactionRow);
                    }
                }
                else
                {
                    productTransactionRow.RowNumber = rowNumber;
                    rowNumber++;
                }
            }

            // Both lookups are untracked. First throws when multiBomId does not exist, and the
            // multi-bom's product is dereferenced right after, so it is required too.
            var multiBom = dbContext.MultiBoms.AsNoTracking().Where(x => x.Id == multiBomId).First();
            var product = dbContext.Products.AsNoTracking().Where(x => x.Id == multiBom.ProductId).FirstOrDefault();

            //Lot transformation zones can be suspended
            bool produceIsSuspended = DRUtils.GetProduceIsSuspended(depositId ?? multiBomProductTransactionModel.DepositId, null, dbContext);

            // The produced row copies descriptions, dimensions, units and tax data from the
            // multi-bom's product; missing dimensions become 0 and both main and alternative
            // quantity equal quantityToProduce. IsSuspended follows the deposit check above, which
            // prefers the depositId argument over the model's DepositId.
            var multiBomProductTransactionRow =new ProductTransactionRow
            {
                IsClosed = false,
                ProductionOrderRowId = productionOrderRowId,
                ProductId = product.Id,
                Description1 = product.Description1,
                Description2 = product.Description2,
                Description3 = product.Description3,
                Dimension1 = product.Dimension1 ?? 0,
                Dimension2 = product.Dimension2 ?? 0,
                Dimension3 = product.Dimension3 ?? 0,
                MainQuantity = quantityToProduce,
                MainMeasureUnitId = product.MainMeasureUnitId,
                AlternativeQuantity = quantityToProduce,
                AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
                UdcNumber = udcNumber,
                Grammage = product.Grammage,
                IsDeleted = false,
                ProductCategoryId = product.ProductCategoryId,
                VatId = product.VatId,
                ConaiId = product.ConaiId,
                ConaiWeight = product.ConaiWeight,
                IsPalletMovement = false,
                CreationDate = DateTime.Now,
                IsSuspended = produceIsSuspended
            };

            // The inbound location is taken from the deposit of the transaction entity, not from
            // the depositId argument: its DefaultInboundLocationId when set.
            var depositLocationId = dbContext.Deposits.Include("DepositLocations").AsNoTracking().Where(x => x.Id == multiBomProductTransactionModel.Entity.DepositId).First().DefaultInboundLocationId ?? 0;

            if (depositLocationId == 0)
            {
                // Without a default, the first non-deleted location of that deposit is used, and 0
                // when the deposit has none; First throws if the deposit itself is missing.
                depositLocationId = dbContext.Deposits.Include("DepositLocations").AsNoTracking().Where(x => x.Id == multiBomProductTransactionModel.Entity.DepositId).First().DepositLocations.Where(x => !x.IsDeleted).Select(x => x.Id).DefaultIfEmpty(0).First();
            }

            // LoadPallets creates UdcNumber pallets at that location and spreads the row quantity
            // over them before the row joins the transaction.
            LoadPallets(multiBomProductTransactionRow, depositLocationId, quantityPerPallet);
            multiBomProductTransactionModel.Entity.ProductTransactionRows.Add(multiBomProductTransactionRow);
            // After the append, IndexOf plus one numbers the new row right after the renumbered
            // rows; with two kept rows it becomes 3.
            multiBomProductTransactionRow.RowNumber = multiBomProductTransactionModel.Entity.ProductTransactionRows.IndexOf(multiBomProductTransactionRow) + 1;
            dbContext.ProductTransactions.Add(multiBomProductTransactionModel.Entity);
            // The first save inserts the transaction, its rows, pallets and links so that every
            // pallet gets an id; the SSCC codes are built from those ids, which is why they are
            // written only afterwards in a second save.
            var result = dbContext.SaveChanges();
            // The assembly continues only when the first save reports at least one affected entry.
            // The method returns true only if the second save does too.
            if (result > 0)
            {
                foreach (var multiBomAssemblerProductTransactionRow in multiBomProductTransactionModel.Entity.ProductTransactionRows)
                {
                    // Rows with a non-negative main quantity code their pallets through the row's
                    // own link collection.
                    if (multiBomAssemblerProductTransactionRow.MainQuantity >= 0)
                    {
                        // Only pallets still carrying the empty SSCC set by LoadPallets are coded;
                        // each SSCC is built from the pallet id and copied into Barcode, so both
                        // fields hold the same value.
                        foreach (var productTransactionRowPallet in multiBomAssemblerProductTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted && x.Pallet.Sscc == string.Empty))
                        {
                            productTransactionRowPallet.Pallet.Sscc = Utility.BuildSscc(productTransactionRowPallet.PalletId, false);
                            productTransactionRowPallet.Pallet.Barcode = productTransactionRowPallet.Pallet.Sscc;
                        }
                    }
                    else
                    {
                        // Negative-quantity rows take this branch. When the row points to a
                        // production order row whose total stock across deposits is 0 and that row
                        // is closed, the sales order row with the same row number, in the order
                        // whose id equals ProductionOrderId, is closed too.
                        if (!multiBomAssemblerProductTransactionRow.ProductionOrderRowId.IsNullOrZero())
                        {
                            var productionOrderRowModel = new ProductionOrderRowModel(multiBomAssemblerProductTransactionRow.ProductionOrderRowId.Value, dbContext);
                            if (productionOrderRowModel.StocksReportTotalDepositsStock == 0)
                            {
                                var anotherProductionOrderRow = dbContext.SalesOrderRows.Where(x => !x.IsDeleted && x.RowNumber == productionOrderRowModel.Entity.RowNumber && x.SalesOrderId == productionOrderRowModel.Entity.ProductionOrderId).FirstOrDefault();
                                if (anotherProductionOrderRow != null && productionOrderRowModel.Entity.IsClosed)
                                {
                                    anotherProductionOrderRow.IsClosed = true;
                                }
                            }
                        }

                        // Pallets of negative rows are found by querying those whose inbound row
                        // is this row and whose SSCC is still empty, instead of walking the row's
                        // link collection; each gets the same SSCC and barcode treatment.
                        foreach (var pallet in dbContext.Pallets.Where(x => x.InboundProductTransactionRowId == multiBomAssemblerProductTransactionRow.Id && x.Sscc == string.Empty && !x.IsDeleted))
                        {
                            pallet.Sscc = Utility.BuildSscc(pallet.Id, false);
                            pallet.Barcode = pallet.Sscc;
                        }
                    }

                }

                // This save writes the SSCCs, barcodes and any sales order row closed above.
                result = dbContext.SaveChanges();
                if (result > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Load a dynabom pallets
        /// </summary>
        public static void LoadPallets(ProductTransactionRow multiBomProductTransactionRow, int depositLocationId, int quantityPerPallet)
        {
            // Creates one pallet and one row-pallet link per UdcNumber, so a count of zero or less
            // creates none. Pallets are tied to the row through navigation properties because the
            // row has no id yet, and start with empty SSCC and barcode, the marker
            // AssemblyMultiBom uses to code them after saving.
            for (var i = 0; i < multiBomProductTransactionRow.UdcNumber; i++)
            {
                var pallet = new Pallet
                {
                    Sscc = string.Empty,
                    Barcode = string.Empty,
                    ProductId = multiBomProductTransactionRow.ProductId,
                    InboundProductTransactionRow = multiBomProductTransactionRow,
                    ProductionOrderRowId = multiBomProductTransactionRow.ProductionOrderRowId,
                    OriginalProductionOrderRowId = multiBomProductTransactionRow.ProductionOrderRowId,
                    CertificationId = multiBomProductTransactionRow.CertificationId,
                    DepositLocationId = depositLocationId
                };
                var productTransactionRowPallet = new ProductTransactionRowPallet
                {
                    ProductTransactionRow = multiBomProductTransactionRow,
                    Pallet = pallet
                };
                multiBomProductTransactionRow.ProductTransactionRowPallets.Add(productTransactionRowPallet);
            }
            // Quantities are assigned only after all pallets exist, since the split needs the last
            // non-deleted pallet.
            LoadPalletsQuantities(multiBomProductTransactionRow, quantityPerPallet);
        }

        /// <summary>
        /// Calculate the quantity to each multiBomProductTransactionRow's pallet
        /// </summary>
        public static void LoadPalletsQuantities(ProductTransactionRow multiBomProductTransactionRow, int quantityPerPallet)
        {
            // Returns without changes when no link is left undeleted; this includes a row with no
            // links at all, because All is true on an empty sequence, and it keeps the Last call
            // below from running on nothing.
            if (multiBomProductTransactionRow.ProductTransactionRowPallets.All(x => x.IsDeleted))
            {
                return;
            }

            var autoQuantityPerPallet = (decimal)quantityPerPallet;

            // The excess is what UdcNumber full pallets would hold beyond MainQuantity; it can be
            // negative when MainQuantity is larger.
            var totalExceed = (quantityPerPallet * multiBomProductTransactionRow.UdcNumber) - multiBomProductTransactionRow.MainQuantity;

            // Every non-deleted pallet and its link first get the full per-pallet quantity.
            foreach (var ptr in multiBomProductTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted))
            {
                ptr.Quantity = autoQuantityPerPallet;
                ptr.Pallet.Quantity = autoQuantityPerPallet;
            }

            // Only the last non-deleted pallet absorbs the difference, clamped at 0. Example: 100
            // per pallet, 3 pallets and a main quantity of 250 give an excess of 50 and pallets of
            // 100, 100, 50. With 350 the excess is -50 and the last pallet gets 150; with 150 the
            // last gets 0 while the others keep 100.
            var lastPallet = multiBomProductTransactionRow.ProductTransactionRowPallets.Last(x => !x.IsDeleted);
            lastPallet.Quantity = Math.Max(autoQuantityPerPallet - totalExceed, 0);
            lastPallet.Pallet.Quantity = Math.Max(autoQuantityPerPallet - totalExceed, 0);
        }

        /// <summary>
        /// Holds the bom of the multi-bom's product; assigning it notifies only BomModel, so
        /// InitializeBomModel raises IsForcedFirstProduction itself afterwards.
        /// </summary>
        BomModel _bomModel;
        /// <summary>
        /// Bom model
        /// </summary>
        public BomModel BomModel
        {
            get
            {
                return _bomModel;
            }
            set
            {
                _bomModel = value;
                NotifyPropertyChanged(nameof(BomModel));
            }
        }

        /// <summary>
        /// Production Quality Id
        /// </summary>
        public int? ProductionQualityId
        {
            get
            {
                // Reads through BomModel, so it needs InitializeBomModel to have run first.
                return BomModel.ProductionQualityId;
            }
            set
            {
                // A null value is stored as 0.
                BomModel.ProductionQualityId = value.GetValueOrDefault();
                NotifyPropertyChanged(nameof(ProductionQualityId));
            }
        }

        /// <summary>
        /// Request Quality Id
        /// </summary>
        public int? RequestQualityId
        {
            get
            {
                return BomModel.RequestQualityId;
            }
            set
            {
                // A null value is stored as 0. For a non-zero id the quality is loaded with First,
                // so it must exist, and when it names a production quality ProductionQualityId is
                // set through its property, raising that change before this one.
                BomModel.RequestQualityId = value.GetValueOrDefault();
                if (!((int?)BomModel.RequestQualityId).IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var quality = dbContext.Qualities.Where(x => x.Id == BomModel.RequestQualityId).First();
                        if (!quality.ProductionQualityId.IsNullOrZero())
                        {
                            ProductionQualityId = quality.ProductionQualityId.Value;
                        }
                    }
                }
                NotifyPropertyChanged(nameof(RequestQualityId));
            }
        }

        /// <summary>
        /// Sheet Width
        /// </summary>
        public int SheetWidth
        {
            get
            {
                // Width is a straight pass-through to BomModel.
                return BomModel.SheetWidth;
            }
            set
            {
                BomModel.SheetWidth = value;
                NotifyPropertyChanged(nameof(SheetWidth));
            }
        }

        /// <summary>
        /// Sheet Length
        /// </summary>
        public int SheetLength
        {
            get
            {
                // Reads come from BomModel.ParsedSheetLength, while the setter writes
                // BomModel.SheetLength.
                return BomModel.ParsedSheetLength;
            }
            set
            {
                BomModel.SheetLength = value;
                NotifyPropertyChanged(nameof(SheetLength));
            }
        }

        /// <summary>
        /// Bom Certification
        /// </summary>
        public int? CertificationId
        {
            get
            {
                // Certification and declaration are kept on the bom detail, not on the multi-bom
                // entity.
                return BomModel.Entity.BomDetail.CertificationId;
            }
            set
            {
                BomModel.Entity.BomDetail.CertificationId = value;
                NotifyPropertyChanged(nameof(CertificationId));
            }
        }

        /// <summary>
        /// Bom Declaration
        /// </summary>
        public int? DeclarationId
        {
            get
            {
                return BomModel.Entity.BomDetail.DeclarationId;
            }
            set
            {
                BomModel.Entity.BomDetail.DeclarationId = value;
                NotifyPropertyChanged(nameof(DeclarationId));
            }
        }

        /// <summary>
        /// Bom Dimension1
        /// </summary>
        public int Dimension1
        {
            get
            {
                return BomModel.Entity.BomDetail.BoxWidth;
            }
            // Dimension1 maps to the box width; setting it writes the same value to both the outer
            // and the internal width.
            set
            {
                BomModel.Entity.BomDetail.BoxWidth = value;
                BomModel.Entity.BomDetail.BoxInternalWidth = value;
                NotifyPropertyChanged(nameof(Dimension1));
            }
        }

        /// <summary>
        /// Bom Dimension2
        /// </summary>
        public int Dimension2
        {
            get
            {
                return BomModel.Entity.BomDetail.BoxLength;
            }
            // Dimension2 maps to the box length; setting it writes the same value to both the
            // outer and the internal length.
            set
            {
                BomModel.Entity.BomDetail.BoxLength = value;
                BomModel.Entity.BomDetail.BoxInternalLength = value;
                NotifyPropertyChanged(nameof(Dimension2));
            }
        }

        /// <summary>
        /// Bom Dimension3
        /// </summary>
        public int Dimension3
        {
            get
            {
                return BomModel.Entity.BomDetail.BoxHeight;
            }
            // Dimension3 maps to the box height; setting it writes the same value to both the
            // outer and the internal height.
            set
            {
                BomModel.Entity.BomDetail.BoxHeight = value;
                BomModel.Entity.BomDetail.BoxInternalHeight = value;
                NotifyPropertyChanged(nameof(Dimension3));
            }
        }

        /// <summary>
        /// Exist a Bom Counter 
        /// </summary>
        public bool ExistBomCounterModel(ErpDatabaseContainer dbContext, int? productGroupId = null, int? type = null)
        {
            // True exactly when GetBomCounterModel finds a counter; each call repeats the lookups,
            // so SetMultiBomCode resolves the counter twice.
            var bomCounterModel = this.GetBomCounterModel(dbContext, productGroupId, type);
            if (bomCounterModel != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get a Bom Counter Model
        /// </summary>
        public CounterModel GetBomCounterModel(ErpDatabaseContainer dbContext, int? productGroupId = null, int? type = null)
        {
            // The product group is chosen in order: a non-zero productGroupId argument, else
            // ProductGroupIdOut of BomModel's last dynamic routing, else the first non-deleted
            // group whose material is a finished good, or 0 when none exists. Example: an argument
            // of 7 wins over a routing group of 3.
            var productGroupInfo = BomModel?.LastBomRoutingDynamic?.ProductGroupIdOut ?? 0;

            if (!productGroupId.IsNullOrZero())
            {
                productGroupInfo = productGroupId.Value;
            }

            if (((int?)productGroupInfo).IsNullOrZero())
            {
                var productTypeId = ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                productGroupInfo = dbContext.ProductGroups.Where(x =>
                x.Material.ProductTypeId == productTypeId).Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            }

            // The counter depends on the multi-bom's status, the type (0 when none is given) and
            // the chosen group.
            var bomCounterModel = BomModel._getCounterModel(Entity.BomStatusId, type ?? 0, productGroupInfo, dbContext);
            return bomCounterModel;

        }

        /// <summary>
        /// Exist a MultiBom Counter Model
        /// </summary>
        public bool ExistMultiBomCounterModel(ErpDatabaseContainer dbContext)
        {
            var multiBomCounterModel = this.GetMultiBomCounterModel(dbContext);
            if (multiBomCounterModel != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a MutiBom Counter Model
        /// </summary>
        public CounterModel GetMultiBomCounterModel(ErpDatabaseContainer dbContext)
        {
            // First throws when no "MultiBoms" table entry exists; the counter found for that
            // table is returned, or null when there is none.
            var tableId = dbContext.Tables.Where(x => x.Name == "MultiBoms").First().Id;
            var multiBomCounter = CountersViewModel.GetCounter(tableId, dbContext);
            if (multiBomCounter != null)
            {
                return multiBomCounter;
            }

            return null;
        }

        /// <summary>
        /// Chooses the MultiBom assembly type
        /// </summary>
        public async Task<MultiBomAssemblyType> ChooseMultiBomAssemblyType(DynaWindow dynaWindow)
        {
            // ChooseByProduct asks the user, Internal is returned directly, and every other
            // assembly type yields External.
            if (Entity.AssemblyType == ComboBoxItems.MultiBomAssemblyTypes.ChooseByProduct)
            {
                // The affirmative button carries the Internal label and the negative one the
                // External label, both looked up from resources by enum name.
                var mySettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("MultiBomAssemblyTypeEnum."+Enum.GetName(typeof(MultiBomAssemblyType), MultiBomAssemblyType.Internal)),
                    NegativeButtonText = App.Resources.GetByKey("MultiBomAssemblyTypeEnum."+Enum.GetName(typeof(MultiBomAssemblyType), MultiBomAssemblyType.External)),
                };

                string dialogTitle = App.Resources.GetByKey("MultiBom.AssemblyType.Properties.label") + " " + App.Resources.GetByKey("Entities.Default.Properties.MultiBom.Label");
                var multiBomtAssemblyTypeChoosenResult = await DialogManager.ShowMessageAsync(dynaWindow, dialogTitle, String.Empty, MessageDialogStyle.AffirmativeAndNegative, mySettings);
                // Any result other than affirmative, including a dismissed dialog, maps to
                // External.
                switch (multiBomtAssemblyTypeChoosenResult)
                {
                    case MessageDialogResult.Affirmative:
                        return MultiBomAssemblyType.Internal;
                    default:
                        return MultiBomAssemblyType.External;
                }
            }
            else if (Entity.AssemblyType == ComboBoxItems.MultiBomAssemblyTypes.Internal)
            {
                return MultiBomAssemblyType.Internal;
            }
            else
            {
                return MultiBomAssemblyType.External;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiBomModel"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is used to create a new instance of the <see cref="MultiBomModel"/> class
        /// with default values.
        /// </remarks>
        public MultiBomModel() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiBomModel"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is used to create a new instance of the <see cref="MultiBomModel"/> class
        /// with the specified bom ID and database context.
        /// </remarks>
        /// <param name="MultiBomId">The ID of the multi-bom.</param>
        /// <param name="dbContext">The database context.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        public MultiBomModel(int MultiBomId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(MultiBomId, dbContext, defaultIncludes) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiBomModel"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is used to create a new instance of the <see cref="MultiBomModel"/> class
        /// with the specified multi-bom entity.
        /// </remarks>
        /// <param name="entity">The multi-bom entity.</param>
        public MultiBomModel(MultiBom entity = null) : base(entity ?? new MultiBom()) { }

        /// <summary>
        /// Instance BomModel
        /// </summary>
        public void InitializeBomModel(ErpDatabaseContainer dbContext)
        {
            // Finds the first bom for the multi-bom's product; when there is none, FirstOrDefault
            // over int ids yields 0.
            var bomId = dbContext.Boms.Where(x => x.ProductId == Entity.ProductId).Select(x => x.Id).FirstOrDefault();
            Bom bom = null;

            if (!((int?)bomId).IsNullOrZero())
            {
                // The bom is reloaded with BomModel.DefaultEditIncludes through the caller's
                // context, so the related data BomModel edits is loaded and tracked there.
                var query = dbContext.Boms.AsQueryable();
                foreach (var include in BomModel.DefaultEditIncludes)
                {
                    query = query.Include(include);
                }
                query = query.Where(x => x.Id == bomId);
                bom = query.FirstOrDefault();
            }
            else
            {
                // Without an existing bom a new one is created, so BomModel is never left null
                // after this method.
                bom = new Bom();
            }
            BomModel = new BomModel(bom);

            // An existing bom gets its quality properties initialized from its data; a new bom
            // instead hands its detail's default status to the multi-bom and is marked as a
            // MultiBom bom.
            if (!bom.IsNew)
            {
                _bomModel._initQualityProperties();
            }
            else
            {
                Entity.BomStatusId = _bomModel.Entity.BomDetail.BomStatusId;
                _bomModel.Entity.Type = ComboBoxItems.BomTypes.MultiBom;
            }

            // IsForcedFirstProduction reads through BomModel, so its binding is refreshed once the
            // model is in place.
            NotifyPropertyChanged(nameof(IsForcedFirstProduction));
        }

        /// <summary>
        /// Gets an entity
        /// </summary>
        public override MultiBom GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Uses its own short-lived context, applies the includes in order and loads without
            // tracking, so the returned entity is detached; null is returned when the id is not
            // found.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var multiBoms = dbContext.MultiBoms.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        multiBoms = multiBoms.Include(include);
                    }
                }
                return multiBoms.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets a set of entities
        /// </summary>
        public override IEnumerable<MultiBom> GetEntities(System.Linq.Expressions.Expression<Func<MultiBom, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var collection = dbContext.MultiBoms.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        collection = collection.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; returning the query itself
                // would execute after the context is gone.
                return collection.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Saves a entity in the DataBase
        /// </summary>
        public override MultiBom Save(ErpDatabaseContainer dbContext)
        {
            // The literal "#######" code triggers counter-based numbering. This has to precede the
            // group step, because _updateGroupBom derives group codes from Entity.Code and
            // _updateBomFromMultiBom copies it onto the bom; when no counter applies the code
            // stays unchanged.
            if (Entity.Code == "#######")
            {
                SetMultiBomCode(dbContext);
            }
            // Group boms are built and saved first, so each assembly has a bom when later steps
            // read it.
            _buildAndSaveGroups(dbContext);
            // This step uses its own context, so the products it creates or links are saved
            // independently of the final SaveChanges.
            this._manageAndSaveAdditionalComponentsProducts();
            // The multi-bom's bom is updated and saved through this context, and its product id is
            // copied back so the multi-bom points at that product.
            var bomProductId = _buildAndSaveBom(dbContext, out Bom savedBom);
            Entity.ProductId = bomProductId;

            // Copies the first-production flags onto the detail of each non-deleted component's
            // bom; the tracked details are written by the final SaveChanges.
            foreach (var multiBomComponent in Entity.MultiBomComponents.Where(x => !x.IsDeleted))
            {
                var bomDetails = dbContext.BomDetails.Where(x => x.BomId == multiBomComponent.BomId).FirstOrDefault();
                if (bomDetails != null)
                {
                    bomDetails.IsFirstProduction = BomModel.Entity.BomDetail.IsFirstProduction;
                    bomDetails.IsForcedFirstProduction = BomModel.Entity.BomDetail.IsForcedFirstProduction;
                }
            }

            // The same flags go to the detail of each non-deleted assembly's group bom.
            foreach (var multiBomAssembly in Entity.MultiBomAssemblies.Where(x => !x.IsDeleted))
            {
                var bomDetails = dbContext.BomDetails.Where(x => x.BomId == multiBomAssembly.BomId).FirstOrDefault();
                if (bomDetails != null)
                {
                    bomDetails.IsFirstProduction = BomModel.Entity.BomDetail.IsFirstProduction;
                    bomDetails.IsForcedFirstProduction = BomModel.Entity.BomDetail.IsForcedFirstProduction;
                }
            }

            // Add is called only when this context does not track the entity, marking it and its
            // reachable graph as Added.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.MultiBoms.Add(Entity);
            }

            var result = dbContext.SaveChanges();
            // Returns the entity only when SaveChanges reports at least one affected entry,
            // otherwise null.
            if (result > 0)
            {
                return Entity;
            }
            return null;
        }

        /// <summary>
        /// Manage And Save Additional Components Products
        /// </summary>
        private void _manageAndSaveAdditionalComponentsProducts()
        {
            // Opens a context separate from Save's, and each linked or created product is saved
            // inside the static overload through this context.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lists are copied with ToList before iterating, over non-deleted assemblies and
                // their non-deleted rows.
                foreach (MultiBomAssembly multibomAssembly in Entity.MultiBomAssemblies.Where(x => !x.IsDeleted).ToList())
                {
                    foreach (var multiBomAssemblyRow in multibomAssembly.MultiBomAssemblyRows.Where(x => !x.IsDeleted).ToList())
                    {
                        MultiBomModel._manageAndSaveAdditionalComponentsProducts(dbContext, multiBomAssemblyRow);
                    }
                }
            }
        }

        /// <summary>
        /// Manage And Save Additional Components Products
        /// </summary>
        public static void _manageAndSaveAdditionalComponentsProducts(ErpDatabaseContainer dbContext, MultiBomAssemblyRow multiBomAssemblyRow)
        {
            /// _additional components should not be added to an existing product.
            /// A new Product should be created for them.
         
            var bom = dbContext.Boms.Where(x => x.ProductId == multiBomAssemblyRow.ProductId).FirstOrDefault();
            // Tries in order: an existing link on the product, the semifinished component of the
            // bom's last routing, a product in the semifinished group that carries the bom code,
            // and finally a new product. It stops without changes when the row's product has no
            // bom.
            if (bom == null)
            {
                return;
            }

            // The product is loaded untracked on purpose: this instance is later turned into a new
            // product by resetting its Id.
            var product = dbContext.Products.AsNoTracking().Where(x => x.Id == bom.ProductId).FirstOrDefault();
            if (product == null)
            {
                return;
            }

            // A product that already has a linked assembly-row product is left as it is.
            if (!product.MultiBomAssemblyRowProductId.IsNullOrZero())
            {
                return;
            }

            // Picks the routed component with the highest routing Sequence whose product differs
            // from the bom's own product, keeping its routing sequence for the next query.
            var productGroupInfo = dbContext.BomComponents.Where(x => x.BomId == bom.Id).Where(x => !x.IsDeleted).Where(x => x.BomRoutingId != null).Where(x => x.ProductId != bom.ProductId).Select(x => new { x.BomRouting.RoutingSequence, x.BomRouting.Sequence, x.Product.ProductGroup.Material.ProductTypeId }).OrderByDescending(x => x.Sequence).FirstOrDefault();

            var productTypeId = ComboBoxItems.ProductGroupProductTypes.SemifinishedPieces;
            // This is the tracked instance of the same product; links are written on it, not on
            // the untracked copy.
            var productTypeProduct = dbContext.Products.Where(x => x.Id == bom.ProductId).FirstOrDefault();

            if (productGroupInfo != null)
            {
                // Among semifinished-pieces components in that same routing sequence, the one with
                // the highest Sequence is taken.
                var originComponentProducts = dbContext.BomComponents.Where(x => x.BomId == bom.Id).Where(x => !x.IsDeleted).Where(x => x.BomRoutingId != null).Where(x => x.Product.ProductGroup.Material.ProductTypeId == productTypeId).Where(x => x.BomRouting.RoutingSequence == productGroupInfo.RoutingSequence).Select(x => new { x.BomRouting.Sequence, x.ProductId }).OrderByDescending(x => x.Sequence).FirstOrDefault();

                // A missing result counts as no match; a component with a product becomes the link
                // and the method stops.
                if (!originComponentProducts?.ProductId.IsNullOrZero() ?? false)
                {
                    productTypeProduct.MultiBomAssemblyRowProductId = originComponentProducts.ProductId.Value;
                    dbContext.SaveChanges();
                    return;
                }
            }

            // Uses the first non-deleted group whose material is semifinished pieces; without one
            // nothing is linked.
            var productGroup = dbContext.ProductGroups.Where(x => x.Material.ProductTypeId == productTypeId).Where(x => !x.IsDeleted).FirstOrDefault();

            if (productGroup == null)
            {
                return;
            }
            // Collects the product ids of the bom's non-deleted components to tell components
            // apart from other products.
            var bomComponentProducts = dbContext.BomComponents.Where(x => x.BomId == bom.Id).Where(x => !x.IsDeleted).Where(x => x.ProductId != null).Select(x => x.ProductId.Value).ToList();

            /// This product must match the following criteria:
            var product1 = dbContext.Products.Where(x => x.ProductGroupId == productGroup.Id && !bomComponentProducts.Contains(x.Id) && !x.IsDeleted && x.Code == bom.Code).Select(x => x.Id).FirstOrDefault();
            // A product in that group that is not a component and whose code equals the bom code
            // becomes the link; 0 from FirstOrDefault means none was found.
            if (!((int?)product1).IsNullOrZero())
            {
                productTypeProduct.MultiBomAssemblyRowProductId = product1;
                dbContext.SaveChanges();
                return;
            }

            // When a component product in that group already carries the bom code, the new
            // product's code gets an "S" suffix, for example "P100" becomes "P100S".
            var hasProductGroupProduct = dbContext.Products.Where(x => x.ProductGroupId == productGroup.Id && bomComponentProducts.Contains(x.Id) && !x.IsDeleted && x.Code == bom.Code).Select(x => x.Id).Any();

            // Resetting Id on the untracked copy makes Add insert a new product and leaves the
            // original row untouched; the group and both measure units come from the semifinished
            // group, and the link is set by navigation so its key is filled on save.
            product.Id = 0;
            product.Code = hasProductGroupProduct ? product.Code + "S" : product.Code;
            product.ProductGroupId = productGroup.Id;
            product.MainMeasureUnitId = productGroup.MainMeasureUnitId;
            product.AlternativeMeasureUnitId = productGroup.AlternativeMeasureUnitId;
            dbContext.Products.Add(product);
            productTypeProduct.MultiBomAssemblyRowProduct = product;
            dbContext.SaveChanges();
        }

        /// <summary>
        /// Gets an info about the existing of other multibo with same families
        /// </summary>
        /// <returns>true if exists the multibom with same families otherwise returns false</returns>
        public bool IsPairedMultiBom
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // True when the bom of the multi-bom's product has a production quality that
                    // is set and is not KIT. First throws unless a "KIT" quality and that bom both
                    // exist.
                    var kitQualityId = dbContext.Qualities.Where(x => x.Description == "KIT").First().Id;
                    var bomdetail = dbContext.Boms.Where(x => x.ProductId == Entity.ProductId).Select(X => X.BomDetail).First();
                    if (!((int?)bomdetail.ProductionQualityId).IsNullOrZero() && bomdetail.ProductionQualityId != kitQualityId)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Build and save
        /// </summary>
        private int _buildAndSaveBom(ErpDatabaseContainer dbContext, out Bom savedBom)
        {
            // The bom is refreshed from the multi-bom before it is saved, so the save writes the
            // copied code, totals and palletization.
            _updateBomFromMultiBom(dbContext);
            savedBom = BomModel.Save(dbContext);
            // Returns the product id the bom holds after saving.
            return BomModel.Entity.ProductId;
        }

        /// <summary>
        /// Update code and name bom
        /// </summary>
        private void _updateBomFromMultiBom(ErpDatabaseContainer dbContext)
        {
            BomModel.Entity.Type = ComboBoxItems.BomTypes.MultiBom;

            // A missing or KIT production quality treats the multi-bom as a kit: both qualities
            // become KIT, the sheet is 100 by 100 and availability is NotManaged. Any other
            // quality only switches availability to Purchased.
            var kitQualityId = dbContext.Qualities.Where(x => x.Description == "KIT").First().Id;
            if (ProductionQualityId.IsNullOrZero() || ProductionQualityId == kitQualityId)
            {
                this.BomModel.RequestQualityId = kitQualityId;
                this.BomModel.ProductionQualityId = kitQualityId;
                this.BomModel.Entity.BomDetail.SheetLength = 100;
                this.BomModel.Entity.BomDetail.SheetWidth = 100;
                this.BomModel.Entity.BomDetail.SheetAvailabilityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:NotManaged");
            }
            else
            {
                this.BomModel.Entity.BomDetail.SheetAvailabilityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:Purchased");
            }
            // Customer and code of the bom follow the multi-bom on every save.
            this.BomModel.Entity.CustomerId = this.Entity.CustomerId;

            this.BomModel.Entity.Code = this.Entity.Code;

            // A status change is recorded only when the latest non-deleted history entry, by
            // highest Id, is missing or holds another status, so re-saving with the same status
            // adds no entry; without a session the user id is 0.
            var lastBomStatusHistory = BomModel.Entity.BomDetail.BomStatusesHistory.Where(x => !x.IsDeleted).OrderByDescending(x => x.Id).FirstOrDefault();
            if (lastBomStatusHistory == null || lastBomStatusHistory.BomStatusId != this.Entity.BomStatusId)
            {
                BomModel.Entity.BomDetail.ChangeStatus(this.Entity.BomStatusId, SessionHandler.CurrentSession?.UserId ?? 0);
            }

            if (ProductionQualityId.IsNullOrZero() || ProductionQualityId == kitQualityId)
            {
                // Kit totals add up each component bom's GrossM2Unit, M2Unit and ConaiWeight times
                // its Ratio; ratios 2 and 1 with GrossM2Unit 0.5 and 0.3 give 1.3. The ConaiId is
                // taken from the first detail that supplies a non-zero one, and components without
                // a non-deleted detail are skipped.
                var grossM2Unit = 0m;
                var m2Unit = 0m;
                var conaiWeight = 0m;
                int? conaiId = 0;

                foreach (MultiBomComponent multiBomComponent in this.Entity.MultiBomComponents.Where(x => !x.IsDeleted).ToList())
                {
                    var bomDetail = dbContext.BomDetails.Where(x => x.BomId == multiBomComponent.BomId && !x.IsDeleted).FirstOrDefault();
                    if (bomDetail != null)
                    {
                        if (conaiId.IsNullOrZero())
                        {
                            conaiId = bomDetail.ConaiId;
                        }
                        grossM2Unit += bomDetail.GrossM2Unit * multiBomComponent.Ratio;
                        m2Unit += bomDetail.M2Unit * multiBomComponent.Ratio;
                        conaiWeight += bomDetail.ConaiWeight * multiBomComponent.Ratio;
                    }
                }

                Entity.ConaiWeight = conaiWeight;
                Entity.ConaiId = conaiId;

                BomModel.Entity.BomDetail.ConaiId = Entity.ConaiId;
                BomModel.Entity.BomDetail.ConaiWeight = Entity.ConaiWeight;
                BomModel.Entity.BomDetail.M2Unit = m2Unit;
                BomModel.Entity.BomDetail.GrossM2Unit = grossM2Unit;
            }
            else
            {
                // For other qualities the weight sums each component's production-quality grammage
                // times Ratio plus the bom's own ProductionQualityTotalGrammage; after
                // SetGrossM2Unit the stored weight is GrossM2Unit times that sum. Example:
                // grammages 200 and 150 with ratios 1 and 2 plus 300 give 800, and a GrossM2Unit
                // of 0.5 gives 400.
                var conaiWeight = 0m;
                int? conaiId = 0;
                foreach (MultiBomComponent multiBomComponent in this.Entity.MultiBomComponents.Where(x => !x.IsDeleted).ToList())
                {
                    var bomDetail = dbContext.BomDetails.Where(x => x.BomId == multiBomComponent.BomId && !x.IsDeleted).FirstOrDefault();
                    if (bomDetail != null)
                    {
                        if (conaiId.IsNullOrZero())
                        {
                            conaiId = bomDetail.ConaiId;
                        }

                        var multibomComponentSemiFinishedProductGrammage = QualityModel.GetGrammage(bomDetail.ProductionQualityId, bomDetail.ProductionQualityProductId);
                        conaiWeight += multibomComponentSemiFinishedProductGrammage * multiBomComponent.Ratio;
                    }
                }
                conaiWeight += BomModel.ProductionQualityTotalGrammage;
                decimal grossM2Unit = 0;
                BomModel.SetGrossM2Unit();
                grossM2Unit = BomModel.Entity.BomDetail.GrossM2Unit * conaiWeight;
                Entity.ConaiWeight = grossM2Unit;
                Entity.ConaiId = conaiId;

                BomModel.Entity.BomDetail.ConaiId = Entity.ConaiId;
                BomModel.Entity.BomDetail.ConaiWeight = Entity.ConaiWeight;
                // In this branch M2Unit is set equal to the recalculated GrossM2Unit.
                BomModel.Entity.BomDetail.M2Unit = BomModel.Entity.BomDetail.GrossM2Unit;
            }

            // Palletization goes to the routing with the highest Sequence among non-deleted
            // components that have a routing; First throws when there is none, so the bom needs at
            // least one routed component before saving.
            var bomRouting = this.BomModel.Entity.BomComponents.Where(x => !x.IsDeleted).Where(x => x.BomRouting != null).Select(x => x.BomRouting).OrderByDescending(x => x.Sequence).First();

            bomRouting.QuantityPerBundle = this.Entity.QuantityPerBundle;
            bomRouting.BundlesPerLayer = this.Entity.BundlesPerLayer;
            bomRouting.LayersPerPallet = this.Entity.LayersPerPallet;
            bomRouting.VerticalBundlesPerPallet = this.Entity.VerticalBundlesPerPallet;
            bomRouting.QuantityPerPallet = this.Entity.QuantityPerPallet;
            bomRouting.PalletTypeId = this.Entity.PalletTypeId;
            bomRouting.IsPalletStrapped = this.Entity.IsPalletStrapped;
            bomRouting.IsPalletWrapped = this.Entity.IsPalletWrapped;
            bomRouting.WrappingTypeId = this.Entity.WrappingTypeId;
            bomRouting.StrappingTypeId = this.Entity.StrappingTypeId;
            bomRouting.PalletSchema = this.Entity.PalletSchema;
            bomRouting.PalletOverallWidth = this.Entity.PalletOverallWidth;
            bomRouting.PalletOverallLength = this.Entity.PalletOverallLength;
            bomRouting.PalletOverallHeight = (int?)this.Entity.PalletOverallHeight;
        }

        /// <summary>
        /// Build and save group
        /// </summary>
        private void _buildAndSaveGroups(ErpDatabaseContainer dbContext)
        {
            // Assemblies without a bom get a group bom built, which is then reloaded with the edit
            // includes into Save's context so later passes work on entities that context tracks.
            foreach (var multiBomAssembly in Entity.MultiBomAssemblies.Where(x => !x.IsDeleted))
            {
                if (multiBomAssembly.BomId.IsNullOrZero())
                {
                    _buildGroupBom(multiBomAssembly);
                    var query = dbContext.Boms.AsQueryable();
                    foreach (var include in BomModel.DefaultEditIncludes)
                    {
                        query = query.Include(include);
                    }
                    multiBomAssembly.Bom = query.Where(x => x.Id == multiBomAssembly.BomId).FirstOrDefault();
                }
            }

            // Every group bom is sanitized before any is updated; a freshly built group therefore
            // goes through _updateGroupBom twice, once when built and once in the last pass. Each
            // wrapping BomModel is disposed after use.
            foreach (var multiBomAssembly in Entity.MultiBomAssemblies.Where(x => !x.IsDeleted))
            {
                using (var bomModel = new BomModel(multiBomAssembly.Bom))
                {
                    bomModel.Sanitize(dbContext);
                }
            }

            foreach (var multiBomAssembly in Entity.MultiBomAssemblies.Where(x => !x.IsDeleted))
            {
                using (var bomModel = new BomModel(multiBomAssembly.Bom))
                {
                    _updateGroupBom(bomModel, multiBomAssembly, dbContext);
                }
            }
        }

        /// <summary>
        /// Build a multiBomAssembly
        /// </summary>
        private void _buildGroupBom(MultiBomAssembly multiBomAssembly)
        {
            // The group bom is created and saved through this short-lived context, passed on to
            // _updateGroupBom, and its id is read back once saved.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            using (var bomModel = new BomModel(new Bom()))
            {
                var kitQualityId = dbContext.Qualities.Where(x => x.Description == "KIT").First().Id;
                bomModel.Entity.Type = ComboBoxItems.BomTypes.MultiBomGroup;
                bomModel.RequestQualityId = kitQualityId;
                bomModel.ProductionQualityId = kitQualityId;
                bomModel.Entity.BomDetail.SheetLength = 100;
                bomModel.Entity.BomDetail.SheetWidth = 100;
                bomModel.Entity.BomDetail.SheetAvailabilityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:NotManaged");

                // Needed for the bom combobox validations, second position
                var bomComponent = new BomComponent
                {
                    BomRouting = multiBomAssembly.TmpBomRouting,
                    BomRoutingId = 0
                };
                // The placeholder component, with BomRoutingId 0, is the one _updateGroupBom later
                // finds by BomRoutingId != null to set the machine and subcontract work.
                bomModel.Entity.BomComponents.Add(bomComponent);

                _updateGroupBom(bomModel, multiBomAssembly, dbContext);
                // The id is available here because _updateGroupBom has saved the bom.
                multiBomAssembly.BomId = bomModel.Entity.Id;
            }
        }

        /// <summary>
        /// _update a multi bom assembly
        /// </summary>
        private void _updateGroupBom(BomModel bomModel, MultiBomAssembly multiBomAssembly,ErpDatabaseContainer dbContext)
        {

            // A code is generated only for a bom without one, so an existing group keeps its code
            // and customer. The suffix starts at the count of boms whose code begins with the
            // multi-bom code plus ".G", plus one: with "MB5.G01" and "MB5.G02" present, "MB5"
            // yields "MB5.G03", and the loop moves on to "MB5.G04" if that is taken.
            if (string.IsNullOrEmpty(bomModel.Entity.Code))
            {
                var code = Entity.Code + ".G";
                var suffix = dbContext.Boms.Where(x => x.Code.StartsWith(code)).Count() + 1;
                bomModel.Entity.CustomerId = this.Entity.CustomerId;
                bomModel.Entity.Code = $"{code}{suffix:00}";
                while (dbContext.Boms.Any(x => x.Code == bomModel.Entity.Code))
                {
                    bomModel.Entity.Code = $"{code}{++suffix:00}";
                }
                bomModel.ProductExternalCode = bomModel.Entity.Code;
            }

            // Descriptions are overwritten on every update, and category and Fefco box come from
            // the multi-bom's own bom, so BomModel must be initialized.
            bomModel.Description1 = multiBomAssembly.Description;
            bomModel.Description2 = string.Empty;
            bomModel.Description3 = string.Empty;
            bomModel.Entity.BomDetail.ProductCategoryId = BomModel.ProductCategoryId;
            bomModel.Entity.BomDetail.FefcoBoxId = BomModel.FefcoBoxId;

            bomModel.Entity.BomDetail.BomStatusId = Entity.BomStatusId;

            var grossM2Unit = 0m;
            var m2Unit = 0m;
            var conaiWeight = 0m;
            int? conaiId = 0;

            // Rows whose product has a non-deleted bom detail add its GrossM2Unit, M2Unit and
            // ConaiWeight times Ratio; rows without one add only the product's ConaiWeight times
            // Ratio, with null as 0, and contribute nothing to the areas.
            foreach (var multiBomComponent in multiBomAssembly.MultiBomAssemblyRows.Where(x => !x.IsDeleted).ToList())
            {
                var bomDetail = dbContext.BomDetails.Where(x => x.Bom.ProductId == multiBomComponent.ProductId && !x.IsDeleted).FirstOrDefault();
                if (bomDetail != null)
                {
                    if (conaiId.IsNullOrZero())
                    {
                        conaiId = bomDetail.ConaiId;
                    }
                    grossM2Unit += bomDetail.GrossM2Unit * multiBomComponent.Ratio;
                    m2Unit += bomDetail.M2Unit * multiBomComponent.Ratio;
                    conaiWeight += bomDetail.ConaiWeight * multiBomComponent.Ratio;
                }
                else
                {
                    var product = dbContext.Products.Where(x => x.Id == multiBomComponent.ProductId && !x.IsDeleted).FirstOrDefault();
                    if (product != null)
                    {
                        conaiWeight += (product.ConaiWeight ?? 0) * multiBomComponent.Ratio;
                    }
                }
            }

            // The multi-bom's ConaiId is used only when conaiId is null; the summed weight is
            // increased by the bom's routing materials weight.
            bomModel.Entity.BomDetail.ConaiId = conaiId ?? Entity.ConaiId;
            bomModel.Entity.BomDetail.ConaiWeight = conaiWeight + bomModel.GetBomRoutingMaterialsWeight();
            bomModel.Entity.BomDetail.M2Unit = m2Unit;
            bomModel.Entity.BomDetail.GrossM2Unit = grossM2Unit;

            // The first non-deleted component with a routing id receives the assembly's machine
            // and subcontract work.
            var bomComponent = bomModel.Entity.BomComponents.Where(x => x.BomRoutingId != null && !x.IsDeleted).First();
            bomComponent.BomRouting.MachineId = multiBomAssembly.MachineId;
            bomComponent.BomRouting.SubcontractorWorkId = multiBomAssembly.SubcontractorWorkId;

            // Saves through the given context, which is Save's context in the refresh pass and the
            // short-lived one when building.
            bomModel.Save(dbContext);
        }

        /// <summary>
        /// Set a MultiBom Code
        /// </summary>
        public void SetMultiBomCode(ErpDatabaseContainer dbContext, int? productGroupId = null, int? type = null)
        {
            // The multi-bom counter is tried first; only when it is absent and
            // CustomizedCode.IsLandebex() is true does the bom counter for the given group and
            // type supply the code. Otherwise the code is left unchanged, and the returned counter
            // id is not kept.
            if (ExistMultiBomCounterModel(dbContext))
            {
                this.Entity.Code = this.GetMultiBomCounterModel(dbContext).GetNextAvailableCodeAndId(out int counterId);
            }
            else if (CustomizedCode.IsLandebex() && this.ExistBomCounterModel(dbContext, productGroupId, type))
            {
                this.Entity.Code = this.GetBomCounterModel(dbContext, productGroupId, type).GetNextAvailableCodeAndId(out int counterId);
            }

        }

        /// <summary>
        /// Deletes the entity **MultiBom** from the database.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <returns>True if the entity was successfully deleted, false otherwise.</returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Delegates to the id overload with the entity's own id.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes the **MultiBom** from the database.
        /// </summary>
        /// <param name="id">The id of the entity to delete.</param>
        /// <param name="dbContext">The database context.</param>
        /// <returns>True if the entity was successfully deleted, false otherwise.</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Creates and later disposes its own context when none is passed. First throws when
            // the id does not exist, and the result is true only when SaveChanges reports exactly
            // one entry.
            var isANewDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isANewDbContext = true;
            }
            var entity = dbContext.MultiBoms.Where(x => x.Id == id).First();
            dbContext.MultiBoms.Remove(entity);
            var result = dbContext.SaveChanges();

            if (isANewDbContext)
            {
                dbContext.Dispose();
            }
            if (result == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method to duplicate a MultiBom
        /// </summary>
        public override MultiBom Duplicate(ErpDatabaseContainer dbContext)
        {
            // Delegates to the id overload, which reloads the multi-bom from the database.
            return Duplicate(Entity.Id, dbContext);
        }

        /// <summary>
        /// Method to duplicate a MultiBom
        /// </summary>
        public override MultiBom Duplicate(MultiBom entity, ErpDatabaseContainer dbContext = null)
        {
            // Only the entity's id is used; its in-memory changes are not copied.
            return Duplicate(entity.Id, dbContext);
        }

        /// <summary>
        /// Method to duplicate a MultiBom
        /// </summary>
        public override MultiBom Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            // Creates a context only when none is given, and the finally block disposes it even
            // when First throws for a missing id.
            var isANewDbContext = dbContext == null;
            if (isANewDbContext)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            }
            MultiBom entity;
            try
            {
                // Loads components and assemblies with their rows untracked, so the returned graph
                // is detached and can be changed freely.
                entity = dbContext.MultiBoms.Where(x => x.Id == id).Include(x => x.MultiBomComponents).Include(x => x.MultiBomAssemblies.Select(y => y.MultiBomAssemblyRows)).AsNoTracking().First();
            }
            finally
            {
                if (isANewDbContext)
                {
                    dbContext.Dispose();
                }
            }
            // Ids and foreign keys are reset so saving the copy inserts new rows; the code becomes
            // empty, and Save generates a code only for the "#######" literal.
            entity.Id = 0;
            entity.Code = string.Empty;
            foreach (var multiBomComponent in entity.MultiBomComponents)
            {
                multiBomComponent.Id = 0;
                // Copied components lose their product link.
                multiBomComponent.ProductId = null;
                multiBomComponent.MultiBomId = 0;
            }

            foreach (var multiBomAssembly in entity.MultiBomAssemblies)
            {
                // OldId keeps the source assembly id; other fields, including each assembly's
                // BomId, are copied as loaded.
                multiBomAssembly.OldId = multiBomAssembly.Id;
                multiBomAssembly.Id = 0;
                multiBomAssembly.MultiBomId = 0;

                foreach (var multiBomAssemblyRow in multiBomAssembly.MultiBomAssemblyRows)
                {
                    multiBomAssemblyRow.Id = 0;
                    multiBomAssemblyRow.MultiBomAssemblyId = 0;
                }
            }

            return entity;
        }

        /// <summary>
        /// Method to validate a MultiBom
        /// </summary>
        public override bool Validate()
        {
            // The validator is created once on first use and then reused by the base validation.
            if (this.Validator == null)
            {
                this.Validator = new MultiBomValidator();
            }
            return base.Validate();
        }
    }
}
