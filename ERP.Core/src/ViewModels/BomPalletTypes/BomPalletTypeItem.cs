namespace ERP.Core.ViewModels.BomPalletTypes
{
    using System.Collections.Generic;
    using ERP.Core.Models;

    /// <summary>
    /// One candidate pallet-layer layout of BomPalletTypeCalculationsViewModel: side 1 runs along the
    /// pallet width, side 2 along its length; sizes are in real units, the Visual* values in drawing
    /// units (real size / Scale).
    /// </summary>
    public class BomPalletTypeItem
    {
        private readonly BomPalletTypeCalculationsViewModel _sourceViewModel;

        public BomPalletTypeItem(BomPalletTypeCalculationsViewModel sourceViewModel)
        {
            _sourceViewModel = sourceViewModel;
        }

        public string Name { get; set; }

        /// <summary>Size the layout covers along each side.</summary>
        public int SIDE1 { get; set; }
        public int SIDE2 { get; set; }

        /// <summary>Pallet side.</summary>
        public int SIDE1B { get; set; }
        public int SIDE2B { get; set; }

        /// <summary>Overhang the layout may use on each side (0 when it uses none).</summary>
        public int SIDE1S { get; set; }
        public int SIDE2S { get; set; }

        /// <summary>Boxes (or blocks) along each side.</summary>
        public int SIDE1P { get; set; }
        public int SIDE2P { get; set; }

        /// <summary>Room left over on each side.</summary>
        public int SIDE1R { get; set; }
        public int SIDE2R { get; set; }

        /// <summary>Box sides, for the mosaic and odd layouts.</summary>
        public int SIDE1V { get; set; }
        public int SIDE2V { get; set; }

        /// <summary>Room on each side: the pallet side plus the overhang used.</summary>
        public int SIDE1BS => SIDE1B + SIDE1S;
        public int SIDE2BS => SIDE2B + SIDE2S;

        /// <summary>The pallet side alone, without overhang: coverage is taken over this area.</summary>
        public int SIDE1BSNET => SIDE1B;
        public int SIDE2BSNET => SIDE2B;

        public int PILES { get; set; }

        public decimal COVERAGE { get; set; }

        /// <summary>The layouts are ranked by floor coverage.</summary>
        public decimal RATING => COVERAGE;

        /// <summary>A layout can be used when it holds piles on a footprint that fits.</summary>
        public bool ISDUABLE => PILES > 0 && SIDE1 > 0 && SIDE2 > 0;

        /// <summary>Real units per drawing unit.</summary>
        public decimal Scale { get; set; }

        public decimal VisualSIDE1 => ToVisual(SIDE1);
        public decimal VisualSIDE2 => ToVisual(SIDE2);
        public decimal VisualSIDE1V => ToVisual(SIDE1V);
        public decimal VisualSIDE2V => ToVisual(SIDE2V);

        /// <summary>One box along each side, in drawing units.</summary>
        public decimal PartialVisualSIDE1 => SIDE1P == 0 ? 0 : VisualSIDE1 / SIDE1P;
        public decimal PartialVisualSIDE2 => SIDE2P == 0 ? 0 : VisualSIDE2 / SIDE2P;

        /// <summary>The outline of the layout in drawing units.</summary>
        public List<Line> DispositionLines { get; } = new List<Line>();

        private decimal ToVisual(int size)
        {
            return Scale == 0 ? 0 : size / Scale;
        }
    }
}
