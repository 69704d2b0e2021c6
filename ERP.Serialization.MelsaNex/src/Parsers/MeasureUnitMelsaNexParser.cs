/*
 * Converts measure units between their MelsaNex object model and the domain MeasureUnit, and
 * writes them to the database. Decode and Encode map Code, Description, Type and ExternalCode.
 * Store upserts by Code through a context it creates and disposes itself, copying ExternalCode,
 * Description and Type over any live row with that Code. GetId and TryGetId both go through Store,
 * so every Id lookup also saves the received values.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class MeasureUnitMelsaNexParser : BaseMelsaNexParser
    {
        public static MeasureUnit Decode(MeasureUnitObjectModel MeasureUnitObjectModel)
        {
            if (MeasureUnitObjectModel == null)
            {
                return null;
            }
            return new MeasureUnit
            {
                Code = MeasureUnitObjectModel.code,
                Description = MeasureUnitObjectModel.description,
                Type = MeasureUnitObjectModel.type,
                ExternalCode = MeasureUnitObjectModel.externalCode                
            };
        }


        public static MeasureUnitObjectModel Encode(MeasureUnit entity)
        {
            if (entity == null){return null;}
            return new MeasureUnitObjectModel
            {
                code = entity.Code,
                description = entity.Description,
                type = entity.Type,
                externalCode = entity.ExternalCode
            };
        }


        /// <summary>
        /// This overload takes a raw object model and decodes it first. A null model ends as a null
        /// result with no database access.
        /// </summary>
        public static MeasureUnit Store(MeasureUnitObjectModel measureUnitObjectModel)
        {
            return Store(Decode(measureUnitObjectModel));
        }


        public static MeasureUnit Store(MeasureUnit receivedMeasureUnit)
        {
            if (receivedMeasureUnit == null)
            {
                return null;
            }

            // A fresh context per call, built from the selected connection string, keeps this save
            // apart from any unit of work the caller has open.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var existingMeasureUnit = dbContext.MeasureUnits.Where(x => x.Code == receivedMeasureUnit.Code && !x.IsDeleted).FirstOrDefault();

                if (existingMeasureUnit == null)
                {
                    // Only Code is set at creation. The shared assignments below fill in the rest
                    // for both new and existing rows.
                    existingMeasureUnit = new MeasureUnit { Code = receivedMeasureUnit.Code };
                    dbContext.MeasureUnits.Add(existingMeasureUnit);
                }

                // These overwrite the stored values even when the received ones are null.
                existingMeasureUnit.ExternalCode = receivedMeasureUnit.ExternalCode;
                existingMeasureUnit.Description = receivedMeasureUnit.Description;
                existingMeasureUnit.Type = receivedMeasureUnit.Type;
                dbContext.SaveChanges();
                return existingMeasureUnit;
            }
        }


        public static int GetId(MeasureUnit receivedMeasureUnit, ErpDatabaseContainer dbContext)
        {
            if (receivedMeasureUnit == null)
            {
                return 0;
            }
            else
            {
                // A non-null unit always reaches Store, so an existing row is updated before its
                // Id is returned.
                return Store(receivedMeasureUnit)?.Id ?? 0;
            }            
        }


        public static int? TryGetId(MeasureUnit receivedMeasureUnit, ErpDatabaseContainer dbContext)
        {
            if (receivedMeasureUnit == null) { return null; }
            int id = GetId(receivedMeasureUnit, dbContext);

            // A 0 Id is reported as null.
            if (MathExtensions.IsNullOrZero(id))
            {
                return null;
            }

            return id;
        }
    }
}
