/*
 * Holds a user login together with two nullable ints, empresaID and big.
 */
using System;

namespace ERP.Entities.Results
{
    public class Usuarios_Result
    {
        public string logusucreo { get; set; }

        public Nullable<int> empresaID { get; set; }

        public Nullable<int> big { get; set; }
    }
}
