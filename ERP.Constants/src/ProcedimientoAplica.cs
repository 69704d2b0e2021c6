/*
 * Defines two procedure choices with codes '1' and '2' and labels 'Procedimiento Uno' and
 * 'Procedimiento Dos'. Both are created once in the static constructor and added to Coleccion in
 * that order.
 */
namespace ERP.Constants
{
    public sealed class ProcedimientoAplica
    {
        public ProcedimientoAplica() {; }

        private static CodNomCollec _Coleccion;
        private static CodNom _ProcedimientoUno;
        private static CodNom _ProcedimientoDos;
        static ProcedimientoAplica()
        {
            _Coleccion = new CodNomCollec();
            _ProcedimientoUno = new CodNom("1", "Procedimiento Uno");
            _ProcedimientoDos = new CodNom("2", "Procedimiento Dos");

            // These Add calls read the fields assigned above through their properties.
            Coleccion.Add(ProcedimientoUno);
            Coleccion.Add(ProcedimientoDos);
        }

        public static CodNomCollec Coleccion
        {
            get { return _Coleccion; }
        }
        public static CodNom ProcedimientoUno
        {
            get { return _ProcedimientoUno; }
        }
        public static CodNom ProcedimientoDos
        {
            get { return _ProcedimientoDos; }
        }


    }
} 
