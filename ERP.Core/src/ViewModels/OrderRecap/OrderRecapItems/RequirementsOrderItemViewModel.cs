/*
 * Supplies the requirement figures shown for one production order row in the order recap. It gives
 * a visibility flag, an active flag, the requirement models, and counts split by material type and
 * by status. Each property read opens a short-lived database context and runs its own query, and
 * nothing is cached, so every binding refresh hits the database again. The user's product groups
 * restrict all of these except IsVisible; an empty group list means no restriction. Accepted and
 * rejected status ids come from application settings, and setters on the flags ignore their value.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    #region Fabbisogni
    public class RequirementsOrderItemViewModel : BaseOrderRecapItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        /// <summary>
        /// Never null after construction; empty means every product group is counted. For example,
        /// with groups 3 and 7, a requirement whose product is in group 5 is excluded from every
        /// count below.
        /// </summary>
        private List<int> _userProductGroups;

        /// <summary>
        /// Read from settings when the item is built and compared with each requirement's StatusId;
        /// the rejected id feeds RejectedRequirements, the accepted one the two accepted counts.
        /// </summary>
        private int _rejectedRequest = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RejectedRequest");
        private int _acceptedRequest = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest");
        /// <summary>
        /// True when the row has at least one non-deleted requirement in any product group. It
        /// queries through the base class's DbContext and, unlike the other members, ignores the
        /// user's groups.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                if (Model != null)
                {
                    return DbContext.Requirements.Any(x => x.ProductionOrderRowId == Model.Entity.Id && x.IsDeleted == false);
                }
                return false;
            }
            set { }
        }

        /// <summary>
        /// Uses RequirementModels, so the user's groups apply; the Model check comes first, which
        /// keeps RequirementModels from returning null here.
        /// </summary>
        public override bool IsActive
        {
            get { return Model != null && RequirementModels.Any(); }
            set { }
        }

        /// <summary>
        /// Returns null without a row. ToList runs the query inside the using block and
        /// AsNoTracking detaches the results, so the loaded product group and measure unit stay
        /// readable after the context is disposed. The final Select is lazy, so each enumeration
        /// builds new RequirementModel objects.
        /// </summary>
        public IEnumerable<RequirementModel> RequirementModels
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Se la riga è valorizzata
                    if (Model != null)
                    {
                        var requirements = dbContext.Requirements
                                .Where(x => x.IsDeleted == false && x.ProductionOrderRowId == Model.Entity.Id)
                                .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                                .Include(x => x.Product.ProductGroup)
                                .Include(x => x.MainMeasureUnit)
                                .AsNoTracking()
                                .ToList()
                                .Select(x => new RequirementModel(x));
                        return requirements;
                    }
                    return null;
                }
            }

        }

        /// <summary>
        /// Total non-deleted requirements for the row after the group filter; 0 when there is no
        /// row.
        /// </summary>
        public int Requirements
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Se la riga è valorizzata
                    if (Model != null)
                    {
                        return dbContext.Requirements
                                .Where(x => x.ProductionOrderRowId == Model.Entity.Id && x.IsDeleted == false)
                                .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                                .AsNoTracking()
                                .Count();
                    }
                    return 0;
                }
            }
        }
        /// <summary>
        /// Counts only requirements whose product group's material has one of seven product types;
        /// the other filters match Requirements, so this never exceeds it.
        /// </summary>
        public int RawMaterialRequirements
        {
            
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Se la riga è valorizzata
                    if (Model != null)
                    {

                        var corrugatedSheetId = Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
                        var foldingCartonId = Domain.ComboBoxItems.ProductGroupProductTypes.FoldingCarton;
                        var semifinishedSheetsId = Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedSheets;
                        var semifinishedPrintedSheetsId = Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedPrintedSheets;
                        var semifinishedPiecesId = Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedPieces;
                        var pairedSemifinishedId = Domain.ComboBoxItems.ProductGroupProductTypes.PairedSemifinished;
                        var finishedGoodId = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;

                        // These seven type ids are matched against Material.ProductTypeId; the
                        // same list is repeated in AcceptedRawMaterialRequirements and must be
                        // kept in step with it.
                        var materialIds = new List<int>()
                        {
                            corrugatedSheetId,
                            semifinishedSheetsId,
                            semifinishedPrintedSheetsId,
                            semifinishedPiecesId,
                            pairedSemifinishedId,
                            finishedGoodId,
                            foldingCartonId
                        };

                        return dbContext.Requirements
                            .Where(x => x.ProductionOrderRowId == Model.Entity.Id 
                                        && x.IsDeleted == false
                                        && materialIds.Contains(x.Product.ProductGroup.Material.ProductTypeId))
                            .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                            .AsNoTracking()
                            .Count();
                    }
                    return 0;
                }
            }
        }

        /// <summary>
        /// The accepted subset of RawMaterialRequirements: same type list and group filter, plus
        /// the accepted status.
        /// </summary>
        public int AcceptedRawMaterialRequirements
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Se la riga è valorizzata
                    if (Model != null)
                    {

                        var corrugatedSheetId = Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
                        var foldingCartonId = Domain.ComboBoxItems.ProductGroupProductTypes.FoldingCarton;
                        var semifinishedSheetsId = Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedSheets;
                        var semifinishedPrintedSheetsId = Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedPrintedSheets;
                        var semifinishedPiecesId = Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedPieces;
                        var pairedSemifinishedId = Domain.ComboBoxItems.ProductGroupProductTypes.PairedSemifinished;
                        var finishedGoodId = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;

                        var materialIds = new List<int>()
                        {
                            corrugatedSheetId,
                            semifinishedSheetsId,
                            semifinishedPrintedSheetsId,
                            semifinishedPiecesId,
                            pairedSemifinishedId,
                            finishedGoodId,
                            foldingCartonId
                        };

                        return dbContext.Requirements
                            .Where(x => x.ProductionOrderRowId == Model.Entity.Id
                                        && x.IsDeleted == false
                                        && materialIds.Contains(x.Product.ProductGroup.Material.ProductTypeId)
                                        && x.StatusId == _acceptedRequest)
                            .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                            .AsNoTracking()
                            .Count();
                    }
                    return 0;
                }
            }
        }


        /// <summary>
        /// Accepted requirements of any material type, so it is at least
        /// AcceptedRawMaterialRequirements.
        /// </summary>
        public int AcceptedRequirements
        {

            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Se la riga è valorizzata
                    if (Model != null)
                    {
                        return dbContext.Requirements
                                .Where(x => x.ProductionOrderRowId == Model.Entity.Id && x.IsDeleted == false && x.StatusId == _acceptedRequest)
                                .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                                .AsNoTracking()
                                .Count();
                    }
                    return 0;
                }
            }

        }


        /// <summary>
        /// Counts requirements with the rejected status under the same row, deletion and group
        /// filters; requirements in other statuses appear in neither this nor the accepted counts.
        /// </summary>
        public int RejectedRequirements
        {


            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Se la riga è valorizzata

                    if (Model != null)
                    {
                        return dbContext.Requirements
                                .Where(x => x.ProductionOrderRowId == Model.Entity.Id && x.IsDeleted == false && x.StatusId == _rejectedRequest)
                                .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                                .AsNoTracking()
                                .Count();
                    }
                    return 0;
                }

            }
        }

        #region Constructor

        /// <summary>
        /// Null is replaced with an empty list, so the Any checks in every query can rely on a list
        /// being present.
        /// </summary>
        public RequirementsOrderItemViewModel(ProductionOrderRowModel model, List<int> userProductGroups = null) : base(model)
        {
            _userProductGroups = userProductGroups ?? new List<int>();
            
        }

        #endregion


        #region Open View
        /// <summary>
        /// Both overrides only defer to the base class.
        /// </summary>
        public override bool CanOpen(ProductionOrderRowModel productionOrderRow)
        {
            return base.CanOpen(productionOrderRow);
        }

        public override void OpenCommand(ProductionOrderRowModel productionOrderRow)
        {
            base.OpenCommand(productionOrderRow);
        }



        #endregion

    }

    #endregion
}
