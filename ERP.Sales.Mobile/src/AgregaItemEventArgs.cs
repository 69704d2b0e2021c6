/*
 * Event data carrying one itart row to handlers, plus a flag saying whether that row is being
 * modified rather than added; the constructor sets both through the public properties.
 */
using System;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile
{
    public class AgregaItemEventArgs : EventArgs
    {
        private itart _FilaItems;
        private bool _ModificandoItem;
     /// <summary>
     /// Modificaitem defaults to false when the caller omits it.
     /// </summary>
     public AgregaItemEventArgs(itart filaitems, bool Modificaitem = false) {
        FilaItems = filaitems;
        ModificandoItem = Modificaitem;
     }

        public itart FilaItems
        {
            get { return _FilaItems; }
            set { _FilaItems = value; }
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
