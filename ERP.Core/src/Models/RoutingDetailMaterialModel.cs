/*
 * Wraps a RoutingDetailMaterial entity for binding and persistence. Properties and helpers rescale
 * stored Quantity and Coverage for gram-per-square-metre editing, and classify the material either
 * by its product's group material ProductTypeId or by configured type ids. Before reading Product,
 * several of them call _loadProductFromProductId, which may query the database and overwrite
 * Entity.Product on the passed entity. Every database access opens its own short-lived container,
 * and GetEntity and GetEntities return untracked results.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class RoutingDetailMaterialModel : BaseModel<RoutingDetailMaterial, IGenericTable<ITableField>>
    {
        private bool _detailsAreVisible;
        private string _isClicheNumberDifferentText;
        private Machine _routingDetailMachine;
        /// <summary>
        /// Runs a fresh no-tracking query on every read, so each access builds a new ProductModel.
        /// When no product matches ProductId, including when ProductId is 0, the ProductModel is
        /// built from null.
        /// </summary>
        public ProductModel ProductModel
        {
            get
            {
                using (var erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Product product = erpDatabaseContainer.Products.Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();
                    return new ProductModel(product);
                }
            }
        }

        /// <summary>
        /// Exposes Entity.Quantity scaled by 1000. A stored 0.25 reads as 250, and setting 250
        /// stores 0.25. This is the same scale that GetGrammageQuantity uses.
        /// </summary>
        public decimal Quantity_gm2
        {
            get
            {
                return this.Entity.Quantity * 1000;
            }
            set
            {
                this.Entity.Quantity = value / 1000;
                this.NotifyPropertyChanged("Quantity_gm2");
            }
        }
        public string MainUnit
        {
            get 
            {
                // May query the database and replace Entity.Product first, so that MainMeasureUnit
                // is loaded whenever a product exists. With ProductId 0, Product is cleared and
                // the unit text is empty.
                _loadProductFromProductId(this.Entity);
                if (this.Entity.Product != null)
                {
                    return this.Entity.Product.MainMeasureUnit.Code;
                }
                else
                {
                    return string.Empty;
                }
            }
            set { }
        }

        /// <summary>
        /// Compares the routing material's own TypeId with the configured Processing id. A null
        /// entity gives false.
        /// </summary>
        public static bool IsProcessingMaterial(RoutingDetailMaterial rdmEntity)
        {
            return rdmEntity != null && rdmEntity.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
        }

        /// <summary>
        /// Decides by the product's group material ProductTypeId. When the loaded Product lacks
        /// ProductGroup or Material, it falls back to a projected query. That happens, for example,
        /// when a Product already matching ProductId was kept and not reloaded.
        /// </summary>
        public static bool IsCutterMaterial(RoutingDetailMaterial rdmEntity)
        {
            using (var erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                bool result = false;
                if (rdmEntity != null && rdmEntity.ProductId != 0)
                {
                    _loadProductFromProductId(rdmEntity);
                    int cutterId = ProductGroupProductTypes.Cutter;

                    if (rdmEntity.Product == null || rdmEntity.Product.ProductGroup == null || rdmEntity.Product.ProductGroup.Material == null)
                    {
                        // On the projected int?, FirstOrDefault yields null when no product
                        // matches. Null then fails the equality with cutterId, so the result is
                        // false.
                        int? dbProductTypeId = erpDatabaseContainer.Products.Include("ProductGroup").Include("ProductGroup.Material").AsNoTracking().Where(x => x.Id == rdmEntity.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).FirstOrDefault();

                        result = dbProductTypeId != 0 && dbProductTypeId == cutterId;
                    }
                    else
                    {
                        result = rdmEntity.Product != null && rdmEntity.Product.ProductGroup.Material.ProductTypeId == cutterId;
                    }
                }
                return result;
            }
        }


        /// <summary>
        /// Checks if the given material should be sent to DIRECTOR
        /// This includes the following categories: cliche, cutter, printed sheet, protection sheet, angular protection, material box
        /// </summary>
        /// <returns>A boolean flag indicating whether to send to DIRECTOR or not</returns>
        public static bool IsForDrCorr(RoutingDetailMaterial rdmEntity)
        {
            int clicheId = ProductGroupProductTypes.Cliche;
            int cutterId = ProductGroupProductTypes.Cutter;
            int prSheetId = ProductGroupProductTypes.ProtectionSheet;
            int prAngularId = ProductGroupProductTypes.AngularProtection;
            int materialBoxId = ProductGroupProductTypes.MaterialBox;
            int printedSheetId = ProductGroupProductTypes.PrintedSheet;

            List<int> allApplicableCategories = new List<int>() { clicheId, cutterId, prSheetId, prAngularId, materialBoxId, printedSheetId };
            bool result = false; 

            if (rdmEntity != null && rdmEntity.ProductId != 0)
            {
                // Fills Product from the database when it is absent or belongs to another id, so
                // the Contains check can read the product's group material type.
                _loadProductFromProductId(rdmEntity);

                result = rdmEntity.Product != null && allApplicableCategories.Contains(rdmEntity.Product.ProductGroup.Material.ProductTypeId);
            }
            return result;
        }

        /// <summary>
        /// Unlike the product-type checks above, this compares the routing material's
        /// MaterialTypeId with a configured id and never touches the database.
        /// </summary>
        public static bool IsClicheMaterial(RoutingDetailMaterial rdmEntity)
        {
            return rdmEntity.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Cliche");
        }

        public bool DetailsAreVisible { 
            get
            {
                return this._detailsAreVisible;
            }
            set
            {
                this._detailsAreVisible = value;
                this.NotifyPropertyChanged("DetailsAreVisible");
            }
        }

        /// <summary>
        /// Reads only an Entity.Product that is already loaded and never queries. A missing product
        /// or a missing value gives an empty string.
        /// </summary>
        public string StereoInkGramsAsString
        {
            get
            {
                string result = string.Empty;

                if(this.Entity.Product != null)
                {
                    if (this.Entity.Product.StereoInkGrams.HasValue)
                    {
                        result = this.Entity.Product.StereoInkGrams.Value.ToString();
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Follows the same rules as StereoInkGramsAsString, applied to StereoPrintArea.
        /// </summary>
        public string StereoPrintAreaAsString
        {
            get
            {
                string result = string.Empty;

                if (this.Entity.Product != null)
                {
                    if (this.Entity.Product.StereoPrintArea.HasValue)
                    {
                        result = this.Entity.Product.StereoPrintArea.Value.ToString();
                    }
                }
                return result;
            }
        }

        public bool IsProcessing { get { return IsProcessingMaterial(this.Entity); } }

        /// <summary>
        /// Delegates to IsCutterMaterial, so each read can hit the database and replace
        /// Entity.Product.
        /// </summary>
        public bool IsCutter { get { return IsCutterMaterial(this.Entity); } }

        public bool IsClicheNumberDifferent { get { return false; } }

        public string IsClicheNumberDifferentText
        {
            get { return this._isClicheNumberDifferentText; }
            set
            {
                this._isClicheNumberDifferentText = value;
                this.NotifyPropertyChanged("IsClicheNumberDifferentText");
            }
        }

        public Machine RoutingDetailMachine
        {
            get { return this._routingDetailMachine; }
            set
            {
                this._routingDetailMachine = value;
                this.NotifyPropertyChanged("RoutingDetailMachine");
            }
        }

        public RoutingDetailMaterialModel()
        {

        }

        /// <summary>
        /// A null argument is replaced by a new RoutingDetailMaterial, so Entity is set after this
        /// constructor.
        /// </summary>
        public RoutingDetailMaterialModel(RoutingDetailMaterial entity = null)
            : base(entity ?? new RoutingDetailMaterial())
        {
        }

        /// <summary>
        /// Mutates the given entity. When ProductId is set and Product is missing or has another
        /// Id, it loads Product with MainMeasureUnit and ProductGroup.Material. When ProductId is 0
        /// it clears Product. A Product already matching ProductId is kept with whatever navigation
        /// properties it had.
        /// </summary>
        private static void _loadProductFromProductId(RoutingDetailMaterial rdmEntity)
        {
            if (rdmEntity.ProductId != 0)
            {
                if (rdmEntity.Product == null || rdmEntity.Product.Id != rdmEntity.ProductId)
                {
                    using (var erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        rdmEntity.Product = erpDatabaseContainer.Products.Include(x => x.MainMeasureUnit).Include(x => x.ProductGroup.Material).FirstOrDefault(x => x.Id == rdmEntity.ProductId);
                    }
                }
            }
            else
            {
                rdmEntity.Product = null;
            }
        }

        /// <summary>
        /// Cliche products show only their Code. Other products join the trimmed, non-blank Code
        /// and Description1 to Description3 with newlines. For example, Code " A1 ", an empty
        /// Description1 and Description2 "Blue" give A1 and Blue on two lines. With no Product the
        /// result is an empty string.
        /// </summary>
        public override string ToString()
        {
            int clicheId = ProductGroupProductTypes.Cliche;
            if (this.Entity.Product?.ProductGroup?.Material?.ProductTypeId == clicheId)
            {
                return this.Entity.Product.Code;
            }
            else
            {
                string[] orderedComponents = new string[] {
                    this.Entity.Product?.Code?.Trim(),
                    this.Entity.Product?.Description1?.Trim(),
                    this.Entity.Product?.Description2?.Trim(),
                    this.Entity.Product?.Description3?.Trim()
                };

                return string.Join("\n", orderedComponents.Where(component => !string.IsNullOrWhiteSpace(component)));
            }
        }

        /// <summary>
        /// Loads one entity in a short-lived, untracked context, so the result is detached. Each
        /// include is a navigation path string. Returns null when no row has that Id.
        /// </summary>
        public override RoutingDetailMaterial GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<RoutingDetailMaterial> dbSet = erpDatabaseContainer.RoutingDetailMaterials;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }

                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<RoutingDetailMaterial> GetEntities(Expression<Func<RoutingDetailMaterial, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<RoutingDetailMaterial> dbSet = erpDatabaseContainer.RoutingDetailMaterials;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }
                // ToList runs the query before the using block disposes the context. A deferred
                // query returned from here would run against a disposed context.
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }


        /// <summary>
        /// Sets the quantity as the rounded ink quantity multiplied by the rounded coverage
        /// </summary>
        /// <param name="InkQuantity"></param>
        public void SetGrammageQuantity(decimal InkQuantity)
        {
            // Rounds both factors to four decimals first, and a missing Coverage counts as 0,
            // which makes Quantity 0. Example: InkQuantity 1.23456 and Coverage 0.35 give 1.2346 *
            // 0.35 = 0.43211.
            decimal normalizedInkQty = decimal.Round(InkQuantity, 4);

            this.Entity.Quantity = normalizedInkQty * decimal.Round(this.Entity.Coverage.HasValue ? this.Entity.Coverage.Value : 0M, 4);
        }

        /// <summary>
        /// Handles the coverage value by converting it back to default grm/m^2
        /// </summary>
        /// <param name="value"></param>
        public void SetCoverage(decimal? value)
        {
            // Stores the entered value divided by 100, so 35 becomes 0.35. Null stays null through
            // lifted decimal arithmetic.
            this.Entity.Coverage = value / 100;
        }

        /// <summary>
        /// Handles the retrieved coverage value by converting back to grm/m^2 (i.e. default value scaled x100)
        /// </summary>
        public decimal? GetCoverage()
        {
            // Inverse of SetCoverage: a stored 0.35 returns 35.
            if (this.Entity.Coverage == null) return null;

            return this.Entity.Coverage * 100;
        }

        /// <summary>
        /// Handles the retrieved quantity value by converting back to grm/m^2 (i.e. default value scaled x1000)
        /// </summary>
        public decimal GetGrammageQuantity()
        {
            // Returns the same value as the Quantity_gm2 getter.
            return this.Entity.Quantity * 1000;
        }
    }
}
