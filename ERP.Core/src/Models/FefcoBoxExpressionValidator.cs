/*
 * Defines the FluentValidation rules for a FefcoBoxExpression model: a non-zero field path, a
 * sequence, and an Expression whose curly and round brackets are balanced in count. Field errors
 * are named by localized labels.
 */
namespace ERP.Core.Models
{
    using System.Linq;

    using FluentValidation;

    using ERP.Database;
    using ERP.Domain;

    public class FefcoBoxExpressionValidator : AbstractValidator<BaseModel<FefcoBoxExpression, IGenericTable<ITableField>>>
    {
        public FefcoBoxExpressionValidator()
        {
            this.RuleFor(fefcoBoxExpressionModel => fefcoBoxExpressionModel.Entity.FieldPathId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.FefcoBox.Properties.Property.Label"));

            this.RuleFor(fefcoBoxExpressionModel => fefcoBoxExpressionModel.Entity.Sequence)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatus.Properties.Sequence.Label"));

            // This rule applies to the whole model. A null Expression passes unchecked, while an
            // empty one counts zero of each bracket and passes.
            this.RuleFor(fefcoBoxExpressionModel => fefcoBoxExpressionModel)
                .Custom((fefcoBoxExpressionModel, context) =>
                {
                    if (fefcoBoxExpressionModel.Entity.Expression == null)
                    {
                        return;
                    }

                    int openCurlyBrackets = fefcoBoxExpressionModel.Entity.Expression.ToCharArray().Count(x => x == '{');
                    int closedCurlyBrackets = fefcoBoxExpressionModel.Entity.Expression.ToCharArray().Count(x => x == '}');

                    // Each bracket kind is counted over the whole text and compared separately, so
                    // both failures can be reported together. For example, "{a}(b" has one '{' and
                    // one '}' but one '(' and no ')', giving only the round-bracket failure, which
                    // lists both counts.
                    if (openCurlyBrackets != closedCurlyBrackets)
                    {
                        context.AddFailure(Properties.Resources.Entities_FefcoBox_Properties_FormulaSyntaxError_Label + " : { = " + openCurlyBrackets.ToString() + ", } = " + closedCurlyBrackets.ToString());
                    }

                    int openRoundBrackets = fefcoBoxExpressionModel.Entity.Expression.ToCharArray().Count(x => x == '(');
                    int closedRoundBrackets = fefcoBoxExpressionModel.Entity.Expression.ToCharArray().Count(x => x == ')');

                    if (openRoundBrackets != closedRoundBrackets)
                    {
                        context.AddFailure(Properties.Resources.Entities_FefcoBox_Properties_FormulaSyntaxError_Label + " : ( = " + openRoundBrackets.ToString() + ", ) = " + closedRoundBrackets.ToString());
                    }
                });
        }
    }
}
