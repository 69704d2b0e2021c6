/*
 * Converts sales agents between MelsaNex object models and domain entities, singly or as a list,
 * and resolves a received agent to a database Id. Encode and EncodeMany copy the same five fields:
 * Code, Description, Email, Commission and TransportDeduction. GetId finds a live agent by Code
 * and returns its Id without updating the row. If no agent matches, it inserts a new one from the
 * received values and saves. TryGetId only adds a null result for a null agent.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class SalesAgentMelsaNexParser : BaseMelsaNexParser
    {
        public static SalesAgent Decode(SalesAgentObjectModel SalesAgentObjectModel)
        {
            if (SalesAgentObjectModel == null)
            {
                return null;
            }
            return new SalesAgent
            {
                Code = SalesAgentObjectModel.code,
                Description = SalesAgentObjectModel.description,
                Email = SalesAgentObjectModel.email,
                Commission = SalesAgentObjectModel.commission,
                TransportDeduction = SalesAgentObjectModel.transportDeduction
            };
        }


        public static SalesAgentObjectModel Encode(SalesAgent entity)
        {
            if (entity == null) { return null; }
            return new SalesAgentObjectModel
            {
                code = entity.Code,
                description = entity.Description,
                email = entity.Email,
                commission = entity.Commission,
                transportDeduction = entity.TransportDeduction
            };
        }


        /// <summary>
        /// Returns null, not an empty list, for both a null and an empty input. Otherwise it
        /// returns one object model per entity, in list order.
        /// </summary>
        public static List<SalesAgentObjectModel> EncodeMany(List<SalesAgent> entities)
        {
            if (entities == null || (entities != null && !entities.Any()))
            {
                return null;
            }
            List<SalesAgentObjectModel> salesAgentObjectModels = new List<SalesAgentObjectModel>();
            // The mapping repeats Encode field for field, so the two stay in step only if they are
            // edited together.
            entities.ToList().ForEach(entity => 
            {
                salesAgentObjectModels.Add(new SalesAgentObjectModel
                {
                    code = entity.Code,
                    description = entity.Description,
                    email = entity.Email,
                    commission = entity.Commission,
                    transportDeduction = entity.TransportDeduction
                });
            });
            return salesAgentObjectModels;
        }


        /// <summary>
        /// For a non-null agent, GetId's value is returned as is, so a 0 stays 0 instead of
        /// becoming null.
        /// </summary>
        public static int? TryGetId(SalesAgent receivedSalesAgent, ErpDatabaseContainer dbContext)
        {
            if (receivedSalesAgent == null) { return null; }
            return GetId(receivedSalesAgent, dbContext);
        }


        public static int GetId(SalesAgent receivedSalesAgent, ErpDatabaseContainer dbContext)
        {
            if (receivedSalesAgent == null)
            {
                return 0;
            }

            // Code is the key among rows not marked deleted. A result of 0 means no match and
            // leads to the insert below.
            int existingAgentId = dbContext.SalesAgents
                .Where(x => x.Code == receivedSalesAgent.Code && !x.IsDeleted)
                .Select(x => x.Id)
                .FirstOrDefault();

            if (!MathExtensions.IsNullOrZero(existingAgentId))
            {
                return existingAgentId;
            }

            SalesAgent newAgent = new SalesAgent();
            newAgent.Code = receivedSalesAgent.Code;
            newAgent.Description = receivedSalesAgent.Description;
            newAgent.Email = receivedSalesAgent.Email;
            newAgent.Commission = receivedSalesAgent.Commission;
            newAgent.TransportDeduction = receivedSalesAgent.TransportDeduction;

            dbContext.SalesAgents.Add(newAgent);
            // SaveChanges runs here so that the Id returned below is the one the database
            // assigned.
            dbContext.SaveChanges();

            return newAgent.Id;
        }
    }
}
