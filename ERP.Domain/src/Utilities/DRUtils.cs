/*
 * Keeps the external config fragments named by the executable config's configSource attributes
 * present and backed up, and exposes integration settings and two CSV lookup tables.
 * EnsureAllExist loads the main config and walks the same section list three times. The first pass
 * restores missing or zero-length fragments from a stash folder under the data directory. The
 * second writes a bare placeholder element for any fragment still missing. The third copies every
 * fragment with real content into the stash. The DRUtils properties read AppSettings on each
 * access, while the palletizer and stack tables are read from CSV once and then kept in static
 * fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;

namespace ERP.Domain.Utilities
{
	public static class ConfigFragments
    {
        /// <summary>
        /// Returns false when at least one fragment had to be written as a placeholder or could not
        /// be checked. It returns true when the main config has no file, or when an exception
        /// escapes before any section is checked, because the flag starts as true and the catch
        /// leaves it unchanged.
        /// </summary>
        public static bool EnsureAllExist()
        {
            bool allComplete = true;
            try
            {
                string main = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None).FilePath;
                if (string.IsNullOrEmpty(main) || !File.Exists(main))
                    return true;
                string folder = Path.GetDirectoryName(main);
                // Matches elements at any depth, not only direct children of the root. The result
                // is materialized because the list is walked three times.
                var sections = System.Xml.Linq.XDocument.Load(main).Descendants()
                    .Where(element => element.Attribute("configSource") != null).ToList();
                // The order matters. Restoring first means a stashed copy wins over an empty
                // placeholder. Stashing last, together with _isEmptyFragment, keeps a freshly
                // written placeholder from overwriting a good backup.
                foreach (var section in sections)
                    _carryForward(folder, section);
                foreach (var section in sections)
                    if (!_ensureOneExists(folder, section))
                        allComplete = false;
                foreach (var section in sections)
                    _stash(folder, section);
            }
            catch (Exception)
            {
            }

            return allComplete;
        }

        /// <summary>
        /// Recomputed on every access from the data directory, so it follows any change to that
        /// directory.
        /// </summary>
        private static string _stashFolder
        {
            get { return Path.Combine(ApplicationUpdatesStringsManager.DataDirectory, "Configs"); }
        }

        /// <summary>
        /// Copies the stashed backup into place only when the live fragment is missing or
        /// zero-length and the backup is non-empty. Backups are keyed by file name alone. For
        /// example, "Config\Db.config" maps to "Configs\Db.config" in the stash, so fragments with
        /// the same name in different subfolders share one stash file.
        /// </summary>
        private static void _carryForward(string folder, System.Xml.Linq.XElement section)
        {
            try
            {
                string relativePath = section.Attribute("configSource").Value;
                if (string.IsNullOrWhiteSpace(relativePath))
                    return;
                string configPath = Path.Combine(folder, relativePath);
                if (_isUsable(configPath))
                    return;
                string stashFile = Path.Combine(_stashFolder, Path.GetFileName(relativePath));
                if (!_isUsable(stashFile))
                    return;
                // The fragment may sit in a subfolder of the config folder that does not exist
                // yet.
                Directory.CreateDirectory(Path.GetDirectoryName(configPath));
                // Overwrite is needed because a zero-length file may already exist at the target.
                File.Copy(stashFile, configPath, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Backs up only fragments that are non-empty and carry real content, so the stash keeps
        /// the last useful copy. Failures are swallowed, so one unreadable fragment does not stop
        /// the others.
        /// </summary>
        private static void _stash(string folder, System.Xml.Linq.XElement section)
        {
            try
            {
                string relativePath = section.Attribute("configSource").Value;
                if (string.IsNullOrWhiteSpace(relativePath))
                    return;
                string configPath = Path.Combine(folder, relativePath);
                if (!_isUsable(configPath) || _isEmptyFragment(configPath))
                    return;
                string stashFile = Path.Combine(_stashFolder, Path.GetFileName(relativePath));
                Directory.CreateDirectory(_stashFolder);
                File.Copy(configPath, stashFile, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A zero-length file counts as unusable, the same as a missing one. IO or permission
        /// errors also count as unusable.
        /// </summary>
        private static bool _isUsable(string path)
        {
            try
            {
                return File.Exists(path) && new FileInfo(path).Length > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true for a root with neither child elements nor attributes, such as the
        /// placeholder written by _ensureOneExists. It also returns true when the file cannot be
        /// parsed, so a malformed fragment is never copied over a backup.
        /// </summary>
        private static bool _isEmptyFragment(string path)
        {
            try
            {
                var root = System.Xml.Linq.XDocument.Load(path).Root;
                return root != null && !root.HasElements && !root.HasAttributes;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true when the section has no path or the fragment already has content. Otherwise
        /// it writes a placeholder and returns false. For example, &lt;appSettings
        /// configSource="App.config" /&gt; with no App.config produces a file containing
        /// "&lt;appSettings /&gt;". Any exception also yields false.
        /// </summary>
        private static bool _ensureOneExists(string folder, System.Xml.Linq.XElement section)
        {
            try
            {
                string relativePath = section.Attribute("configSource").Value;
                if (string.IsNullOrWhiteSpace(relativePath))
                    return true;
                string configPath = Path.Combine(folder, relativePath);
                if (File.Exists(configPath) && new FileInfo(configPath).Length > 0)
                    return true;
                Directory.CreateDirectory(Path.GetDirectoryName(configPath));
                // The element name comes from the section's local name, so the placeholder root
                // matches the section it stands for. UTF8Encoding(true) writes a byte order mark.
                File.WriteAllText(configPath,
                    $"<{section.Name.LocalName} />",
                    new System.Text.UTF8Encoding(true));
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

	/// <summary>
	/// Each property calls AppSettings.GetValue again on every read; nothing is cached in this
	/// class, so callers get the current setting each time.
	/// </summary>
	public static class DRUtils
	{
		/// <summary>
		/// Read as an int; the value is whatever AppSettings.GetValue&lt;int&gt; yields for this
		/// key.
		/// </summary>
		public static int LastImportedOrderId => AppSettings.GetValue<int>("ManufacturingInformations.LastImportedOrderId");

		public static bool IsDrCorrManagingTrips =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.IsDrCorrManagingTrips");

		public static bool IsCustomerEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsCustomerEnabled");

		public static bool IsLabelPrintRequestEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsLabelPrintRequestEnabled");

		public static string LabelPrintRequestPersFieldName =>
			AppSettings.GetValue("Advanced.Serialization.DrCorr.Interfaces.DrInput.LabelPrintRequest.PersFieldName");

		public static string LabelPrintRequestPdfPath =>
			AppSettings.GetValue("Advanced.Serialization.DrCorr.Interfaces.DrInput.LabelPrintRequest.PdfPath");

		public static bool IsOrderSheetsEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsOrderSheetsEnabled");

		public static bool IsArticleEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsArticleEnabled");

		public static bool IsReservationEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsReservationEnabled");

		public static bool IsOrderEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsOrderEnabled");

		public static bool IsSalesOrderEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsSalesOrderEnabled");

		public static bool IsRollStockEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsRollStockEnabled");

		public static bool IsRecordProductionEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsRecordProductionEnabled");

		public static bool IsInboundRecordProductionEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsInboundRecordProductionEnabled");

		public static bool IsPalletStatusRequestEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsPalletStatusRequestEnabled");

		public static bool IsPaperDefinitionEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsPaperDefinitionEnabled");

		public static bool IsMaterialStockEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsMaterialStockEnabled");

		public static bool IsScheduleMachineEnabled =>
					   AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsScheduleMachineEnabled");

		public static string PaperDefinitionCostCode =>
			AppSettings.GetValue("Advanced.Serialization.DrCorr.Interfaces.DrInput.PaperDefinition.CostCode");

		public static decimal PaperDefinitionDefaultValue =>
			AppSettings.GetValue<decimal>("Advanced.Serialization.DrCorr.Interfaces.DrInput.PaperDefinition.DefaultValue");

		public static string MaterialStockProductGroupCodes =>
			AppSettings.GetValue("Advanced.Serialization.DrCorr.Interfaces.DrInput.MaterialStock.ProductGroupCodes");

		public static string ShippingMachine =>
			AppSettings.GetValue("Advanced.Serialization.DrCorr.Interfaces.DrInput.RecordProduction.ShippingMachine");

		public static bool GenerateRollStockWithInbound =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.RollStock.GenerateRollStockWithInbound");

		public static bool IsLoadingListShipmentEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsLoadingListShipmentEnabled");

		public static bool IsOrderStatusExportEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsOrderStatusExportEnabled");

		public static bool IsOrderSheetManagingFinishedGood =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.OrderSheet.IsManagingFinishedGood");

		public static bool IsOrderSheetHandlingTolerances =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.OrderSheet.IsOrderSheetHandlingTolerances");

		public static bool IsBaseOrderSheetByPallet =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.OrderSheet.IsBaseOrderSheetByPallet");

		public static bool IsMaterialAvailabilityEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrInput.IsMaterialAvailabilityEnabled");

		/// <summary>
		/// From here on the flags are read from DrOutput keys rather than the DrInput keys above.
		/// </summary>
		public static bool IsOrderStatusEnabled =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.IsOrderStatusEnabled");
		public static bool IsOrderStatusProductTransactionsEnabled =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.IsOrderStatusProductTransactionsEnabled");



		public static bool IsPalletStatusEnabled =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.IsPalletStatusEnabled");

		public static bool IsArticleStatusEnabled =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.IsArticleStatusEnabled");

		public static bool IsCombinationStatusEnabled =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.IsCombinationStatusEnabled");

		public static bool IsRollStatusEnabled =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.IsRollStatusEnabled");

		public static bool IsLoadingListStatusEnabled =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrOutput.IsLoadingListStatusEnabled");

        public static bool IsMachineLoadEnabled =>
            AppSettings.GetValue<bool>(
                "Advanced.Serialization.DrCorr.Interfaces.DrOutput.IsMachineLoadEnabled");

        public static bool ShouldMachineLoadValidateOrderSave =>
            AppSettings.GetValue<bool>(
                "Advanced.Serialization.DrCorr.Interfaces.DrOutput.MachineLoad.ShouldValidateOrderSave");

        /// <summary>
        /// Separate from ShouldMachineLoadValidateOrderSave: it is read from its own key, so each
        /// flag can be set independently.
        /// </summary>
        public static bool ShouldMachineLoadValidateOrderSaveWhenShouldSyncIsFalse =>
            AppSettings.GetValue<bool>(
                "Advanced.Serialization.DrCorr.Interfaces.DrOutput.MachineLoad.ShouldValidateOrderSaveWhenShouldSyncIsFalse");

        public static bool OnlyInternalRollStock =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrInput.RollStock.OnlyInternalRollStock");

		public static bool ExcludeQualityRollStock =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrInput.RollStock.ExcludeQualityRollStock");

		public static decimal RollTolerance =>
			AppSettings.GetValue<decimal>("Advanced.Serialization.DrCorr.Interfaces.DrOutput.RollStatus.RollTolerance");

		public static string RollStatusTransactionTypeCode =>
			AppSettings.GetValue<string>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.RollStatus.TransactionTypeCode");

		/// <summary>
		/// Both threshold values are read as decimals; this class applies neither of them itself.
		/// </summary>
		public static decimal OrderStatusTresholdPercentage =>
			AppSettings.GetValue<decimal>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.OrderStatus.OrderStatusCorrugatedSheetConsumeProductionThresholdPercentage");

		public static decimal OrderStatusTresholdQuantity =>
			AppSettings.GetValue<decimal>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.OrderStatus.OrderStatusCorrugatedSheetConsumeProductionThresholdQuantity");

		public static string OrderStatusDefaultTransactionTypeCode =>
			AppSettings.GetValue<string>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.OrderStatus.DefaultTransactionTypeCode");

		public static string OrderStatusLoadTransactionTypeCode =>
			AppSettings.GetValue<string>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.OrderStatus.LoadTransactionTypeCode");

		public static string OrderStatusUnloadTransactionTypeCode =>
			AppSettings.GetValue<string>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.OrderStatus.UnloadTransactionTypeCode");

		public static string PalletStatusLocation99TransactionTypeCode =>
			AppSettings.GetValue(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.PalletStatus.Location99TransactionTypeCode");

		public static string PalletStatusProductionTransactionTypeCode =>
			AppSettings.GetValue(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.PalletStatus.ProductionTransactionTypeCode");

		public static bool PalletStatusProduceIsSuspended =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrOutput.PalletStatus.ProduceIsSuspended");

		public static string NoCorrugatorMachine =>
			AppSettings.GetValue(
				"Advanced.Serialization.DrCorr.Interfaces.DrInput.Order.NoCorrugatorMachine");

		public static bool PreventDefaultCorrugator =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrInput.Order.PreventDefaultCorrugator");

		public static string StockMachine =>
			AppSettings.GetValue(
				"Advanced.Serialization.DrCorr.Interfaces.DrInput.Order.StockMachine");

		public static string RoutingDepositMachine =>
			AppSettings.GetValue(
				"Advanced.Serialization.DrCorr.Interfaces.DrInput.Order.RoutingDepositMachine");

		public static bool ShouldOrderIncludeCustomerXml =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrInput.Order.ShouldIncludeCustomerXml");

		public static bool ShouldOrderIncludeArticleXml =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrInput.Order.ShouldIncludeArticleXml");

		public static bool OrderHasThirdPartyCustomerInformations =>
			AppSettings.GetValue<bool>(
				"Advanced.Serialization.DrCorr.Interfaces.DrInput.Order.HasThirdPartyCustomerInformations");

		public static int LastNonFirstProduction =>
			AppSettings.GetValue<int>(
				"Advanced.Serialization.DrCorr.Interfaces.DrInput.Article.LastNonFirstProduction");


		public static bool IsDrCorrAvailable =>
			AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.IsDrCorrAvailable");

		// The same settings under the names some screens give the planning system.
		public static bool IsVelbeNorAvailable => IsDrCorrAvailable;

		public static bool IsVelbeNorManagingTrips => IsDrCorrManagingTrips;

		/// <summary>
		/// Whether production booked into the deposit (or one of its locations) waits suspended
		/// until the planning system confirms its pallets: so when the pallet status interface books
		/// production suspended and the place keeps its stock by pallet.
		/// </summary>
		public static bool GetProduceIsSuspended(int depositId, int? depositLocationId, ERP.Database.ErpDatabaseContainer dbContext)
		{
			// Both the interface flag and the suspend flag must be on. Otherwise no database query
			// runs and the result is false.
			if (!IsPalletStatusEnabled || !PalletStatusProduceIsSuspended)
				return false;
			// When a location id is given, depositId is ignored and the location's own deposit
			// decides. An unknown location id gives false.
			if (depositLocationId.HasValue)
				return dbContext.DepositLocations.Any(x => x.Id == depositLocationId.Value && x.Deposit.IsUdcHandled);
			return dbContext.Deposits.Any(x => x.Id == depositId && x.IsUdcHandled);
		}

		/// <summary>
		/// Network drive credentials are returned exactly as stored in the settings.
		/// </summary>
		public static string ServiceUsername => AppSettings.GetValue("Advanced.Serialization.DrCorr.NetworkDrive.Username");
		public static string ServicePassword => AppSettings.GetValue("Advanced.Serialization.DrCorr.NetworkDrive.Password");

		#region PalletizerData

		/// <summary>
		/// Null until the first lookup, then kept for the life of the process, so edits to the CSV
		/// are not seen until restart. If reading throws, the field stays null and the next call
		/// tries again.
		/// </summary>
		private static List<PalletizerData> _palletizerDataCache;

		private static List<PalletizerData> _palletizerData
		{
			get { return _palletizerDataCache ?? (_palletizerDataCache = ReadPalletizerFile()); }
		}

		/// <summary>
		/// Candidates are rows of the requested kind that are at least as wide and at least as long
		/// as the sheet. The chosen width is that of the first candidate in file order, so the
		/// result depends on row order in the CSV. Among rows of that width, the one with the most
		/// Bandas wins. If no row matches, the result is null.
		/// </summary>
		public static PalletizerData GetPalletizerDataRow(decimal sheetWidth, decimal sheetLength, bool isSheets)
		{
			var responseData = _palletizerData.Where(x => x.SheetWidth >= sheetWidth && x.SheetLength >= sheetLength && x.IsSheets == isSheets).ToList();
			// For sheets longer than 1600, rows whose pallet width or length exceeds 1 are
			// preferred. If none exist, the general rule below applies. Example: a 1200 x 1800
			// sheet whose first qualifying row has width 1250 returns the 1250-wide row with the
			// highest Bandas.
			if (sheetLength > 1600)
			{
				var responseData1 = responseData.Where(x => x.PalletLength > 1 || x.PalletWidth > 1).ToList();
				if (responseData1.Any())
				{
					var sheetWidthBig = responseData1.Select(x => x.SheetWidth).FirstOrDefault();
					return responseData1.Where(x => x.SheetWidth == sheetWidthBig).OrderByDescending(x => x.Bandas).FirstOrDefault();
				}
			}
			var sheetWidthSmall = responseData.Select(x => x.SheetWidth).FirstOrDefault();
			return responseData.Where(x => x.SheetWidth == sheetWidthSmall).OrderByDescending(x => x.Bandas).FirstOrDefault();
		}
		private static List<PalletizerData> ReadPalletizerFile()
		{
			// The path is built by string concatenation with a backslash. The first line is
			// skipped as a header. Every other line, blank ones included, is parsed, so each needs
			// at least nine semicolon-separated fields.
			return File.ReadAllLines(DynaAssetsManager.GetClientUtilitiesPath() + @"\PalletizerCode.csv")
				.Skip(1).Select(v => new PalletizerData(v)).ToList();
		}
		#endregion

		#region NumStackData

		private static List<NumStackData> _numStackDataCache;

		private static List<NumStackData> _numStackData
		{
			get { return _numStackDataCache ?? (_numStackDataCache = ReadNumStackFile()); }
		}

		/// <summary>
		/// Exact, case-sensitive match on the flute code. Returns the first matching row, or null
		/// when none matches.
		/// </summary>
		public static NumStackData GeNumStackDataRow(string code)
		{
			return _numStackData.Where(x => x.FluteCode == code).FirstOrDefault();

		}
		private static List<NumStackData> ReadNumStackFile()
		{
			return File.ReadAllLines(DynaAssetsManager.GetClientUtilitiesPath() + @"\NumStack.csv")
				.Skip(1).Select(v => new NumStackData(v)).ToList();
		}
		#endregion
	}

	public class PalletizerData
	{
		public decimal SheetWidth;
		public decimal SheetLength;
		public int Bandas;
		public int PalletNumBundlesWidth;
		public int PalletNumBundlesLength;
		public int PalletWidth;
		public int PalletLength;
		public string Code;
		public bool IsSheets;

		/// <summary>
		/// Fields must appear in fixed order. An empty numeric field becomes 0, and decimal.Parse
		/// and int.Parse follow the current culture. Code is kept raw, even when empty.
		/// </summary>
		public PalletizerData(string csvLine)
		{
			var parts = csvLine.Split(';');
			SheetWidth = decimal.Parse(_getValue(parts[0]));
			SheetLength = decimal.Parse(_getValue(parts[1]));
			Bandas = int.Parse(_getValue(parts[2]));
			PalletNumBundlesWidth = int.Parse(_getValue(parts[3]));
			PalletNumBundlesLength = int.Parse(_getValue(parts[4]));
			PalletWidth = int.Parse(_getValue(parts[5]));
			PalletLength = int.Parse(_getValue(parts[6]));
			Code = parts[7];
			// Only the exact value "S" sets IsSheets. Anything else, including an empty field that
			// becomes "0", means false.
			IsSheets = _getValue(parts[8]) == "S" ? true : false;
		}

		/// <summary>
		/// Only null or empty becomes "0". A field holding spaces is passed through unchanged and
		/// fails to parse.
		/// </summary>
		private string _getValue(string value)
		{
			if (!string.IsNullOrEmpty(value))
				return value;
			return "0";
		}
	}

	public class NumStackData
	{
		public string FluteCode;
		public int SheetsOrders;
		public int CasesOrders;
		public int A;
		public int W;
		public int SheetsOrders450;
		public int CasesOrders420;
		/// <summary>
		/// Expects seven semicolon-separated fields. The first is kept as the raw flute code, and
		/// the remaining six are parsed as ints, with empty fields becoming 0.
		/// </summary>
		public NumStackData(string csvLine)
		{
			var parts = csvLine.Split(';');
			FluteCode = parts[0];
			SheetsOrders = int.Parse(_getValue(parts[1]));
			CasesOrders = int.Parse(_getValue(parts[2]));
			A = int.Parse(_getValue(parts[3]));
			W = int.Parse(_getValue(parts[4]));
			SheetsOrders450 = int.Parse(_getValue(parts[5]));
			CasesOrders420 = int.Parse(_getValue(parts[6]));
		}
		/// <summary>
		/// Same rule as in PalletizerData: only null or empty becomes "0".
		/// </summary>
		private string _getValue(string value)
		{
			if (!string.IsNullOrEmpty(value))
				return value;
			return "0";
		}
	}
}
