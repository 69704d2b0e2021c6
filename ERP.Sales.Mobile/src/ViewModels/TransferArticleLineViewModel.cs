/*
 * Represents one article row of an inventory transfer note as two itart lines of the same
 * InventoryNoteDocument. The load line holds a positive quantity and the unload line a negative
 * one. Setting VrCargue or VrDescargue creates the matching line on first use and writes the
 * quantity through the document. NuevoSaldo combines both quantities with SaldoActual. The code,
 * name and presentation are read from whichever line exists, so at least one line must be set
 * before they are read.
 */
using Fennetix.Common.MVVM;
using ERP.Core.Mobile;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile.ViewModels
{
    public class TransferArticleLineViewModel : Fennetix.Common.Core.BindableBase
    {
        itart _itPos; itart _itNeg;
        InventoryNoteDocument BuilderNotaIven;

        public TransferArticleLineViewModel(InventoryNoteDocument docB)
        {
            BuilderNotaIven = docB;
        }

        public itart itemPos
        {
            get { return _itPos; }

            set
            {
                // The handler is attached only when the reference changes, which keeps one item
                // from being subscribed twice.
                if (value != _itPos)
                {
                    _itPos = value;
                    _itPos.PropertyChanged += itPos_PropertyChanged;
                }
            }
        }

        void itPos_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {


        }

        public itart itemNeg
        {
            get { return _itNeg; }

            set
            {
                if (value != _itNeg)
                {
                    _itNeg = value;
                    _itNeg.PropertyChanged += itNeg_PropertyChanged;
                }
            }
        }

        void itNeg_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {


        }


        public decimal VrCargue
        {
            get
            {
                // Without a load line, the load quantity reads as 0.
                if (itemPos == null) { return 0; }

                return itemPos.cantidadpres;
            }
            set
            {
                // Negative input is clamped to 0. The first set creates the line through AddItart
                // using Codigo, which at that point comes from the unload line.
                if (value < 0) { value = 0; }

                if (itemPos == null)
                {
                    itemPos = BuilderNotaIven.AddItart(Codigo, 1, false);
                }

                BuilderNotaIven.SetCantidadPres(value, itemPos, true);
                OnPropertyChanged(nameof(VrCargue));
                OnPropertyChanged(nameof(NuevoSaldo));
                OnPropertyChanged(nameof(CargueDestacado));
            }
        }

        public decimal VrDescargue
        {
            get
            {
                if (itemNeg == null) { return 0; }

                // The unload line stores a negative quantity, so a stored -5 shows as 5.
                return -1 * itemNeg.cantidadpres;
            }
            set
            {
                if (value < 0) { value = 0; }

                if (itemNeg == null)
                {
                    itemNeg = BuilderNotaIven.AddItart(Codigo, 1, false);
                }

                // The entered quantity is negated before storing, so entering 5 stores -5 on the
                // unload line.
                BuilderNotaIven.SetCantidadPres(-1 * value, itemNeg, true);
                OnPropertyChanged(nameof(VrDescargue));
                OnPropertyChanged(nameof(NuevoSaldo));
                OnPropertyChanged(nameof(DescargueDestacado));
            }
        }

        public bool CargueDestacado
        {
            get
            {
                if (VrCargue != 0)
                { return true; }

                return false;
            }
        }

        public bool DescargueDestacado
        {
            get
            {
                if (VrDescargue != 0)
                { return true; }

                return false;
            }
        }

        public string Codigo
        {
            get
            {
                // Uses the load line when present and falls back to the unload line.
                if (itemPos == null) { return itemNeg.articuloID; }

                return itemPos.articuloID;
            }
        }

        public string Nomarticulo
        {
            get
            {
                if (itemPos == null) { return itemNeg.articulo.detalle; }

                return itemPos.articulo.detalle;
            }
        }

        public string Presentacion
        {
            get
            {
                if (itemPos == null) { return itemNeg.presentacion; }

                return itemPos.presentacion;
            }
            set
            {
                // The same presentation is applied to both lines so they stay aligned.
                BuilderNotaIven.SetPresentacion(value, itemPos);
                BuilderNotaIven.SetPresentacion(value, itemNeg);
                OnPropertyChanged(nameof(Presentacion));
            }
        }

        decimal _SaldoActual;
        public decimal SaldoActual
        {
            get => _SaldoActual;
            set
            {
                _SaldoActual = value;
                OnPropertyChanged(nameof(SaldoActual));
                // NuevoSaldo depends on this value, so it is notified too.
                OnPropertyChanged(nameof(NuevoSaldo));
            }
        }

        public decimal NuevoSaldo
        {
            get
            {
                // For example, a current balance of 10, a load of 4 and an unload of 3 give 11.
                return SaldoActual + VrCargue - VrDescargue;
            }

        }

    }
}
