/*
 * Holds per-company customizations for the ERP, switched on by the licensed company code that
 * CompanyCode reads from the product activator on each access. The company tests at the bottom
 * feed every other member: super-user checks pair a company test with the current session's user
 * id, and the hooks for orders, products, outbound transactions and pallet rows run their extra
 * steps only for the matching company. Hooks that receive a dbContext from the caller work inside
 * it, and two of them call SaveChanges on it themselves. The product code helpers and the pallet
 * template lookup open their own short-lived context on the selected connection string, and one
 * method rewrites a spreadsheet file in place.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Xml.Linq;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Fields;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;
using SpreadsheetLight;
using TomsToolbox.Essentials;
using ZetaLongPaths;

namespace ERP.Core.Components
{
	/// <summary>
	/// No instance state: each member recomputes its answer from CompanyCode, settings, the session
	/// or the database on every call, so nothing is cached here between calls.
	/// </summary>
	public static class CustomizedCode
	{
		/// <summary>
		/// Each beta flag is read from application settings by the key shown, on every access.
		/// </summary>
		public static bool IsBeta => AppSettings.GetValue<bool>("BetaPreview");
		public static bool IsBetaRequirements => AppSettings.GetValue<bool>("BetaModes.Requirements");
		public static bool IsBetaPalletMovements => AppSettings.GetValue<bool>("BetaModes.PalletMovements");
		public static bool IsBetaRequirementHub => AppSettings.GetValue<bool>("BetaModes.RequirementHub");
		/// <summary>
		/// The company tests below compare this value by exact, case-sensitive string equality, so
		/// a code in another case matches none of them.
		/// </summary>
		public static string CompanyCode => ProductActivator.GetActiveLicenseData<string>("Customer.CompanyCode");

        /// <summary>
        /// Returns true when the company is one of the three codes IsPapelera accepts and the
        /// session user id is in a hard-coded list. The first list applies to all three codes, and
        /// then only the list for the active code can match, because CompanyCode holds a single
        /// value. With no session the id falls back to 0, which is in no list, so the result is
        /// false.
        /// </summary>
        public static bool IsPapeleraSuperUser()
        {
            if (IsPapelera())
            {
                List<int> usuariosSuperUsuariosEscritura = new List<int> { 1112, 1114, 1, 2176 };
                if (usuariosSuperUsuariosEscritura.Contains(SessionHandler.CurrentSession?.UserId ?? 0))
                {
                    return true;
                }
                // At most one of these three per-site branches is taken, since each tests a
                // different single code.
                if (IsPapeleraLPZ())
                {
                    List<int> usuariosSuperUsuariosLPZ = new List<int> { 1134, 2124, 2125, 2185, 2196 };
                    if (usuariosSuperUsuariosLPZ.Contains(SessionHandler.CurrentSession?.UserId ?? 0))
                    {
                        return true;
                    }
                }
                if (IsPapeleraLPSA())
                {
                    List<int> usuariosSuperUsuariosLPSA = new List<int> { 1109, 2154, 2220 };
                    if (usuariosSuperUsuariosLPSA.Contains(SessionHandler.CurrentSession?.UserId ?? 0))
                    {
                        return true;
                    }
                }
                if (IsPapeleraLPCH())
                {
                    List<int> usuariosSuperUsuariosLPCH = new List<int> { 2180, 2118, 2119, 2216 };
                    if (usuariosSuperUsuariosLPCH.Contains(SessionHandler.CurrentSession?.UserId ?? 0))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same pattern as IsPapeleraSuperUser with a single list: true only for the matching
        /// company and a listed session user id; with no session the id is 0 and the result is
        /// false.
        /// </summary>
        public static bool IsRalvatiaSuperUser()
        {
            if (IsRalvatia())
            {
                List<int> usuariosSuperUsuariosEscritura = new List<int> { 2181, 1 };
                if (usuariosSuperUsuariosEscritura.Contains(SessionHandler.CurrentSession?.UserId ?? 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gated by IsSADAASA, so only the single code that test accepts qualifies, not the wider
        /// IsFENLELIO group.
        /// </summary>
        public static bool IsFenlelioASASuperUser()
        {
            if (IsSADAASA())
            {
                List<int> usuariosSuperUsuariosEscritura = new List<int> { 1, 1009, 1013, 1116 };
                if (usuariosSuperUsuariosEscritura.Contains(SessionHandler.CurrentSession?.UserId ?? 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same pattern, gated by IsZALVIFEN.
        /// </summary>
        public static bool IsZalviFenSuperUser()
        {
            if (IsZALVIFEN())
            {
                // Only the administrator (user 1, in every company's list above) is known here.
                List<int> usuariosSuperUsuariosEscritura = new List<int> { 1 };
                if (usuariosSuperUsuariosEscritura.Contains(SessionHandler.CurrentSession?.UserId ?? 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same pattern, gated by IsEmpacar, with its own id list.
        /// </summary>
        public static bool IsEmpacarSuperUser()
        {
            if (IsEmpacar())
            {
                List<int> usuariosSuperUsuariosEscritura = new List<int> { 1, 3205, 3207, 3220, 3226, 3228 };
                if (usuariosSuperUsuariosEscritura.Contains(SessionHandler.CurrentSession?.UserId ?? 0))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Runs after an order save, only for the one company code compared on the first line; for
        /// other codes it does nothing, not even SaveChanges. For that company it always saves the
        /// context at the end, even when no note was added, so any pending changes already tracked
        /// in dbContext are written here as well.
        /// </summary>
        public static void OrderSaveAction(OrderModel orderModel, ErpDatabaseContainer dbContext)
        {
            if (CompanyCode == "SYVAVIO")
            {
                if (orderModel.Entity.IsLocked)
                {
                    // The note step runs only for a locked order with exactly one non-deleted
                    // production order row, so the loop below handles that single row.
                    if (orderModel.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).Count() == 1)
                    {
                        var firstProductionOrderRowId = orderModel.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).First().Id;
                        // The machine comes from the first non-deleted routing of that row; First
                        // throws when the row has no routing, and the exception reaches the
                        // caller.
                        var machineId = dbContext.ProductionOrderRowRoutings.AsNoTracking().Where(x => x.ProductionOrderRowId == firstProductionOrderRowId && !x.IsDeleted).Select(x => x.MachineId).First();
                        var firstMachine = dbContext.Machines.AsNoTracking().Where(x => x.Id == machineId).First();
                        // The corrugator machine group id comes from settings; only a row whose
                        // first routed machine is in that group gets destination notes.
                        var corrugatorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                        if (firstMachine.MachineGroupId == corrugatorMachineGroupId)
                        {
                            // Takes the first non-deleted note usage for ProductionOrderRow; when
                            // none exists the id is null or zero and no note is written.
                            var nouUsageId = dbContext.NoteUsages.Where(x => x.EntityName == "ProductionOrderRow" && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                            if (!nouUsageId.IsNullOrZero())
                            {
                                foreach (var productionOrderRowModel in orderModel.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).Select(x => new ProductionOrderRowModel(x)))
                                {
                                    // The sales order row is matched by using the production order
                                    // id as the sales order id together with the same row number;
                                    // First throws when no such row exists.
                                    var salesOrderRowId = dbContext.SalesOrderRows.AsNoTracking().Where(x => x.SalesOrderId == productionOrderRowModel.Entity.ProductionOrderId && x.RowNumber == productionOrderRowModel.Entity.RowNumber && !x.IsDeleted).Select(x => x.Id).First();
                                    // Only the first non-deleted delivery of that sales row is
                                    // used; a row with no delivery gets no note.
                                    var delivery = dbContext.Deliveries.AsNoTracking().Where(x => !x.IsDeleted && x.SalesOrderRowId == salesOrderRowId).FirstOrDefault();
                                    if (delivery is not null)
                                    {
                                        var destination = dbContext.Destinations.AsNoTracking().Include("City").Include("City.Province").Where(x => x.Id == delivery.DestinationId).First();
                                        // The note text is the destination city name plus the
                                        // province code in parentheses when a province is set. For
                                        // example, city "Alba" with province "AB" gives "Alba
                                        // (AB)", and without a province it is just "Alba".
                                        var text = destination.City.Name;
                                        if (destination.City.Province is not null)
                                        {
                                            text += " (" + destination.City.Province.Code + ")";
                                        }

                                        // Adding is skipped when a note with the same record,
                                        // usage and exact text already exists, so repeated saves
                                        // do not stack identical notes.
                                        if (!dbContext.Notes.Where(x => x.TableRecordId == productionOrderRowModel.Entity.Id && x.NoteUsage.EntityName == "ProductionOrderRow" && x.UsageId == nouUsageId && x.Text == text).Any())
                                        {
                                            productionOrderRowModel.AddNote(dbContext, NoteModel.Build(text, nouUsageId));
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Product-change hook for the companies IsFENLELIO accepts. generateCode runs on every
        /// change and turns a placeholder Code into a prefixed template. The external code is built
        /// only once hasBeenValidated is true.
        /// </summary>
        public static void OnProductChange(ProductModel productModel, bool hasBeenValidated)
        {
            static void generateCode(ProductModel productModel)
            {
                // Works only while the code still holds a '#' placeholder and a category is
                // chosen; a code without '#' is left as entered.
                if (!productModel.Entity.Code.Contains("#")) return;

                if (productModel.Entity.ProductCategoryId.IsNullOrZero()) return;

                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The code is reset to eight '#' before any further check, so the early returns
                // below leave "########" rather than the earlier value.
                productModel.Entity.Code = string.Empty.PadLeft(8, '#');
                dbContext.Configuration.LazyLoadingEnabled = false;

                // The prefix is the first two characters of the category code, so category code
                // "CA10" gives "CA"; a category code shorter than two characters makes Substring
                // throw.
                var prefixNumber = dbContext.ProductCategories.Where(productCategory => productCategory.Id == productModel.Entity.ProductCategoryId).Select(productCategory => productCategory.Code).First().Substring(0, 2) ?? "##";
                // For the company code checked here, categories prefixed "IS" or "IF" stop with
                // the all-'#' code set above.
                if (CompanyCode == "ASA"){
                    if(prefixNumber == "IS" ||  prefixNumber == "IF"){
                    return;
                    }
                }
                // Prefix "RC" takes its two characters from the product group code instead: group
                // "BX01" gives "BX######", and with no group the code stays "########". Other
                // prefixes give the prefix plus six '#', as in "CA######".
                if(prefixNumber == "RC"){
                    if (productModel.Entity.ProductGroupId <= 0) return;
                    var productGroupSuffix = dbContext.ProductGroups.Where(productGroup => productGroup.Id == productModel.Entity.ProductGroupId).Select(productGroup => productGroup.Code).First().Substring(0, 2) ?? "##";
                    productModel.Entity.Code = productGroupSuffix + "######";
                } else {
                    productModel.Entity.Code = prefixNumber +"######";
                }
            }

            // generateCode runs before the validation check, so it runs even for unvalidated
            // changes.
            if (IsFENLELIO())
            {
                generateCode(productModel);
            }

            if (!hasBeenValidated) return;

            if (IsFENLELIO())
            {
                generateExternalCode(productModel);
            }
        }

        /// <summary>
        /// Builds a 20-character external code from category(2) + group(2) + supplier(5) +
        /// sequence(4) + two-digit year(2) + "00000"(5). It runs only while ExternalCode is
        /// non-empty and still contains '#', and only when both a category and a group are set. The
        /// result is written to the entity, and a change notification is raised for ExternalCode.
        /// </summary>
        private static void generateExternalCode(ProductModel productModel)
        {

            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            dbContext.Configuration.LazyLoadingEnabled = false;

            if (string.IsNullOrEmpty(productModel.Entity.ExternalCode) || !productModel.Entity.ExternalCode.Contains("#")) return;

            if (!productModel.Entity.ProductCategoryId.HasValue || productModel.Entity.ProductGroupId <= 0) return;

            // The supplier segment is characters two to six of the first supplier reference's
            // supplier code, so "P12345" gives "12345"; with no supplier reference it is "00000".
            // A supplier code shorter than six characters makes Substring throw.
            var supplierId = productModel.Entity.ProductSupplierReferences.Any() ? productModel.Entity.ProductSupplierReferences.FirstOrDefault().SupplierId : 0;
            var productSupplierReferenceCode = supplierId != 0 ? dbContext.Suppliers.Where(x => x.Id == supplierId).First().Code.Substring(1, 5) : "00000";

            var productCategoryCode = dbContext.ProductCategories.Where(productCategory => productCategory.Id == productModel.Entity.ProductCategoryId).Select(productCategory => productCategory.Code).First().Substring(0, 2) ?? "##";

            var productGroup = dbContext.ProductGroups.Where(productGroup => productGroup.Id == productModel.Entity.ProductGroupId).Select(productGroup => productGroup.Code).First().Substring(0, 2) ?? "##";

            // When the group's two characters equal the category's, the group segment becomes
            // "00", so category "CA" with group "CA" gives the prefix "CA00".
            if (productCategoryCode == productGroup)
            {
                productGroup = "00";
            }

            // Collects this year's external codes with the same prefix. A trimmed code must be 20
            // characters long, start with the four-character category and group prefix, and carry
            // the current two-digit year at positions 13-14. The list is then narrowed to codes
            // whose supplier segment, at positions 4-8, equals this product's. Any query failure
            // is caught and replaced by one placeholder entry.
            List<Product> getPreviouslyCreatedProductExternalCodes()
            {
                List<Product> result;
                try
                {
                    result = dbContext.Products.Include("ProductSupplierReferences").AsNoTracking()
                    .Where(product => product.ExternalCode.Trim().Length == 20 && product.ExternalCode.Trim().Substring(0, 4) == (productCategoryCode + productGroup) && product.ExternalCode.Trim().Substring(13, 2) == DateTime.Now.Year.ToString().Substring(2, 2)).ToList();
                    // When nothing matches the prefix and year, a single placeholder product
                    // stands in, so the count below is 1 rather than 0.
                    if (result.Count == 0)
                    {
                        result = new() { new Product { ExternalCode = "000000000000000000" } };
                    }
                    else
                    {
                        result = result.Where(productSupplierReference => productSupplierReference.ExternalCode.Substring(4, 5) == productSupplierReferenceCode).ToList();
                    }
                }
                catch (Exception)
                {
                    result = new() { new Product { ExternalCode = "000000000000000000" } };
                }
                return result;
            }

            var previouslyCreatedProductExternalCodes = getPreviouslyCreatedProductExternalCodes();
            // The sequence is the count plus one, padded to four digits. Three same-supplier
            // matches give "0004". Prefix matches with none for this supplier give "0001", and the
            // placeholder path gives "0002".
            var productExternalCodeNumber = previouslyCreatedProductExternalCodes.Count + 1;
            var productExternalCode = productExternalCodeNumber.ToString().PadLeft((4), '0');
            var actualYear = DateTime.Now.Year.ToString().Substring(2, 2);
            // For example, "CA" + "BX" + "12345" + "0004" + the year digits + "00000".
            var externalCode = productCategoryCode + productGroup + productSupplierReferenceCode + productExternalCode + actualYear + "00000";

            productModel.Entity.ExternalCode = externalCode;
            productModel.Entity.NotifyPropertyChanged(DatabaseUtils.DatabaseField.GetName<Product.Fields>(product => product.ExternalCode));
        }

        /// <summary>
        /// Returns the numeric part of every product code that contains staticPrefix within the
        /// relevant set. That set is the same product group when the entity's category code starts
        /// with "RC", and the same category otherwise. The category lookup uses First, so the
        /// entity needs a category that exists.
        /// </summary>
        public static List<int> GetProductCodeNumbersFENLELIO(string staticPrefix, string staticSuffix, Product Entity, int DefaultCodeLength)
        {

            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            dbContext.Configuration.LazyLoadingEnabled = false;
            var products = new List<Product>();
            var productCategoryCode = dbContext.ProductCategories.Where(productCategory => productCategory.Id == Entity.ProductCategoryId).Select(productCategory => productCategory.Code).First().Substring(0, 2) ?? "##";
            if (productCategoryCode == "RC")
            {
                products = dbContext.Products.Where(x => x.Code.Contains(staticPrefix) && x.ProductGroupId == Entity.ProductGroupId).ToList();
            }
            else
            {
                products = dbContext.Products.Where(x => x.Code.Contains(staticPrefix) && x.ProductCategoryId == Entity.ProductCategoryId).ToList();
            }
            var codes = new List<int>();
            foreach (var product in products)
            {
                // Each code is cut to DefaultCodeLength, every occurrence of the prefix is
                // removed, and only digits are kept. With prefix "CA" and length 8, "CA000123X"
                // becomes "CA000123", then "000123", then 123. A code with no digits left counts
                // as 0.
                var code = StringExtensions.Truncate(product.Code, DefaultCodeLength);
                code = code.Replace(staticPrefix, string.Empty);
                var parsedCode = new string(code.ToArray().Where(char.IsDigit).ToArray());
                if (parsedCode == "")
                {
                    parsedCode = "0";
                }
                codes.Add(int.Parse(parsedCode));
            }
            return codes;
        }

        /// <summary>
        /// Returns true when the product's code passes. It is true without a group, with a code
        /// shorter than six characters, or when the group code is not "02". Otherwise it is false
        /// when another non-deleted product shares the first six code characters and has the same
        /// three dimensions and the same grammage.
        /// </summary>
        public static bool checkFoldingCartonCode(Product product)
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            if (product.ProductGroupId <= 0) return true;

            if (product.Code.Length < 6) return true;
            var checkedProduct = product;
            // Uses the loaded ProductGroup navigation when present and queries by id only when it
            // is null.
            ProductGroup productGroup = checkedProduct.ProductGroup ?? dbContext.ProductGroups.Where(x => x.Id == checkedProduct.ProductGroupId).FirstOrDefault();

            if(productGroup.Code!="02") return true;
            var code = checkedProduct.Code.Substring(0, 6);
            return !dbContext.Products.Where(x => x.Code.StartsWith(code) && x.Dimension1 == product.Dimension1 && x.Dimension2 == product.Dimension2 && x.Dimension3 == product.Dimension3 && x.Grammage == product.Grammage && x.Id != product.Id && !x.IsDeleted).Any();
        }

        /// <summary>
        /// After-save hook for outbound transactions; only the company IsRalvatia accepts gets any
        /// change.
        /// </summary>
        public static void OnOutboundCustomizedCodeAfterSave(ErpDatabaseContainer dbContext, ProductTransaction productTransaction)
        {
            if (IsRalvatia())
            {
                _isRalvatiaOnOutboundCustomizedCodeAfterSave(dbContext, productTransaction);
            }
        }

        /// <summary>
        /// Writes a description for each non-deleted row, chosen by transaction type id, then
        /// splits it across Description2 and Description3 so that Description3 holds at most 50
        /// characters. It then saves the context. The company test is repeated here, so a direct
        /// call for another company changes nothing.
        /// </summary>
        private static void _isRalvatiaOnOutboundCustomizedCodeAfterSave(ErpDatabaseContainer dbContext, ProductTransaction productTransaction)
        {
            if (IsRalvatia())
            {
                foreach (var productTransactionRow in productTransaction.ProductTransactionRows.Where(x => (!x.IsDeleted)))
                {
                    var text = string.Empty;
                    // Each case appends "Remisión:" and a document number. Case 100 takes that
                    // number from the row's additional field with definition id 16, and every
                    // other case uses the transaction's DocumentNumber.
                    switch (productTransaction.TransactionTypeId)
                    {
                        case 89:
                        case 90:
                            using (var productTransactionRowModel = new DynaOutboundProductTransactionRowModel(productTransactionRow))
                            {
                                text = productTransactionRowModel.OrderCustomerReferenceString + "" ?? "";
                            }
                            text = text + $" Remisión: {productTransaction.DocumentNumber}";
                            break;
                        // Type 0 describes the row by product code followed by " BOBINA".
                        case 0:
                            using (var productTransactionRowModel = new DynaOutboundProductTransactionRowModel(productTransactionRow))
                            {
                                text = productTransactionRowModel.Product.Code + " BOBINA";
                            }
                            text = text + $" Remisión: {productTransaction.DocumentNumber}";
                            break;
                        case 123:
                        case 126:
                            // Types 123 and 126, and 124 and 127 below with the same logic,
                            // describe the row from the first BOM of its product. The text holds
                            // the quality code, the quantity with no decimals and the customer
                            // reference, with sheet size added when width or parsed length is set.
                            // Without a BOM the text holds only the document part.
                            var bom = dbContext.Boms.Where(x => x.ProductId == productTransactionRow.ProductId).AsNoTracking().Include("BomDetail.RequestQuality").FirstOrDefault();
                            if (bom is not null)
                            {
                                using (var bomModel = new BomModel(bom))
                                using (var productTransactionRowModel = new DynaOutboundProductTransactionRowModel(productTransactionRow))
                                {
                                    // Sheet dimensions are divided by 10 and shown with one
                                    // decimal, so width 1250 and length 800 give "HOJAS DE 125.0 X
                                    // 80.0"; the decimal separator follows the current culture.
                                    if (bomModel.Entity.BomDetail.SheetWidth.IsNullOrZero() && bomModel.ParsedSheetLength.IsNullOrZero())
                                    {
                                        text = $"{bom.BomDetail?.RequestQuality?.Code} {productTransactionRow.MainQuantity:F0} {productTransactionRowModel.OrderCustomerReferenceString}";
                                    }
                                    else
                                        text = $"{bom.BomDetail?.RequestQuality?.Code} {productTransactionRow.MainQuantity:F0} HOJAS DE {((decimal)(bomModel.Entity.BomDetail.SheetWidth) / 10):F1} X {(((decimal)(bomModel.ParsedSheetLength) / 10)):F1} {productTransactionRowModel.OrderCustomerReferenceString}";
                                }
                            }
                            text = text + $" Remisión: {productTransaction.DocumentNumber}";
                            break;
                        case 124:
                        case 127:
                            var box = dbContext.Boms.Where(x => x.ProductId == productTransactionRow.ProductId).AsNoTracking().Include("BomDetail.RequestQuality").FirstOrDefault();
                            if (box is not null)
                            {
                                using (var bomModel = new BomModel(box))
                                using (var productTransactionRowModel = new DynaOutboundProductTransactionRowModel(productTransactionRow))
                                {
                                    if (bomModel.Entity.BomDetail.SheetWidth.IsNullOrZero() && bomModel.ParsedSheetLength.IsNullOrZero())
                                    {
                                        text = $"{box.BomDetail?.RequestQuality?.Code} {productTransactionRow.MainQuantity:F0} {productTransactionRowModel.OrderCustomerReferenceString}";
                                    }
                                    else
                                        text = $"{box.BomDetail?.RequestQuality?.Code} {productTransactionRow.MainQuantity:F0} HOJAS DE {((decimal)(bomModel.Entity.BomDetail.SheetWidth) / 10):F1} X {(((decimal)(bomModel.ParsedSheetLength) / 10)):F1} {productTransactionRowModel.OrderCustomerReferenceString}";
                                }
                            }
                            text = text + $"Remisión: {productTransaction.DocumentNumber}";
                            break;
                        case 100:
                            using (var productTransactionRowModel = new DynaOutboundProductTransactionRowModel(productTransactionRow))
                            {
                                text = productTransactionRowModel.OrderCustomerReferenceString + "" ?? "";
                            }
                            // All three conditions are combined, and FirstOrDefault yields null
                            // when the field is missing, so the text then ends right after
                            // "Remisión: ".
                            var documentNumber = dbContext.AdditionalFields.Where(x => x.RecordId == productTransactionRow.Id & x.AdditionalFieldDefinitionId == 16 & !x.IsDeleted).Select(x => x.Value).FirstOrDefault();
                            text = text + $"Remisión: {documentNumber}";
                            break;
                        default:
                            using (var productTransactionRowModel = new DynaOutboundProductTransactionRowModel(productTransactionRow))
                            {
                                text = productTransactionRowModel.OrderCustomerReferenceString + "" ?? "";
                            }
                            text = text + $"Remisión: {productTransaction.DocumentNumber}";
                            break;
                    }

                    // Texts of up to 50 characters go whole into Description3. Longer ones put
                    // their last 50 characters in Description3 and the leading surplus into
                    // Description2, so a 70-character text gives a 20-character head and a
                    // 50-character tail.
                    if (text.Length > 50)
                    {
                        var remainingLength = text.Length - 50;
                        var description2 = text.Substring(0, remainingLength);
                        var description3 = text.Substring(remainingLength);
                        var description2Length = description2.Length + (productTransactionRow.Description2?.Length ?? 0) + 3; // Se le suma 3 puesto que se le añade un " - " y luego la descripción3
                        // When the existing Description2, " - " and the head would exceed 50, the
                        // old Description2 is cut and ended with "..." so the total is 50. Old
                        // length 40 and head 20 give 63, a cut of 13, so 24 characters plus "..."
                        // remain, and appending " - " and the head yields 50.
                        if (description2Length > 50 && !string.IsNullOrEmpty(productTransactionRow.Description2))
                        {
                            var reductionSize = description2Length - 50;
                            productTransactionRow.Description2 = productTransactionRow.Description2.Substring(0, Math.Max(0, productTransactionRow.Description2.Length - reductionSize - 3)) + "...";
                        }

                        if (string.IsNullOrEmpty(productTransactionRow.Description2))
                        {
                            // An empty Description2 takes the head alone, without the separator.
                            productTransactionRow.Description2 = description2 ?? "";
                        }
                        else
                        {
                            productTransactionRow.Description2 += " - " + description2;
                        }
                        productTransactionRow.Description3 = description3;
                    }
                    else
                    {
                        productTransactionRow.Description3 = text;
                    }
                }
                // SaveChanges on the caller's context writes these descriptions together with any
                // other pending changes in it.
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Picks the pallet PDF template name. Outside IsDallavik, and for products whose group
        /// material is not the finished-good type, it is the plain type name; for finished goods
        /// the order's customer chooses a prefix. Customers with codes "129" and "619" get "Okay",
        /// and "303" gets "Ode" only when its Body.xml template exists. Other customers get
        /// "FinishedGood", and with no production order row the plain name is returned.
        /// </summary>
        public static string GetProductTransactionRowPalletCustomizedPdfType(int? productionOrderRowId, int productId)
        {
            if (!IsDallavik())
            {
                return nameof(ProductTransactionRowPallet);
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                int productGroupProductTypeId = ProductGroupProductTypes.FinishedGood;
                var product = dbContext.Products.Where(x => x.Id == productId).Include("ProductGroup.Material").FirstOrDefault();
                // The finished-good test compares the product type id of the product group's
                // material.
                if (product == null || product.ProductGroup.Material.ProductTypeId != productGroupProductTypeId)
                {
                    return nameof(ProductTransactionRowPallet);
                }

                var customer129 = dbContext.Customers.Where(x => x.Code == "129").FirstOrDefault();
                var customer619 = dbContext.Customers.Where(x => x.Code == "619").FirstOrDefault();
                var ode = dbContext.Customers.Where(x => x.Code == "303").FirstOrDefault();
                var po = dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Include("Order").FirstOrDefault();
                if (po is not null)
                {
                    if (customer129 is not null && po.Order.CustomerId == customer129.Id)
                    {
                        return "Okay" + nameof(ProductTransactionRowPallet);
                    }
                    if (customer619 is not null && po.Order.CustomerId == customer619.Id)
                    {
                        return "Okay" + nameof(ProductTransactionRowPallet);
                    }
                    // The file checked is the client template path plus
                    // "\OdeProductTransactionRowPallet\Model\Body.xml"; when it is missing,
                    // customer "303" falls through to "FinishedGood".
                    if (ode is not null && po.Order.CustomerId == ode.Id && ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + @"\Ode" + nameof(ProductTransactionRowPallet) + @"\Model\Body.xml"))
                    {
                        return "Ode" + nameof(ProductTransactionRowPallet);
                    }
                    return "FinishedGood" + nameof(ProductTransactionRowPallet);
                }
            }
            return nameof(ProductTransactionRowPallet);
        }

        /// <summary>
        /// Sets IsClosed on the given row, without saving, for IsDallavik rows tied to both a
        /// production order row and a product. The row is closed once its quantity in the product's
        /// main unit reaches the production order quantity: an order of 1000 with quantity 1000
        /// closes it, and 999 does not. When both units equal the main unit, the alternative check
        /// runs last and its result stands. When neither does, IsClosed is left unchanged.
        /// </summary>
        public static void SetTransformationIsClosedDallavik(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow)
        {
            if (IsDallavik() && !productTransactionRow.ProductionOrderRowId.IsNullOrZero() && !productTransactionRow.ProductId.IsNullOrZero())
            {
                var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == productTransactionRow.ProductionOrderRowId).AsNoTracking().First();
                var product = dbContext.Products.Where(x => x.Id == productTransactionRow.ProductId).AsNoTracking().First();
                if (productTransactionRow.MainMeasureUnitId == product.MainMeasureUnitId)
                {
                    productTransactionRow.IsClosed = productionOrderRow.Quantity <= productTransactionRow.MainQuantity;
                }
                if (productTransactionRow.AlternativeMeasureUnitId == product.MainMeasureUnitId)
                {
                    productTransactionRow.IsClosed = productionOrderRow.Quantity <= productTransactionRow.AlternativeQuantity;
                }
            }
        }

        /// <summary>
        /// Rewrites an exported workbook in place: it opens sheet "Sheet1", removes columns, adds a
        /// bold totals row and saves over the same file.
        /// </summary>
        public static void YesterdaySalesOrderRowsCustomizationVellaLor(string fileName)
        {
            SLDocument sl = new(fileName, "Sheet1");
            SLWorksheetStatistics wsStats = sl.GetWorksheetStatistics();

            var styleBold = new SLStyle();
            styleBold.Font.FontSize = 13;
            styleBold.Font.Bold = true;


            // The row count is read before any deletion, and the totals row sits one blank row
            // below the data. With 30 rows, totals go in row 32 and sum rows 2 to 30, leaving row
            // 1 as the header.
            int insertRow = wsStats.NumberOfRows + 2;

            // Each deletion shifts later columns left, so each index refers to the sheet after the
            // previous deletion. In original numbering the four calls remove columns 8, 11-13, 17
            // and 19-21.
            sl.DeleteColumn(8, 1);
            sl.DeleteColumn(10, 3);
            sl.DeleteColumn(13, 1);
            sl.DeleteColumn(14, 3);

            // The label goes in column G of the reduced sheet and sums in H, I, K and L; column J
            // gets no total.
            sl.SetCellValue(insertRow, 7, $"TOTALE: ");
            sl.SetCellStyle(insertRow, 7, styleBold);
            sl.SetCellValue(insertRow, 8, $"=SUM(H2:H{wsStats.NumberOfRows})");
            sl.SetCellStyle(insertRow, 8, styleBold);
            sl.SetCellValue(insertRow, 9, $"=SUM(I2:I{wsStats.NumberOfRows})");
            sl.SetCellStyle(insertRow, 9, styleBold);
            sl.SetCellValue(insertRow, 11, $"=SUM(K2:K{wsStats.NumberOfRows})");
            sl.SetCellStyle(insertRow, 11, styleBold);
            sl.SetCellValue(insertRow, 12, $"=SUM(L2:L{wsStats.NumberOfRows})");
            sl.SetCellStyle(insertRow, 12, styleBold);
            


            // Sobreescribir
            sl.Save();
        }

        /// <summary>
        /// This group covers several company codes, so any code listed here also takes the FENLELIO
        /// product code rules.
        /// </summary>
        public static bool IsFENLELIO()
        {
            if (CompanyCode == "SPK") return true;
            if (CompanyCode == "SPV") return true;
            if (CompanyCode == "ASA") return true;
            if (CompanyCode == "TELRIRIA") return true;
            if (CompanyCode == "SABOX") return true;
            return false;
        }

        /// <summary>
        /// Group test for the three codes that the per-site tests below check one by one;
        /// IsPapeleraSuperUser depends on it.
        /// </summary>
        public static bool IsPapelera()
        {
            if (CompanyCode == "LPZ") return true;
            if (CompanyCode == "LPCH") return true;
            if (CompanyCode == "LPSA") return true;
            return false;
        }

        /// <summary>
        /// Accepts either of two codes.
        /// </summary>
        public static bool IsRalvoro()
        {
            if (CompanyCode == "RALVORO" || CompanyCode == "DYNA") return true;
            return false;
        }

        public static bool IsApis()
        {
            if (CompanyCode == "APIS") return true;
            return false;
        }

        /// <summary>
        /// Accepts either of two codes.
        /// </summary>
        public static bool IsLandebex()
        {
            if (CompanyCode == "LANDEBEX" || CompanyCode == "LANDEBEXTEST") return true;
            return false;
        }

        public static bool IsIxvilix()
        {
            if (CompanyCode == "IXVILIX") return true;
            return false;
        }

        public static bool IsPapeleraLPZ()
        {
            if (CompanyCode == "LPZ") return true;
            return false;
        }

        public static bool IsPapeleraLPSA()
        {
            if (CompanyCode == "LPSA") return true;
            return false;
        }

        public static bool IsPapeleraLPCH()
        {
            if (CompanyCode == "LPCH") return true;
            return false;
        }

        public static bool IsSADASPK()
        {
            if (CompanyCode == "SPK") return true;
            return false;
        }

        public static bool IsSADASPV()
        {
            if (CompanyCode == "SPV") return true;
            return false;
        }

        public static bool IsCalrafen()
        {
            if (CompanyCode == "CALRAFEN") return true;
            return false;
        }

        public static bool IsAdda()
        {
            if (CompanyCode == "ADDA") return true;
            return false;
        }

        public static bool IsDallavik()
        {
            if (CompanyCode == "DALLAVIK") return true;
            return false;
        }

        public static bool IsTelriria()
        {
            if (CompanyCode == "TELRIRIA") return true;
            return false;
        }

        /// <summary>
        /// True only for that company when the document number ends in "20": "X120" passes and
        /// "X1200" does not.
        /// </summary>
        public static bool IsAddaToDestroy(string documentNumber)
        {
            if (CompanyCode == "ADDA" && documentNumber.EndsWith("20")) return true;
            return false;
        }

        public static bool IsElrorioToDestroy(string documentNumber)
        {
            // As ADDA's: true for ELRORIO when the document number ends in "20".
            if (CompanyCode == "ELRORIO" && documentNumber.EndsWith("20")) return true;
            return false;
        }

        public static bool IsSADAASA()
        {
            if (CompanyCode == "ASA") return true;
            return false;
        }

        /// <summary>
        /// Same test as IsSADAASA, so the two always agree.
        /// </summary>
        public static bool IsSADAASAInterface()
        {
            if (CompanyCode == "ASA") return true;
            return false;
        }

        public static bool IsSYVAVIO()
        {
            if (CompanyCode == "SYVAVIO") return true;
            return false;
        }

        /// <summary>
        /// The code compared here is not spelled like the method name.
        /// </summary>
        public static bool IsDalnevan()
        {
            if (CompanyCode == "TRU") return true;
            return false;
        }

        public static bool IsSydador()
        {
            if (CompanyCode == "SYDADOR") return true;
            return false;
        }

        public static bool IsMilalor()
        {
            if (CompanyCode == "MILALOR") return true;
            return false;
        }

        public static bool IsVellalor()
        {
            if (CompanyCode == "VELLALOR") return true;
            return false;
        }

        public static bool IsRalvatia()
        {
            if (CompanyCode == "RALVATIA") return true;
            return false;
        }

        /// <summary>
        /// Same test as IsDrabeRia below.
        /// </summary>
        public static bool IsDraberia()
        {
            if (CompanyCode == "DRABERIA") return true;
            return false;
        }

        public static bool IsBrivevo()
        {
            if (CompanyCode == "BRIVEVO") return true;
            return false;
        }

        public static bool IsGloria()
        {
            if (CompanyCode == "GLORIA") return true;
            return false;
        }

        public static bool IsPelvinex()
        {
            if (CompanyCode == "PELVINEX") return true;
            return false;
        }

        public static bool IsEmpacar()
        {
            if (CompanyCode == "EMPACAR") return true;
            return false;
        }

        public static bool IsMagno()
        {
            if (CompanyCode == "MAGNO") return true;
            return false;
        }

        /// <summary>
        /// IsCCA and IsCca test the same code and always agree.
        /// </summary>
        public static bool IsCCA()
        {
            if (CompanyCode == "CCA") return true;
            return false;
        }

        public static bool IsCca()
        {
            if (CompanyCode == "CCA") return true;
            return false;
        }

        public static bool IsPrilebex()
        {
            if (CompanyCode == "PRILEBEX") return true;
            return false;
        }

        public static bool IsMaghreb()
        {
            if (CompanyCode == "MAGH") return true;
            return false;
        }

        public static bool IsYUE()
        {
            if (CompanyCode == "YUE") return true;
            return false;
        }

        public static bool IsDrabeRia()
        {
            if (CompanyCode == "DRABERIA") return true;
            return false;
        }

        public static bool IsZaldaren()
        {
            if (CompanyCode == "ZALDAREN") return true;
            return false;
        }
        public static bool IsQuameren()
        {
            if (CompanyCode == "QUAMEREN") return true;
            return false;
        }
        public static bool IsVeltatec()
        {
            if (CompanyCode == "VELTATEC") return true;
            return false;
        }
        public static bool IsDraderel()
        {
            if (CompanyCode == "DRADEREL") return true;
            return false;
        }

        public static bool IsObnora()
        {
            if (CompanyCode == "OBNORA") return true;
            return false;
        }

        /// <summary>
        /// The code compared here is not spelled like the method name.
        /// </summary>
        public static bool IsObnoraAG()
        {
            if (CompanyCode == "ENVACOAG") return true;
            return false;
        }

        public static bool IsEmbalajes()
        {
            if (CompanyCode == "EMBALAJES") return true;
            return false;
        }

        public static bool IsBRAVIVIO()
        {
            if (CompanyCode == "BRAVIVIO") return true;
            return false;
        }

        public static bool IsDORDANIA()
        {
            if (CompanyCode == "DORDANIA") return true;
            return false;
        }

        public static bool IsFentenia()
        {
            if (CompanyCode == "FENTENIA") return true;
            return false;
        }

        public static bool IsGardano()
        {
            if (CompanyCode == "GARDANO") return true;
            return false;
        }

        public static bool IsPapeleraALLALIN()
        {
            if (CompanyCode == "ALLALIN") return true;
            return false;
        }

        public static bool IsPapeleraTORDALIN()
        {
            if (CompanyCode == "TORDALIN") return true;
            return false;
        }

        public static bool IsProcarsa()
        {
            if (CompanyCode == "PROCARSA") return true;
            return false;
        }

        public static bool IsQualeTro()
        {
            if (CompanyCode == "QUALETRO") return true;
            return false;
        }

        public static bool IsRennebex()
        {
            if (CompanyCode == "RENNEBEX") return true;
            return false;
        }

        public static bool IsSaeco()
        {
            if (CompanyCode == "SAECO") return true;
            return false;
        }

        public static bool IsWELVIVIO()
        {
            if (CompanyCode == "WELVIVIO") return true;
            return false;
        }

        public static bool IsElrorio()
        {
            if (CompanyCode == "ELRORIO") return true;
            return false;
        }

        public static bool IsZALVIFEN()
        {
            if (CompanyCode == "ZALVIFEN") return true;
            return false;
        }

        /// <summary>
        /// Same test as IsZALVIFEN, so the two always agree.
        /// </summary>
        public static bool IsZALVIFENInterface()
        {
            if (CompanyCode == "ZALVIFEN") return true;
            return false;
        }
    }
}
