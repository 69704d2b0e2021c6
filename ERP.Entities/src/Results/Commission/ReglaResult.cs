/*
 * Wraps a regla entity with an extra nombreniveldetalle display string.
 */
using ERP.Constants;

namespace ERP.Entities.Results.Commission
{
    public class ReglaResult
    {
        public regla regla { get; set; }

        public string nombreniveldetalle { get; set; }
    }
}
