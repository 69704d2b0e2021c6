/*
 * Binds PrototypeType models to FluentValidation for PrototypeTypeModel.Validate; its constructor
 * adds no rules.
 */
#region Usings



using FluentValidation;

using ERP.Database;

using ERP.Core.Properties;


using System.Linq.Expressions;

using ERP.Domain;





#endregion Usings



namespace ERP.Core.Models

{
    public class PrototypeTypeValidator : AbstractValidator<BaseModel<PrototypeType, IGenericTable<ITableField>>>

    {

        

        public PrototypeTypeValidator()

        {

            

        }
    }

}
