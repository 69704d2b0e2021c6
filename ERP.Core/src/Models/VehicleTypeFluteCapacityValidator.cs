/*
 * Validates a vehicle type flute capacity model by requiring a chosen flute and an available area
 * with limited decimals, labelling each error with a localized field name.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using MindFusion.Diagramming;
using System.ComponentModel.DataAnnotations;
using VehicleTypeFluteCapacity = ERP.Database.VehicleTypeFluteCapacity;

namespace ERP.Core.Models
{
    public class VehicleTypeFluteCapacityValidator : AbstractValidator<BaseModel<VehicleTypeFluteCapacity, IGenericTable<ITableField>>>
    {
        public VehicleTypeFluteCapacityValidator()
        {
            RuleFor(VehicleTypeFluteCapacityModel => VehicleTypeFluteCapacityModel.Entity.FluteId).NotEmpty().NotEqual(0).WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"));
            // ScalePrecision(4, 15) allows at most 4 decimal places within 15 digits in total, so
            // 12.3456 passes and 12.34567 fails.
            RuleFor(VehicleTypeFluteCapacityModel => VehicleTypeFluteCapacityModel.Entity.AvailableM2).NotEmpty().ScalePrecision(4, 15).WithName(App.Resources.GetByKey("VehicleTypeFluteCapacities.VehicleTypeFluteCapacity.M2.Label"));
        }
    }
}
