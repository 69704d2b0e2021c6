/*
 * Converts TrayAssemblyCost entities to and from MelsaNex object models, passing supplier,
 * product, customer and tool family to their own parsers. GetId first resolves those four related
 * ids, which can itself create rows, and then looks for a non-deleted cost with the same product,
 * supplier, customer and tool family. A match gets its assembly and transport costs overwritten
 * and saved; otherwise a new cost row is inserted and saved. TryGetId wraps GetId and turns null
 * input or a zero result into null.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class TrayAssemblyCostMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Nested objects are decoded by their own parsers, and isDeleted is copied as received.
        /// </summary>
        public static TrayAssemblyCost Decode(TrayAssemblyCostObjectModel TrayAssemblyCostObjectModel)
        {
            if(TrayAssemblyCostObjectModel == null)
            {
                return null;
            }

            return new TrayAssemblyCost
            {
                Supplier = SupplierMelsaNexParser.Decode(TrayAssemblyCostObjectModel.supplier),
                Product = ProductMelsaNexParser.Decode(TrayAssemblyCostObjectModel.product),
                AssemblyCost = TrayAssemblyCostObjectModel.assemblyCost,
                TransportCost = TrayAssemblyCostObjectModel.transportCost,
                IsDeleted = TrayAssemblyCostObjectModel.isDeleted,
                Customer = CustomerMelsaNexParser.Decode(TrayAssemblyCostObjectModel.customer),
                ToolFamily = ToolFamilyMelsaNexParser.Decode(TrayAssemblyCostObjectModel.toolFamily)
            };
        }

        /// <summary>
        /// The query behind entities is run twice, once by Any and once by ToList. Null or empty
        /// input returns null, and each element is mapped field for field as Encode does.
        /// </summary>
        public static List<TrayAssemblyCostObjectModel> EncodeMany(IQueryable<TrayAssemblyCost> entities)
        {
            if(entities == null || !entities.Any())
            {
                return null;
            }

            try
            {
                return entities.ToList().Select(x => new TrayAssemblyCostObjectModel
                {
                    supplier = SupplierMelsaNexParser.Encode(x.Supplier),
                    product = ProductMelsaNexParser.Encode(x.Product),
                    assemblyCost = x.AssemblyCost,
                    transportCost = x.TransportCost,
                    isDeleted = x.IsDeleted,
                    customer = CustomerMelsaNexParser.Encode(x.Customer),
                    toolFamily = ToolFamilyMelsaNexParser.Encode(x.ToolFamily)
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static TrayAssemblyCostObjectModel Encode(TrayAssemblyCost entity)
        {
            if(entity == null)
            {
                return null;
            }

            return new TrayAssemblyCostObjectModel
            {
                supplier = SupplierMelsaNexParser.Encode(entity.Supplier),
                product = ProductMelsaNexParser.Encode(entity.Product),
                assemblyCost = entity.AssemblyCost,
                transportCost = entity.TransportCost,
                isDeleted = entity.IsDeleted,
                customer = CustomerMelsaNexParser.Encode(entity.Customer),
                toolFamily = ToolFamilyMelsaNexParser.Encode(entity.ToolFamily)
            };
        }

        /// <summary>
        /// Produces exactly the same result as Decode.
        /// </summary>
        public static TrayAssemblyCost DecodeForAssembly(TrayAssemblyCostObjectModel trayAssemblyCostObjectModel)
        {
            return Decode(trayAssemblyCostObjectModel);
        }

        public static int GetId(TrayAssemblyCost receivedTrayAssemblyCost, ErpDatabaseContainer dbContext)
        {
            if(receivedTrayAssemblyCost == null)
            {
                return 0;
            }

            // All related ids are resolved before the match query. Any rows these lookups create
            // are saved even when a matching cost already exists.
            int productId = ProductMelsaNexParser.GetId(receivedTrayAssemblyCost.Product, dbContext);
            // The customer lookup passes true here, unlike the other lookups. Its effect is
            // defined in CustomerMelsaNexParser.
            int customerId = CustomerMelsaNexParser.GetId(receivedTrayAssemblyCost.Customer, dbContext, true);
            int supplierId = SupplierMelsaNexParser.GetId(receivedTrayAssemblyCost.Supplier, dbContext);
            // The tool family is optional; TryGetId gives null when the received cost has none.
            int? toolFamilyId = ToolFamilyMelsaNexParser.TryGetId(receivedTrayAssemblyCost.ToolFamily, dbContext);

            var entityFound = dbContext.TrayAssemblyCosts
                .Where(x => x.ProductId == productId
                    && x.SupplierId == supplierId
                    && x.CustomerId == customerId
                    && x.ToolFamilyId == toolFamilyId
                    && !x.IsDeleted)
                .FirstOrDefault();

            // A match keeps its own IsDeleted and related ids; only the two cost values are
            // replaced before saving.
            if(entityFound != null)
            {
                entityFound.AssemblyCost = receivedTrayAssemblyCost.AssemblyCost;
                entityFound.TransportCost = receivedTrayAssemblyCost.TransportCost;
                dbContext.SaveChanges();

                return entityFound.Id;
            }
            else
            {

                // The related ids are looked up a second time rather than reusing the values
                // above. Product and customer go through TryGetId, and IsDeleted is taken from the
                // received object.
                var newTray = new TrayAssemblyCost
                {
                    SupplierId = SupplierMelsaNexParser.GetId(receivedTrayAssemblyCost.Supplier, dbContext),
                    ProductId = ProductMelsaNexParser.TryGetId(receivedTrayAssemblyCost.Product, dbContext),
                    AssemblyCost = receivedTrayAssemblyCost.AssemblyCost,
                    TransportCost = receivedTrayAssemblyCost.TransportCost,
                    IsDeleted = receivedTrayAssemblyCost.IsDeleted,
                    CustomerId = CustomerMelsaNexParser.TryGetId(receivedTrayAssemblyCost.Customer, dbContext),
                    ToolFamilyId = ToolFamilyMelsaNexParser.TryGetId(receivedTrayAssemblyCost.ToolFamily, dbContext)
                };
                dbContext.TrayAssemblyCosts.Add(newTray);
                // Saving here fills newTray.Id for the return value and also commits any other
                // pending changes on the context.
                dbContext.SaveChanges();

                return newTray.Id;
            }
        }

        public static int? TryGetId(TrayAssemblyCost trayAssemblyCost, ErpDatabaseContainer dbContext)
        {
            if (trayAssemblyCost == null)
            {
                return null;
            }

            var result = GetId(trayAssemblyCost, dbContext);

            // Null input is already handled above. This maps an id of 0 from GetId to null, e.g. 0
            // becomes null while 42 is returned unchanged.
            if (MathExtensions.IsNullOrZero(result))
            {
                return null;
            }

            return result;
        }
    }
}
