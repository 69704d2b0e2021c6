/*
 * The finder filters the tools, then fills each result row with readable names. One query gets the
 * matching tools along with their product, status, flute definition and detail. After that, each
 * kind of lookup (pallet types, hive products, combo items, notes) is read once for all tools by
 * the ids collected, instead of once per tool. The family, location, clamp position and bottles
 * schema dictionaries are loaded lazily, serve the filter's choices and are reused when naming the
 * results. The export view model is created in InitializeViewModel, which has to run before any
 * export.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.UtilityDynaReport.ToolFinder;
using ERP.Database;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Finds the tools whose sizes, family, location and detail choices meet the filter, with
    /// their sizes, pallet, dates, detail and notes.
    /// </summary>
    public class ToolFinderViewModel : BaseUtilityDynaReportViewModel<ToolFinderItem>
    {
        /// <summary>
        /// Each cache is filled on its first read and then kept unchanged for the life of this view
        /// model.
        /// </summary>
        private Dictionary<int, string> _toolFamiliesComboItems;
        private Dictionary<int, string> _depositLocationsComboItems;
        private Dictionary<int, string> _clampPositionsComboItems;
        private Dictionary<int, string> _bottlesSchemasComboItems;

        public ToolFinderFilter Filter { get; } = new ToolFinderFilter();

        /// <summary>
        /// ToList brings the rows into memory before ToDictionary, so the "Code - Description" text
        /// is built there and not in the query.
        /// </summary>
        public Dictionary<int, string> ToolFamiliesComboItems => _toolFamiliesComboItems ??=
            DbContext.ToolFamilies.Where(x => !x.IsDeleted).OrderBy(x => x.Code).ToList().ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

        public Dictionary<int, string> DepositLocationsComboItems => _depositLocationsComboItems ??=
            DbContext.DepositLocations.Where(x => !x.IsDeleted).OrderBy(x => x.Code).ToList().ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

        /// <summary>
        /// Only items that are not deleted and whose combo box description equals the given name
        /// are loaded.
        /// </summary>
        public Dictionary<int, string> ClampPositionsComboItems => _clampPositionsComboItems ??= GetComboItems("ClampPositions");

        public Dictionary<int, string> BottlesSchemasComboItems => _bottlesSchemasComboItems ??= GetComboItems("BottlesSchemas");

        public override async Task InitializeViewModel()
        {
            // The export view model is given the same Items collection that the results are loaded
            // into.
            BaseViewExportViewModel = new ToolFinderExportViewModel(Items);
        }

        public override bool ValidateFilter()
        {
            return true;
        }

        public override UserControl GetDynamicList()
        {
            // The list control is returned here without a DataContext being set.
            return new ToolFinderList();
        }

        public override void Undock(object param)
        {
            // Undocking opens a new ToolFinder control in a maximized child window; Manual stops
            // the window from resizing itself to fit its content.
            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ToolFinder()))
                {
                    WindowState = System.Windows.WindowState.Maximized,
                    SizeToContent = System.Windows.SizeToContent.Manual
                },
                "ERP.Core.UserControls.UtilityDynaReport.ToolFinder.ToolFinder");
        }

        public override async Task<List<ToolFinderItem>> GetQueryResults(CancellationToken cancellationToken)
        {
            // Product, SystemStatus, FluteDefinition and ToolDetail are loaded eagerly, so the
            // code below reads ToolDetail without further queries.
            var tools = await Filter.Apply(DbContext.Tools.Include("Product").Include("SystemStatus").Include("FluteDefinition").Include("ToolDetail"))
                .OrderBy(x => x.Code).ToListAsync(cancellationToken);

            // The ids are gathered first so that each lookup table is queried once, with a
            // Contains on the list.
            var toolIds = tools.Select(x => x.Id).ToList();
            var palletTypeIds = tools.Where(x => x.PalletTypeId.HasValue).Select(x => x.PalletTypeId.Value).Distinct().ToList();
            var hiveProductIds = tools.Where(x => x.ToolDetail?.HiveProductId != null).Select(x => x.ToolDetail.HiveProductId.Value).Distinct().ToList();
            // The nine detail choice ids are flattened into one distinct list for a single
            // ComboBoxItems query. For example, ObjectTypeId 5 and TopClosureId 5 contribute 5
            // only once.
            var comboIds = tools.Where(x => x.ToolDetail != null)
                .SelectMany(x => new[] { x.ToolDetail.ObjectTypeId, x.ToolDetail.BottleQuantityId, x.ToolDetail.TopClosureId, x.ToolDetail.BottomClosureId, x.ToolDetail.BoxBodyId,
                                         x.ToolDetail.ClampPositionId, x.ToolDetail.GuillotineId, x.ToolDetail.BottlesSchemaId, x.ToolDetail.ObjectDispositionId })
                .Where(x => x.HasValue).Select(x => x.Value).Distinct().ToList();

            var palletTypes = await DbContext.PalletTypes.Where(x => palletTypeIds.Contains(x.Id)).ToDictionaryAsync(x => x.Id, x => $"{x.Code} - {x.Description1}", cancellationToken);
            var hiveProducts = await DbContext.Products.Where(x => hiveProductIds.Contains(x.Id)).ToDictionaryAsync(x => x.Id, x => $"{x.Code} - {x.Description1}", cancellationToken);
            // The rows are read first, and then each resource key is turned into text in memory.
            var comboItems = (await DbContext.ComboBoxItems.Where(x => comboIds.Contains(x.Id)).ToListAsync(cancellationToken))
                .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
            // Only notes that are not deleted, that belong to the "Tool" usage and that point to a
            // tool found here are read. ToLookup groups them by tool id.
            var notes = (await DbContext.Notes.Where(x => !x.IsDeleted && x.NoteUsage.EntityName == "Tool" && toolIds.Contains(x.TableRecordId)).ToListAsync(cancellationToken))
                .ToLookup(x => x.TableRecordId, x => x.Text);

            // Both helpers return null when the id is null or not found, so a reference with no
            // match leaves the cell empty instead of throwing.
            string Combo(int? id) => id.HasValue && comboItems.TryGetValue(id.Value, out var text) ? text : null;
            string Name(Dictionary<int, string> names, int? id) => id.HasValue && names.TryGetValue(id.Value, out var text) ? text : null;

            return tools.Select(x => new ToolFinderItem(x)
            {
                ToolProductFullName = x.Product == null ? null : $"{x.Product.Code} - {x.Product.Description1}",
                PalletTypeFullName = Name(palletTypes, x.PalletTypeId),
                ComboDepositLocationString = Name(DepositLocationsComboItems, x.DepositLocationId),
                ToolFamilyFullName = Name(ToolFamiliesComboItems, x.ToolFamilyId),
                HiveProductFullName = Name(hiveProducts, x.ToolDetail?.HiveProductId),
                ObjectType = Combo(x.ToolDetail?.ObjectTypeId),
                BottleQuantity = Combo(x.ToolDetail?.BottleQuantityId),
                TopClosure = Combo(x.ToolDetail?.TopClosureId),
                BottomClosure = Combo(x.ToolDetail?.BottomClosureId),
                BoxBody = Combo(x.ToolDetail?.BoxBodyId),
                ClampPosition = Combo(x.ToolDetail?.ClampPositionId),
                Guillotine = Combo(x.ToolDetail?.GuillotineId),
                BottlesSchema = Combo(x.ToolDetail?.BottlesSchemaId),
                ObjectDisposition = Combo(x.ToolDetail?.ObjectDispositionId),
                ToolOrientation = x.IsToolOrientationStraight == null ? Properties.Resources.ComboBoxes_ToolOrientation_Items_Undefined
                                : x.IsToolOrientationStraight.Value ? Properties.Resources.ComboBoxes_ToolOrientation_Items_Straight : Properties.Resources.ComboBoxes_ToolOrientation_Items_Reverse,
                Notes = string.Join(System.Environment.NewLine, notes[x.Id])
            }).ToList();
        }

        private Dictionary<int, string> GetComboItems(string comboBox)
        {
            // ToDictionary finishes reading the entities before the using declaration disposes the
            // model.
            using var model = new ComboBoxItemModel();
            return model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == comboBox, new List<string> { "ComboBox" })
                .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
        }
    }
}
