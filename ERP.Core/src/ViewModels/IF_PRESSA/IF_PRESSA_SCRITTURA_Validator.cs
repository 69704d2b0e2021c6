/*
 * FluentValidation rules for an IF_PRESSA_SCRITTURA that check four press values against ranges,
 * each reported under the name given by WithName.
 */
using DynaConnect.IF_PRESSA;
using FluentValidation;

namespace ERP.Core.ViewModels.IF_PRESSA
{
    public class IF_PRESSA_SCRITTURA_Validator : AbstractValidator<IF_PRESSA_SCRITTURA>
    {
        /// <summary>
        /// Both bounds are excluded because GreaterThan and LessThan are strict: with whole numbers
        /// STRETTOIO 1 accepts 101 to 219, while 100 and 220 fail.
        /// </summary>
        private const int P3_PS_STRETTOIO1_MIN = 100;
        private const int P3_PS_STRETTOIO1_MAX = 220;
        private const int P3_PS_STRETTOIO2_MIN = 100;
        private const int P3_PS_STRETTOIO2_MAX = 260;
        private const int P3_LUGH_BALLA_MIN = 6;
        private const int P3_LUGH_BALLA_MAX = 35;
        private const int P3_GIRI_ANNOD_MIN = 7;
        private const int P3_GIRI_ANNOD_MAX = 11;
        public IF_PRESSA_SCRITTURA_Validator()
        {
            // NotEmpty also rejects the type's default value, so 0 fails before the range is
            // checked.
            RuleFor(SCRITTURA => SCRITTURA.P3_PS_STRETTOIO1).NotEmpty().NotNull().GreaterThan(P3_PS_STRETTOIO1_MIN).LessThan(P3_PS_STRETTOIO1_MAX).WithName("STRETTOIO 1");
            RuleFor(SCRITTURA => SCRITTURA.P3_PS_STRETTOIO2).NotEmpty().NotNull().GreaterThan(P3_PS_STRETTOIO2_MIN).LessThan(P3_PS_STRETTOIO2_MAX).WithName("STRETTOIO 2");
            RuleFor(SCRITTURA => SCRITTURA.P3_LUNGH_BALLA).NotEmpty().NotNull().GreaterThan(P3_LUGH_BALLA_MIN).LessThan(P3_LUGH_BALLA_MAX).WithName("LUNGHEZZA BALLA");
            RuleFor(SCRITTURA => SCRITTURA.P3_GIRI_ANNOD).NotEmpty().NotNull().GreaterThan(P3_GIRI_ANNOD_MIN).LessThan(P3_GIRI_ANNOD_MAX).WithName("GIRI ANNOD.");
        }
    }
}
