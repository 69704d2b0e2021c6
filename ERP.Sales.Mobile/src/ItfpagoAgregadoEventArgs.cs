/*
 * Event data carrying one itfpago row, exposed as itfp, and a flag telling handlers whether that
 * row is being modified; the flag defaults to false when the constructor omits it.
 */
using System;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile
{
    public class ItfpagoAgregadoEventArgs : EventArgs
    {
        private itfpago _Fila;
        private bool _ModificandoItem;
     public ItfpagoAgregadoEventArgs(itfpago filaitf, bool Modificaitem = false) {
        itfp = filaitf;
        ModificandoItem = Modificaitem;
     }

        ~ItfpagoAgregadoEventArgs()
        {
        }

        public itfpago itfp
        {
            get{return _Fila;}
            set { _Fila = value;}
        }

        public bool ModificandoItem
        {
            get
            {
                return _ModificandoItem;
            }

            set
            {
                _ModificandoItem = value;
            }
        }
    }
}
