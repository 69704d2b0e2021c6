/*
 * Wraps a PalletSchema entity with the geometry, scoring, drawing and persistence for one way of
 * laying cases on a pallet. Side1 and Side2 derive the footprint of the case layout from
 * DispositionType, Orientation, the two layer counts and the case dimensions. OversizeType, Piles,
 * Score, Coverage, Overlayability and Duability build on those sides and cache their results in
 * nullable private fields. SchemaImage renders the layout through BuildImage: it draws the pallet
 * outline, a dashed oversize frame and the case rectangles in model units, and converts every
 * coordinate to pixels by dividing by Scale. Set the dimensions (InitializeValues) and the layer
 * counts first, then call RefreshDrawing after any change so the scale, every cache and the image
 * are rebuilt. Save, Delete and the query methods work through Entity Framework contexts, and
 * PalletSchemaValidator checks the entity.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using Image = System.Drawing.Image;

namespace ERP.Core.Models
{
    /// <summary>
    /// All lengths here share one model unit. Every drawing helper takes x along the second
    /// dimension (pallet width, Side2) and y along the first (pallet depth, Side1).
    /// </summary>
    public class PalletSchemaModel : BaseModel<PalletSchema, IGenericTable<ITableField>>
    {
        public PalletSchemaModel()
        {

        }

        /// <summary>
        /// Passes the id and context to the base class, which loads the entity from them.
        /// </summary>
        public PalletSchemaModel(int palletSchemaId, ErpDatabaseContainer dbContext) : base(palletSchemaId, dbContext)
        {

        }

        /// <summary>
        /// Entity.OversizeType, a string column on the entity, is reset to empty even when an
        /// existing entity is passed in. The enum OversizeType property below is a separate,
        /// computed value.
        /// </summary>
        public PalletSchemaModel(PalletSchema entity = null) : base(entity ?? new PalletSchema())
        {
            Entity.OversizeType = "";
        }

        /// <summary>
        /// Pen width in pixels for every line. NetCanvasDimension also subtracts it from the
        /// canvas, so changing it changes the bitmap size.
        /// </summary>
        public int PenSize { get; set; } = 2;

        /// <summary>
        /// Side length in pixels of the square canvas. Scale maps the largest model length onto 95%
        /// of it.
        /// </summary>
        public int CanvasDimension { get; set; } = 200;

        /// <summary>
        /// Case dimensions. Side1, Side2, the case grid and the quotes all multiply these by the
        /// layer counts.
        /// </summary>
        public int VolumetricDimension1 { get; set; } = 200;

        public int VolumetricDimension2 { get; set; } = 300;

        /// <summary>
        /// Pallet footprint. PalletDimension1 runs along Side1 (vertical in the image) and
        /// PalletDimension2 along Side2 (horizontal).
        /// </summary>
        public int PalletDimension1 { get; set; } = 800;

        public int PalletDimension2 { get; set; } = 1200;

        /// <summary>
        /// Extra length allowed beyond each pallet side. A side that exceeds pallet plus oversize
        /// makes the schema not "duable" and gives it a negative score.
        /// </summary>
        public int MaxOversize1 { get; set; } = 280;

        public int MaxOversize2 { get; set; } = 420;

        /// <summary>
        /// Only GetScore reads this: a null value together with Entity.Overlap earns the overlap
        /// bonus.
        /// </summary>
        public int? PalletMaxHeight { get; set; }

        /// <summary>
        /// Paddings in model units, written by DrawImage on each render. TopPadding and LeftPadding
        /// place the pallet outline; the versions with the 2 suffix place the case layout.
        /// </summary>
        public int TopPadding { get; set; }

        public int LeftPadding { get; set; }

        public int TopPadding2 { get; set; }

        public int LeftPadding2 { get; set; }

        public decimal Scale
        {
            get
            {
                // Calculated once and then cached. Zero marks "not yet calculated", so the
                // dimensions and layers must be set before the first read. RefreshDrawing
                // clears the cache.
                if (_scale == decimal.Zero)
                {
                    // The largest of pallet plus oversize on each axis and the two schema sides.
                    // This keeps the pallet frame and an oversized layout on the canvas together.
                    var maxDimension = new[] {PalletDimension1 + MaxOversize1, PalletDimension2 + MaxOversize2, Side1, Side2}.Max();
                    // Model units per pixel. With the defaults and a layout no larger than the
                    // pallet: max(1080, 1620, ...) = 1620, and 1620 / (200 * 0.95) ≈ 8.526, so
                    // 1200 units become about 140 pixels.
                    _scale = (decimal) maxDimension / ((decimal) CanvasDimension * (decimal) 0.95);
                }
                return _scale;
            }
        }

        /// <summary>
        /// Shrinks the canvas by (PenSize - 1) pixels on each side, so 200 with PenSize 2 gives
        /// 198.
        /// </summary>
        public int NetCanvasDimension => CanvasDimension - (PenSize - 1) * 2;

        /// <summary>
        /// Length of the case layout along the first pallet dimension, drawn vertically. Side2 is
        /// the matching length along the second dimension. An unknown DispositionType, or an Odd
        /// schema whose Orientation is neither Horizontal nor Vertical, gives 0.
        /// </summary>
        public int Side1
        {
            get
            {
                switch (Entity.DispositionType)
                {
                    case "Normal":
                        // A Normal layout is a grid: Layers1 rows, each one case deep. Horizontal
                        // uses VolumetricDimension1 as the depth; otherwise the case is turned.
                        // For example, 4 layers of 200 give 800.
                        return Entity.Layers1 * (Entity.Orientation == "Horizontal" ? VolumetricDimension1 : VolumetricDimension2);
                    case "Mosaic":
                        // A Mosaic layout is square. Layers1 / 4 cases (integer division) of
                        // VolumetricDimension1 plus one VolumetricDimension2. For example, 8
                        // layers of 200/300 give 2*200 + 300 = 700 on both sides.
                        return VolumetricDimension1 * (Entity.Layers1 / 4) + VolumetricDimension2;
                    case "Odd":
                        // An Odd layout places two stacks side by side: one of Layers1 cases, one
                        // of Layers2 turned cases. Across the stacks the length is one case of
                        // each dimension. Along them it is the longer stack.
                        if (Entity.Orientation == "Horizontal") return VolumetricDimension1 + VolumetricDimension2;

                        if (Entity.Orientation == "Vertical")
                        {
                            // For example, 5 cases of 200 (1000) beside 3 of 300 (900) give 1000.
                            var sideX1 = VolumetricDimension1 * Entity.Layers1;
                            var sideX2 = VolumetricDimension2 * Layers2;
                            return sideX1 > sideX2 ? sideX1 : sideX2;
                        }
                        break;
                    default:
                        return 0;
                }

                return 0;
            }
        }

        public int Side2
        {
            get
            {
                switch (Entity.DispositionType)
                {
                    case "Normal":
                        // Normal width: Layers2 columns, using VolumetricDimension2 when
                        // Horizontal and VolumetricDimension1 otherwise.
                        return Layers2 * (Entity.Orientation == "Horizontal" ? VolumetricDimension2 : VolumetricDimension1);
                    case "Mosaic":
                        return VolumetricDimension1 * (Entity.Layers1 / 4) + VolumetricDimension2;
                    case "Odd":
                        // Mirrors Side1: for Odd, the stacks run along this side when Orientation
                        // is Horizontal, and across it when Vertical.
                        if (Entity.Orientation == "Horizontal")
                        {
                            var sideX1 = VolumetricDimension1 * Entity.Layers1;
                            var sideX2 = VolumetricDimension2 * Layers2;
                            return sideX1 > sideX2 ? sideX1 : sideX2;
                        }

                        if (Entity.Orientation == "Vertical") return VolumetricDimension1 + VolumetricDimension2;
                        break;
                    default:
                        return 0;
                }

                return 0;
            }
        }

        /// <summary>
        /// Enum computed from the sides, separate from the Entity.OversizeType string that the
        /// constructor clears.
        /// </summary>
        public PalletSchemaOversizesTypeEnum OversizeType
        {
            get
            {
                // This cache and the ones below hold their result until RefreshDrawing clears
                // them.
                if (!_oversizeType.HasValue)
                {
                    _oversizeType = GetOversizes();
                }
                return _oversizeType.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Like the other cached values, this keeps a stale count after the layer counts change
        /// until RefreshDrawing runs.
        /// </summary>
        public int Piles
        {
            get
            {
                if (_piles == null)
                {
                    _piles = GetPiles();
                }
                return _piles.GetValueOrDefault();
            }
        }

        public decimal Score
        {
            get
            {
                if (!_score.HasValue)
                {
                    _score = GetScore();
                }
                return _score.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Unlike Score, this returns a percentage.
        /// </summary>
        public decimal Coverage
        {
            get
            {
                const int percentage = 100;

                if (!_coverage.HasValue)
                {
                    // The part of the pallet area covered by the layout, with each side capped at
                    // the pallet side, rounded to two decimals. For example, sides 600 and 1200 on
                    // an 800x1200 pallet give 720000 / 960000 = 0.75.
                    _coverage = Math.Round((decimal) ((Side1 > PalletDimension1 ? PalletDimension1 : Side1)*(Side2 > PalletDimension2 ? PalletDimension2 : Side2))/(PalletDimension1 * PalletDimension2), 2);
                    // Scales the fraction to a percentage, so 0.75 becomes 75.00.
                    _coverage = _coverage * percentage;
                }

                return _coverage.GetValueOrDefault();
            }
        }

        public bool Overlayability
        {
            get
            {
                if (_overlayability == null)
                {
                    // True only when Entity.Overlap is false and the layout nearly fills the
                    // shorter pallet side, within 100 units. On an 800x1200 pallet the check is
                    // Side1 >= 700. On a 1200x800 pallet it is Side2 >= 700.
                    _overlayability = !Entity.Overlap && (PalletDimension1 > PalletDimension2 ? Side2 >= PalletDimension2 - 100 : Side1 >= PalletDimension1 - 100);
                }
                return _overlayability.GetValueOrDefault();
            }
        }

        public bool Duability
        {
            get
            {
                if (_duability == null)
                {
                    _duability = IsDuable();
                }
                return _duability.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Sets every dimension used by Scale and the geometry without clearing any cache. Call it
        /// before the first read of Scale, or follow it with RefreshDrawing.
        /// </summary>
        public void InitializeValues(int volumetricDimension1, int volumetricDimension2, int palletDimension1, int palletDimension2, int? palletMaxHeight, int maxOversize1, int maxOversize2, int canvasDimension)
        {
            VolumetricDimension1 = volumetricDimension1;
            VolumetricDimension2 = volumetricDimension2;

            PalletDimension1 = palletDimension1;
            PalletDimension2 = palletDimension2;

            PalletMaxHeight = palletMaxHeight;

            MaxOversize1 = maxOversize1;
            MaxOversize2 = maxOversize2;

            CanvasDimension = canvasDimension;
        }

        /// <summary>
        /// A schema is "duable" when neither side exceeds its pallet side plus the allowed
        /// oversize. For example, Side1 1200 against 800 + 280 = 1080 fails.
        /// </summary>
        public bool IsDuable()
        {
            // Only when CustomizedCode.IsElrorio() returns true does an Odd layout also limit how
            // much the two stacks may differ in length.
            if (CustomizedCode.IsElrorio() && Entity.DispositionType == "Odd")
            {
                var sideX1 = VolumetricDimension1 * Entity.Layers1;
                var sideX2 = VolumetricDimension2 * Layers2;
                // Subtracts the shorter from the longer stack as chosen by layer count, not by
                // length. A stack with more layers but less length gives a negative difference and
                // fails.
                var difference = Entity.Layers1 > Layers2 ? sideX1 - sideX2 : sideX2 - sideX1;
                if (difference > 200 || difference < 0) return false;
            }
            return !(Side1 > PalletDimension1 + MaxOversize1) && !(Side2 > PalletDimension2 + MaxOversize2);
        }

        /// <summary>
        /// Normal multiplies the grid's rows by its columns. Mosaic counts Layers1, which the
        /// validator requires to be a multiple of 4. Odd adds the two stacks. Any other disposition
        /// has no piles.
        /// </summary>
        public int GetPiles()
        {
            switch (Entity.DispositionType)
            {
                case "Normal":
                    return Entity.Layers1*Layers2;
                case "Mosaic":
                    return Entity.Layers1;
                case "Odd":
                    return Entity.Layers1 + Layers2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The order matters. Vertical means only Side1 exceeds its pallet side, Horizontal means
        /// only Side2 exceeds, and Double means both exceed.
        /// </summary>
        public PalletSchemaOversizesTypeEnum GetOversizes()
        {
            if (Side1 <= PalletDimension1 && Side2 <= PalletDimension2) return PalletSchemaOversizesTypeEnum.None;
            if (Side2 <= PalletDimension2) return PalletSchemaOversizesTypeEnum.Vertical;
            if (Side1 <= PalletDimension1) return PalletSchemaOversizesTypeEnum.Horizontal;
            return PalletSchemaOversizesTypeEnum.Double;
        }

        /// <summary>
        /// Scores a duable schema by multiplying its piles by bonuses and its coverage fraction. A
        /// schema that is not duable gets a negative score: the out-of-bounds area per pile.
        /// </summary>
        public decimal GetScore()
        {
            if (Duability)
            {
                // For example, a 4x4 Normal grid filling an 800x1200 pallet gives 16 * 2.5 = 40.
                // The overlap bonus (when Overlap is false) brings it to 53.2, and coverage 1.00
                // keeps it at 53.2.
                var score = (decimal) Piles;

                if (OversizeType == PalletSchemaOversizesTypeEnum.None)
                {
                    score *= (decimal) 2.5;
                }

                // Single-axis oversize gets a smaller bonus than none. A Double oversize gets no
                // multiplier.
                if (OversizeType == PalletSchemaOversizesTypeEnum.Horizontal || OversizeType == PalletSchemaOversizesTypeEnum.Vertical)
                {
                    score *= new decimal(1.75);
                }

                if ((PalletMaxHeight == null && Entity.Overlap) || Overlayability)
                {
                    score *= new decimal(1.33);
                }

                // Same fraction as Coverage but not scaled to a percentage. It is recomputed here
                // rather than read from Coverage.
                var coverage = Math.Round((decimal) ((Side1 > PalletDimension1 ? PalletDimension1 : Side1)*(Side2 > PalletDimension2 ? PalletDimension2 : Side2))/(PalletDimension1 * PalletDimension2), 2);
                score *= coverage;

                return score;
            }
            // Limits including the allowed oversize. The cases below measure how far the layout
            // reaches beyond them.
            var maxDimension1 = (decimal) PalletDimension1 + MaxOversize1;
            var maxDimension2 = (decimal) PalletDimension2 + MaxOversize2;
            var schemaDimension1 = (decimal) Side1;
            var schemaDimension2 = (decimal) Side2;
            // When both sides exceed, the whole area beyond the limit rectangle is penalised.
            if (schemaDimension1 > maxDimension1 && schemaDimension2 > maxDimension2) return -(schemaDimension1 * schemaDimension2 - maxDimension1 * maxDimension2) / Piles;
            // For example, Side1 1200 against a limit of 1080 with Side2 1000 and 16 piles gives
            // -(120 * 1000) / 16 = -7500.
            if (schemaDimension1 > maxDimension1) return -((schemaDimension1 - maxDimension1) * schemaDimension2) / Piles;
            if (schemaDimension2 > maxDimension2) return -((schemaDimension2 - maxDimension2) * schemaDimension1) / Piles;
            return decimal.Zero;
        }

        /// <summary>
        /// Clearing _scale to zero makes Scale recompute on the next read. Every cached metric is
        /// cleared along with the image.
        /// </summary>
        public void RefreshDrawing()
        {
            _scale = decimal.Zero;
            _oversizeType = null;
            _piles = null;
            _score = null;
            _coverage = null;
            _overlayability = null;
            _duability = null;

            _schemaImage = null;
            // Raising the change notification makes bound views read SchemaImage again, which
            // rebuilds the image from the current values.
            NotifyPropertyChanged("SchemaImage");
        }

        /// <summary>
        /// Built lazily. A failed render returns null, leaves the cache null and is retried on the
        /// next read.
        /// </summary>
        public BitmapImage SchemaImage
        {
            get
            {
                if (_schemaImage == null)
                {
                    _schemaImage = BuildImage(out _);
                }

                return _schemaImage;
            }
        }

        /// <summary>
        /// Renders the schema and returns it as a BitmapImage. The out parameter gets the drawn
        /// Bitmap. Any exception during drawing or encoding makes both results null.
        /// </summary>
        public BitmapImage BuildImage(out Bitmap image)
        {
            try
            {
                image = new Bitmap(NetCanvasDimension, NetCanvasDimension);
                byte[] bytes;
                using (var ms = new MemoryStream())
                {
                    // The Bitmap is encoded to PNG in memory, and the bytes are read back as a
                    // BitmapImage.
                    image = BuildImageBitMap();
                    image.Save(ms, ImageFormat.Png);
                    bytes = ms.ToArray();
                }
                using (var ms = new MemoryStream(bytes))
                {
                    var src = new BitmapImage();
                    src.BeginInit();
                    src.CreateOptions = BitmapCreateOptions.None;
                    // OnLoad makes EndInit read the whole stream, so the MemoryStream can be
                    // disposed when the using block ends.
                    src.CacheOption = BitmapCacheOption.OnLoad;
                    src.StreamSource = ms;
                    src.EndInit();
                    return src;
                }
            }
            catch
            {
                image = null;
                return null;
            }
        }

        /// <summary>
        /// Creates a square bitmap of NetCanvasDimension pixels with a white background. DrawImage
        /// then paints everything onto it.
        /// </summary>
        public Bitmap BuildImageBitMap()
        {
            var image = new Bitmap(NetCanvasDimension, NetCanvasDimension);
            using (var graph = Graphics.FromImage(image))
            {
                graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                graph.Clear(Color.White);
                DrawImage(graph);
            }
            return image;
        }

        /// <summary>
        /// Draws in three layers: pallet outline, dashed oversize frame, then the cases. Each layer
        /// has its own padding, and every value is kept in model units until DrawLine divides by
        /// Scale.
        /// </summary>
        public void DrawImage(Graphics graphics)
        {

            // Side1 exceeding its pallet side yields Vertical, so the depth oversize applies for
            // Vertical or Double. The width oversize applies for Horizontal or Double.
            var side1Oversize = OversizeType == PalletSchemaOversizesTypeEnum.Vertical || OversizeType == PalletSchemaOversizesTypeEnum.Double ? MaxOversize1 : 0;
            var side2Oversize = OversizeType == PalletSchemaOversizesTypeEnum.Horizontal || OversizeType == PalletSchemaOversizesTypeEnum.Double ? MaxOversize2 : 0;

            CanvasOffset(side1Oversize, side2Oversize, out var side1CanvasOffset, out var side2CanvasOffset);

            // The pallet is drawn half an oversize in from the frame, so the dashed frame
            // surrounds it evenly.
            var halfSide1Oversize = side1Oversize != 0 ? side1Oversize / 2 : 0;
            var halfSide2Oversize = side2Oversize != 0 ? side2Oversize / 2 : 0;

            // When the layout is wider than pallet plus oversize, the pallet and frame shift right
            // by half the excess so they sit centred under it. Otherwise only the canvas offset
            // applies.
            var leftPadding = (PalletDimension2 + MaxOversize2 > Side2 ? 0 : (Side2 - (PalletDimension2 + MaxOversize2)) / 2) + side2CanvasOffset;
            var topPadding = (PalletDimension1 + MaxOversize1 > Side1 ? 0 : (Side1 - (PalletDimension1 + MaxOversize1)) / 2) + side1CanvasOffset;

            TopPadding = topPadding;
            LeftPadding = leftPadding;

            DrawPallet(graphics, halfSide1Oversize, halfSide2Oversize, leftPadding, topPadding);
            DrawOversizes(graphics, side1Oversize, side2Oversize, halfSide1Oversize, halfSide2Oversize, leftPadding, topPadding);

            // Places the cases. They start at the offset when they overflow the frame. Otherwise
            // they are centred in the pallet, or in pallet plus oversize when they exceed the
            // pallet. For example, Side2 1000 on a 1200 pallet starts 100 units in.
            leftPadding = (Side2 > PalletDimension2 + MaxOversize2 ? 0 : ((Side2 > PalletDimension2 ? PalletDimension2 + MaxOversize2 : PalletDimension2) - Side2) / 2) + side2CanvasOffset;
            topPadding = (Side1 > PalletDimension1 + MaxOversize1 ? 0 : ((Side1 > PalletDimension1 ? PalletDimension1 + MaxOversize1 : PalletDimension1) - Side1) / 2) + side1CanvasOffset;

            TopPadding2 = topPadding;
            LeftPadding2 = leftPadding;

            DrawLines(graphics, leftPadding, topPadding);
        }

        /// <summary>
        /// Centres the drawing on the canvas. It converts the larger of frame and layout to pixels,
        /// halves the pixels left over, and turns that back into model units for the padding.
        /// </summary>
        public void CanvasOffset(int side1Oversize, int side2Oversize, out int side1CanvasOffset, out int side2CanvasOffset)
        {
            var schemaSide1WithOversize = Math.Max(PalletDimension1 + side1Oversize, Side1);
            var schemaSide2WithOversize = Math.Max(PalletDimension2 + side2Oversize, Side2);

            // With the default scale of ≈8.526 and pallet sides 800 and 1200: 800 gives 93 pixels
            // and 1200 gives 140.
            var schemaSide1Adjusted = (int) ((decimal) schemaSide1WithOversize / Scale);
            var schemaSide2Adjusted = (int) ((decimal) schemaSide2WithOversize / Scale);

            // Continuing the example: (198 - 93) / 2 = 52 pixels, times 8.526, gives 443 units.
            // (198 - 140) / 2 = 29 pixels gives 247 units. The halving is integer division before
            // the conversion.
            side1CanvasOffset = (int) ((decimal) ((NetCanvasDimension - schemaSide1Adjusted) / 2) * Scale);
            side2CanvasOffset = (int) ((decimal) ((NetCanvasDimension - schemaSide2Adjusted) / 2) * Scale);
        }

        /// <summary>
        /// Draws the pallet rectangle from (halfSide2Oversize, halfSide1Oversize) to the pallet
        /// size plus those halves, in the static pallet colour.
        /// </summary>
        public void DrawPallet(Graphics graphics, int halfSide1Oversize, int halfSide2Oversize, int leftPadding, int topPadding)
        {
            var pen = new Pen(_palletColor, PenSize);

            DrawLine(graphics, pen, halfSide2Oversize, halfSide2Oversize, //LEFT
                halfSide1Oversize, PalletDimension1 + halfSide1Oversize,
                leftPadding, topPadding, Scale);

            DrawLine(graphics, pen, halfSide2Oversize, PalletDimension2 + halfSide2Oversize, //TOP
                halfSide1Oversize, halfSide1Oversize,
                leftPadding, topPadding, Scale);

            DrawLine(graphics, pen, PalletDimension2 + halfSide2Oversize, PalletDimension2 + halfSide2Oversize, //RIGHT
                halfSide1Oversize, PalletDimension1 + halfSide1Oversize,
                leftPadding, topPadding, Scale);

            DrawLine(graphics, pen, halfSide2Oversize, PalletDimension2 + halfSide2Oversize, //BOTTOM
                PalletDimension1 + halfSide1Oversize, PalletDimension1 + halfSide1Oversize,
                leftPadding, topPadding, Scale);
        }

        /// <summary>
        /// The dashed frame uses one colour when the schema is duable and another when it is not. A
        /// schema with no oversize draws no frame.
        /// </summary>
        public void DrawOversizes(Graphics graphics, int side1Oversize, int side2Oversize, int halfSide1Oversize, int halfSide2Oversize, int leftPadding, int topPadding)
        {
            var color = Duability ? _oversizeColor : _excededOversizeColor;
            var pen = new Pen(color, PenSize)
            {
                DashPattern = new[]
                {
                    (float) 8,
                    (float) 4,
                    (float) 2,
                    (float) 6
                }
            };

            switch (OversizeType)
            {
                case PalletSchemaOversizesTypeEnum.Horizontal:
                    // In the Horizontal case side1Oversize is 0, so the frame's top and bottom
                    // edges lie on the pallet's edges. They are drawn in two pieces, skipping the
                    // span the pallet's solid line already covers.
                    DrawLine(graphics, pen, PalletDimension2 + halfSide2Oversize, PalletDimension2 + side2Oversize, //TOP
                        0,
                        0,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, 0, halfSide2Oversize, //TOP
                        0,
                        0,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, PalletDimension2 + side2Oversize, PalletDimension2 + side2Oversize, //RIGHT
                        0,
                        PalletDimension1 + side1Oversize,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, 0, 0, //LEFT
                        0,
                        PalletDimension1 + side1Oversize,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, PalletDimension2 + halfSide2Oversize, PalletDimension2 + side2Oversize, //BOTTOM
                        PalletDimension1 + side1Oversize,
                        PalletDimension1 + side1Oversize,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, 0, halfSide2Oversize, //BOTTOM
                        PalletDimension1 + side1Oversize,
                        PalletDimension1 + side1Oversize,
                        leftPadding, topPadding, Scale);
                    break;
                case PalletSchemaOversizesTypeEnum.Vertical:
                    // In the Vertical case the frame's left and right edges overlap the pallet's
                    // sides. Only the parts above and below the pallet are drawn dashed.
                    DrawLine(graphics, pen, 0, 0, //LEFT
                        PalletDimension1 + halfSide1Oversize, PalletDimension1 + side1Oversize,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, 0, PalletDimension2, //BOTTOM
                        PalletDimension1 + side1Oversize, PalletDimension1 + side1Oversize,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, PalletDimension2, PalletDimension2, //RIGHT
                        PalletDimension1 + halfSide1Oversize, PalletDimension1 + side1Oversize,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, 0, 0, //LEFT
                        0, halfSide1Oversize,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, 0, PalletDimension2 + halfSide2Oversize, //TOP
                        0, 0,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, PalletDimension2, PalletDimension2, //RIGHT
                        0, halfSide1Oversize,
                        leftPadding, topPadding, Scale);
                    break;
                case PalletSchemaOversizesTypeEnum.Double:
                    // In the Double case the frame is the full rectangle of pallet plus both
                    // oversizes.
                    DrawLine(graphics, pen, 0, PalletDimension2 + MaxOversize2, //TOP
                        0, 0,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, 0, PalletDimension2 + MaxOversize2, //BOTTOM
                        PalletDimension1 + MaxOversize1, PalletDimension1 + MaxOversize1,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, 0, 0, //LEFT
                        0, PalletDimension1 + MaxOversize1,
                        leftPadding, topPadding, Scale);

                    DrawLine(graphics, pen, PalletDimension2 + MaxOversize2, PalletDimension2 + MaxOversize2, //RIGHT
                        0, PalletDimension1 + MaxOversize1,
                        leftPadding, topPadding, Scale);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// The pen is always black. A DispositionType other than the three known ones draws no
        /// cases.
        /// </summary>
        public void DrawLines(Graphics graphics, int leftPadding, int topPadding)
        {
            var casesPen = new Pen(Color.Black, PenSize);

            switch (Entity.DispositionType)
            {
                case "Normal":
                    DrawNormalCase(graphics, casesPen, leftPadding, topPadding);
                    break;
                case "Mosaic":
                    DrawMosaicCaseLines(graphics, casesPen, leftPadding, topPadding);
                    break;
                case "Odd":
                    DrawOddCaseLines(graphics, casesPen, leftPadding, topPadding);
                    break;
            }
        }

        /// <summary>
        /// Draws the Normal grid. Layers2 + 1 vertical lines spaced case2 apart span Side1, and
        /// Layers1 + 1 horizontal lines spaced case1 apart span Side2. For example, 4x4 Horizontal
        /// cases of 200/300 give vertical lines at 0, 300 ... 1200 and horizontal lines at 0, 200
        /// ... 800.
        /// </summary>
        public void DrawNormalCase(Graphics graphics, Pen casesPen, int leftPadding, int topPadding)
        {
            var case1 = Entity.Orientation == "Horizontal" ? VolumetricDimension1 : VolumetricDimension2;
            var case2 = Entity.Orientation == "Horizontal" ? VolumetricDimension2 : VolumetricDimension1;

            for (var i = 0; i <= Layers2; i++)
            {
                DrawLine(graphics, casesPen, case2 * i, case2 * i, 0, Side1, leftPadding, topPadding, Scale);
            }

            for (var i = 0; i <= Entity.Layers1; i++)
            {
                DrawLine(graphics, casesPen, 0, Side2, case1 * i, case1 * i, leftPadding, topPadding, Scale);
            }

            // Quotes are the dimension labels drawn inside the first case. An application setting
            // switches them on, and it is read on every draw.
            if (AppSettings.GetValue<bool>("DepositInformations.ShowPalletSchemasQuotes"))
            {
                // Draw quotes
                DrawQuotes(graphics, case1, case2, leftPadding, topPadding, Scale);
            }
        }

        /// <summary>
        /// Measures the number as text in Times New Roman at the given point size. DrawQuotes uses
        /// it to fit its font to the case.
        /// </summary>
        public static SizeF CalculateDimensionString(int dimension, int fontSize, Graphics graphics)
        {
            return graphics.MeasureString(dimension.ToString(), new Font("Times New Roman", fontSize, FontStyle.Regular));
        }

        /// <summary>
        /// Draws four groups of Layers1 / 4 cases in a pinwheel around a square gap. For 2 per
        /// group with cases 200x300, the square is 700 wide, and the gap at x 300..400, y 300..400
        /// is left empty.
        /// </summary>
        public void DrawMosaicCaseLines(Graphics graphics, Pen casesPen, int leftPadding, int topPadding)
        {
            var stackableRows = Entity.Layers1 / 4;
            var higherDimension = (VolumetricDimension1 > VolumetricDimension2 ? VolumetricDimension1 : VolumetricDimension2);
            var lowerDimension = (VolumetricDimension1 > VolumetricDimension2 ? VolumetricDimension2 : VolumetricDimension1);

            #region Row I + II

            // First group: cases higherDimension wide and lowerDimension tall, stacked down the
            // left edge from the top.
            for (var i = 0; i < stackableRows; i++)
            {
                DrawLine(graphics, casesPen, 0, higherDimension, lowerDimension * i, lowerDimension * i, leftPadding, topPadding, Scale);
                DrawLine(graphics, casesPen, 0, higherDimension, lowerDimension * (i + 1), lowerDimension * (i + 1), leftPadding, topPadding, Scale);
                DrawLine(graphics, casesPen, 0, 0, lowerDimension * i, lowerDimension * (i + 1), leftPadding, topPadding, Scale);
                DrawLine(graphics, casesPen, higherDimension, higherDimension, lowerDimension * i, lowerDimension * (i + 1), leftPadding, topPadding, Scale);
            }

            if (AppSettings.GetValue<bool>("DepositInformations.ShowPalletSchemasQuotes"))
            {
                // Draw quotes
                DrawQuotes(graphics, lowerDimension, higherDimension, leftPadding, topPadding, Scale);
            }

            // Second group: turned cases along the top edge, starting where the first group ends
            // at higherDimension.
            for (var i = 0; i < stackableRows; i++)
            {
                DrawLine(graphics, casesPen, higherDimension + lowerDimension * i, higherDimension + lowerDimension * (i + 1), 0, 0, leftPadding, topPadding, Scale);
                DrawLine(graphics, casesPen, higherDimension + lowerDimension * i, higherDimension + lowerDimension * (i + 1), higherDimension, higherDimension, leftPadding, topPadding, Scale);
                DrawLine(graphics, casesPen, higherDimension + lowerDimension * i, higherDimension + lowerDimension * i, 0, higherDimension, leftPadding, topPadding, Scale);
                DrawLine(graphics, casesPen, higherDimension + lowerDimension * (i + 1), higherDimension + lowerDimension * (i + 1), 0, higherDimension, leftPadding, topPadding, Scale);
            }

            #endregion

            #region Row III + IV

            // Third group: cases stacked down the right edge, starting below the second group.
            for (var i = 0; i < stackableRows; i++)
            {
                DrawLine(graphics, casesPen, lowerDimension * stackableRows, higherDimension + lowerDimension * stackableRows, higherDimension + lowerDimension * i, higherDimension + lowerDimension * i, leftPadding, topPadding, Scale);
                DrawLine(graphics, casesPen, lowerDimension * stackableRows, higherDimension + lowerDimension * stackableRows, higherDimension + lowerDimension * (i + 1), higherDimension + lowerDimension * (i + 1), leftPadding, topPadding, Scale);
                DrawLine(graphics, casesPen, lowerDimension * stackableRows, lowerDimension * stackableRows, higherDimension + lowerDimension * i, higherDimension + lowerDimension * (i + 1), leftPadding, topPadding, Scale);
                DrawLine(graphics, casesPen, higherDimension + lowerDimension * stackableRows, higherDimension + lowerDimension * stackableRows, higherDimension + lowerDimension * i, higherDimension + lowerDimension * (i + 1), leftPadding, topPadding, Scale);
            }

            // Fourth group: turned cases along the bottom edge from the left, starting below the
            // first group.
            for (var i = 0; i < stackableRows; i++)
            {
                DrawLine(graphics, casesPen, lowerDimension * i, lowerDimension * (i + 1), lowerDimension * stackableRows, lowerDimension * stackableRows, leftPadding, topPadding, Scale);
                DrawLine(graphics, casesPen, lowerDimension * i, lowerDimension * (i + 1), higherDimension + lowerDimension * stackableRows, higherDimension + lowerDimension * stackableRows, leftPadding, topPadding, Scale);
                DrawLine(graphics, casesPen, lowerDimension * i, lowerDimension * i, lowerDimension * stackableRows, higherDimension + lowerDimension * stackableRows, leftPadding, topPadding, Scale);
                DrawLine(graphics, casesPen, lowerDimension * (i + 1), lowerDimension * (i + 1), lowerDimension * stackableRows, higherDimension + lowerDimension * stackableRows, leftPadding, topPadding, Scale);
            }

            #endregion
        }

        /// <summary>
        /// Draws two stacks of cases side by side. The second stack (Layers2) is shifted by half
        /// the difference in length so it sits centred against the first. For example, 5 cases of
        /// 200 (1000) beside 3 of 300 (900) give a shift of 50.
        /// </summary>
        public void DrawOddCaseLines(Graphics graphics, Pen casesPen, int leftPadding, int topPadding)
        {
            var sideX1 = VolumetricDimension1 * Entity.Layers1;
            var sideX2 = VolumetricDimension2 * Layers2;
            var difference = Entity.Layers1 > Layers2 ? sideX1 - sideX2 : sideX2 - sideX1;
            var half = difference != 0 ? difference / 2 : 0;

            switch (Entity.Orientation)
            {
                case "Vertical":
                    // Vertical: the first stack runs down the left. Each case is
                    // VolumetricDimension2 wide and VolumetricDimension1 tall.
                    for (var i = 0; i < Entity.Layers1; i++)
                    {
                        DrawLine(graphics, casesPen, 0, 0, VolumetricDimension1 * i, VolumetricDimension1 * (i + 1), leftPadding, topPadding, Scale);
                        DrawLine(graphics, casesPen, 0, VolumetricDimension2, VolumetricDimension1 * i, VolumetricDimension1 * i, leftPadding, topPadding, Scale);
                        DrawLine(graphics, casesPen, VolumetricDimension2, VolumetricDimension2, VolumetricDimension1 * i, VolumetricDimension1 * (i + 1), leftPadding, topPadding, Scale);
                        DrawLine(graphics, casesPen, 0, VolumetricDimension2, VolumetricDimension1 * (i + 1), VolumetricDimension1 * (i + 1), leftPadding, topPadding, Scale);
                    }

                    if (AppSettings.GetValue<bool>("DepositInformations.ShowPalletSchemasQuotes"))
                    {
                        // Draw quotes
                        DrawQuotes(graphics, VolumetricDimension1, VolumetricDimension2, leftPadding, topPadding, Scale);
                    }

                    // The second stack sits to the right at x = VolumetricDimension2. Its turned
                    // cases are VolumetricDimension1 wide and VolumetricDimension2 tall, so the
                    // total width is the sum of both dimensions, matching Side2.
                    for (var i = 0; i < Layers2; i++)
                    {
                        DrawLine(graphics, casesPen, VolumetricDimension2, VolumetricDimension2, VolumetricDimension2 * i + half, VolumetricDimension2 * (i + 1) + half,
                            leftPadding, topPadding, Scale);
                        DrawLine(graphics, casesPen, VolumetricDimension2, VolumetricDimension2 + VolumetricDimension1, VolumetricDimension2 * i + half, VolumetricDimension2 * i + half,
                            leftPadding, topPadding, Scale);
                        DrawLine(graphics, casesPen, VolumetricDimension2 + VolumetricDimension1, VolumetricDimension2 + VolumetricDimension1, VolumetricDimension2 * i + half,
                            VolumetricDimension2 * (i + 1) + half, leftPadding, topPadding, Scale);
                        DrawLine(graphics, casesPen, VolumetricDimension2, VolumetricDimension2 + VolumetricDimension1, VolumetricDimension2 * (i + 1) + half, VolumetricDimension2 * (i + 1) + half,
                            leftPadding, topPadding, Scale);
                    }
                    break;
                case "Horizontal":
                    // Horizontal: the first stack runs along the top. Each case is
                    // VolumetricDimension1 wide and VolumetricDimension2 tall.
                    for (var i = 0; i < Entity.Layers1; i++)
                    {
                        DrawLine(graphics, casesPen, VolumetricDimension1 * i, VolumetricDimension1 * (i + 1), 0, 0, leftPadding, topPadding, Scale);
                        DrawLine(graphics, casesPen, VolumetricDimension1 * i, VolumetricDimension1 * (i + 1), VolumetricDimension2, VolumetricDimension2, leftPadding, topPadding, Scale);
                        DrawLine(graphics, casesPen, VolumetricDimension1 * i, VolumetricDimension1 * i, 0, VolumetricDimension2, leftPadding, topPadding, Scale);
                        DrawLine(graphics, casesPen, VolumetricDimension1 * (i + 1), VolumetricDimension1 * (i + 1), 0, VolumetricDimension2, leftPadding, topPadding, Scale);
                    }

                    if (AppSettings.GetValue<bool>("DepositInformations.ShowPalletSchemasQuotes"))
                    {
                        // Draw quotes
                        DrawQuotes(graphics, VolumetricDimension2, VolumetricDimension1, leftPadding, topPadding, Scale);
                    }

                    // The second stack sits below at y = VolumetricDimension2, shifted right by
                    // half, giving a total height matching Side1.
                    for (var i = 0; i < Layers2; i++)
                    {
                        DrawLine(graphics, casesPen, VolumetricDimension2 * i + half, VolumetricDimension2 * (i + 1) + half, VolumetricDimension2, VolumetricDimension2, leftPadding, topPadding,
                            Scale);
                        DrawLine(graphics, casesPen, VolumetricDimension2 * i + half, VolumetricDimension2 * (i + 1) + half, VolumetricDimension1 + VolumetricDimension2,
                            VolumetricDimension1 + VolumetricDimension2, leftPadding, topPadding, Scale);
                        DrawLine(graphics, casesPen, VolumetricDimension2 * i + half, VolumetricDimension2 * i + half, VolumetricDimension2, VolumetricDimension1 + VolumetricDimension2,
                            leftPadding, topPadding, Scale);
                        DrawLine(graphics, casesPen, VolumetricDimension2 * (i + 1) + half, VolumetricDimension2 * (i + 1) + half, VolumetricDimension2, VolumetricDimension1 + VolumetricDimension2,
                            leftPadding, topPadding, Scale);
                    }
                    break;
            }
        }

        /// <summary>
        /// Labels one case: dimension1 is its height and dimension2 its width, in model units. Each
        /// label is drawn on its own transparent bitmap the size of the case in pixels, which is
        /// then placed at the case's top-left corner.
        /// </summary>
        public static void DrawQuotes(Graphics graphics, int dimension1, int dimension2, int leftPadding, int topPadding, decimal scale)
        {
            #region Adjust Font Size

            var fontSize = 10;
            var d1Height = (int) CalculateDimensionString(dimension1, fontSize, graphics).Height;
            var d1Width = (int) CalculateDimensionString(dimension1, fontSize, graphics).Width;
            var d2Height = (int) CalculateDimensionString(dimension2, fontSize, graphics).Height;
            var d2Width = (int) CalculateDimensionString(dimension2, fontSize, graphics).Width;
            // The space along the case, in pixels, that each label must fit in. dimension1's space
            // loses one label height when the dimension2 label leaves less than d1Height beside
            // it.
            var d2DimensionAdjusted = (int) ((decimal) dimension2 / scale);
            var d1DimensionAdjusted = (int) ((decimal) dimension1 / scale - (d2DimensionAdjusted - d2Width < d1Height ? d2Height : 0));

            // The font grows only for the shorter side's label. Because the loop measures at
            // fontSize + 10, it stops once a font 10 points larger would no longer be narrower
            // than the space. Equal dimensions keep size 10.
            if (dimension1 < dimension2)
            {
                while ((int) CalculateDimensionString(dimension1, fontSize + 10, graphics).Width < d1DimensionAdjusted)
                {
                    fontSize++;

                    d1Width = (int) CalculateDimensionString(dimension1, fontSize, graphics).Width;
                    d2Height = (int) CalculateDimensionString(dimension2, fontSize, graphics).Height;
                    d1Height = (int) CalculateDimensionString(dimension1, fontSize, graphics).Height;
                    d2Width = (int) CalculateDimensionString(dimension2, fontSize, graphics).Width;
                    d1DimensionAdjusted = (int) ((decimal) dimension1 / scale - (d2DimensionAdjusted - d2Width < d1Height ? d2Height : 0));
                }
            }
            else if (dimension2 < dimension1)
            {
                while ((int) CalculateDimensionString(dimension2, fontSize + 10, graphics).Width < d2DimensionAdjusted)
                {
                    fontSize++;

                    d2Width = (int) CalculateDimensionString(dimension2, fontSize, graphics).Width;
                    d1Width = (int) CalculateDimensionString(dimension1, fontSize, graphics).Width;
                    d2Height = (int) CalculateDimensionString(dimension2, fontSize, graphics).Height;
                    d1Height = (int) CalculateDimensionString(dimension1, fontSize, graphics).Height;
                    d1DimensionAdjusted = (int) ((decimal) dimension1 / scale - (d2DimensionAdjusted - d2Width < d1Height ? d2Height : 0));
                }
            }

            #endregion

            #region Dimension 2

            // The width label is drawn when it fits, or when neither fits and the case is wider
            // than tall.
            if (d1Width > d1DimensionAdjusted && d2Width > d2DimensionAdjusted && dimension2 > dimension1 || d2Width < d2DimensionAdjusted)
            {
                var image = new Bitmap((int) ((decimal) dimension2 / scale), (int) ((decimal) dimension1 / scale));
                using (var graph = Graphics.FromImage(image))
                {
                    graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                    graph.Clear(Color.Transparent);

                    // Centres the text horizontally and puts it on the bottom edge. The text
                    // offsets are turned into model units here, because DrawString divides by
                    // scale again.
                    DrawString(graph, dimension2.ToString(), new Font("Times New Roman", fontSize, FontStyle.Regular), Brushes.Black,
                        dimension2 / 2 - (int) ((decimal) (d2Width / 2) * scale), dimension1 - (int) ((decimal) d2Height * scale), 0, 0, scale);

                    graphics.DrawImage(image, decimal.ToInt32((decimal) leftPadding / scale), decimal.ToInt32((decimal) topPadding / scale));
                }
            }

            #endregion

            #region Dimension 1

            // The height label is drawn when it fits, or when neither fits and the case is taller
            // than wide.
            if (d1Width < d1DimensionAdjusted || d1Width > d1DimensionAdjusted && d2Width > d2DimensionAdjusted && dimension1 > dimension2)
            {
                var image = new Bitmap((int) ((decimal) dimension1 / scale), (int) ((decimal) dimension2 / scale));
                using (var graph = Graphics.FromImage(image))
                {
                    graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                    graph.Clear(Color.Transparent);

                    // The text is laid out on a bitmap with width and height swapped, along its
                    // bottom edge, then rotated so it runs vertically along the case.
                    DrawString(graph, dimension1.ToString(), new Font("Times New Roman", fontSize, FontStyle.Regular), Brushes.Black,
                        dimension1 / 2 - (int) ((decimal) (d1Width / 2) * scale), dimension2 - (int) ((decimal) d1Height * scale), 0, 0, scale);

                    image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    graphics.DrawImage(image, decimal.ToInt32((decimal) leftPadding / scale), decimal.ToInt32((decimal) topPadding / scale));
                }
            }

            #endregion
        }

        /// <summary>
        /// Works like DrawQuotes but always draws both labels and grows the font only for longSide.
        /// The longSide value goes on the horizontal bitmap and shortSide on the rotated one.
        /// </summary>
        public static void DrawMosaicQuotes(Graphics graphics, int longSide, int shortSide, int leftPadding, int topPadding, decimal scale)
        {
            #region Adjust Font Size

            var fontSize = 10;
            var d1Height = (int) CalculateDimensionString(longSide, fontSize, graphics).Height;
            var d1Width = (int) CalculateDimensionString(longSide, fontSize, graphics).Width;
            var d2Height = (int) CalculateDimensionString(shortSide, fontSize, graphics).Height;
            var d2Width = (int) CalculateDimensionString(shortSide, fontSize, graphics).Width;
            var d2DimensionAdjusted = (int) ((decimal) shortSide / scale);
            var d1DimensionAdjusted = (int) ((decimal) longSide / scale - (d2DimensionAdjusted - d2Width < d1Height ? d2Height : 0));

            while ((int) CalculateDimensionString(longSide, fontSize + 10, graphics).Width < d1DimensionAdjusted)
            {
                fontSize++;

                d1Width = (int) CalculateDimensionString(longSide, fontSize, graphics).Width;
                d2Height = (int) CalculateDimensionString(shortSide, fontSize, graphics).Height;
                d1Height = (int) CalculateDimensionString(longSide, fontSize, graphics).Height;
                d2Width = (int) CalculateDimensionString(shortSide, fontSize, graphics).Width;
                d1DimensionAdjusted = (int) ((decimal) longSide / scale - (d2DimensionAdjusted - d2Width < d1Height ? d2Height : 0));
            }

            #endregion

            // Dimension 2

            var image2 = new Bitmap((int) ((decimal) longSide / scale), (int) ((decimal) shortSide / scale));
            // Bitmap longSide wide by shortSide tall in pixels. The label is centred along its
            // bottom using the shortSide text's width.
            using (var graph = Graphics.FromImage(image2))
            {
                graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                graph.Clear(Color.Transparent);

                DrawString(graph, longSide.ToString(), new Font("Times New Roman", fontSize, FontStyle.Regular), Brushes.Black,
                    longSide / 2 - (int) ((decimal) (d2Width / 2) * scale), shortSide - (int) ((decimal) d2Height * scale), 0, 0, scale);

                graphics.DrawImage(image2, decimal.ToInt32((decimal) leftPadding / scale), decimal.ToInt32((decimal) topPadding / scale));
            }

            // Dimension 1

            var image1 = new Bitmap((int) ((decimal) shortSide / scale), (int) ((decimal) longSide / scale));
            // The rotated label's offsets use d2Width (the shortSide text) for centring and
            // d1Height for the bottom offset.
            using (var graph = Graphics.FromImage(image1))
            {
                graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                graph.Clear(Color.Transparent);

                DrawString(graph, shortSide.ToString(), new Font("Times New Roman", fontSize, FontStyle.Regular), Brushes.Black,
                    shortSide / 2 - (int) ((decimal) (d2Width / 2) * scale), longSide - (int) ((decimal) d1Height * scale), 0, 0, scale);

                image1.RotateFlip(RotateFlipType.Rotate270FlipNone);
                graphics.DrawImage(image1, decimal.ToInt32((decimal) leftPadding / scale), decimal.ToInt32((decimal) topPadding / scale));
            }
        }

        /// <summary>
        /// Converts model coordinates to pixels: add the padding, divide by scale and truncate. The
        /// result is shifted one pixel right and down. For example, x 1200 with padding 247 at
        /// ≈8.526 gives 169, drawn at 170.
        /// </summary>
        public static void DrawLine(Graphics graphics, Pen pen, int x1, int x2, int y1, int y2, int leftPadding, int topPadding, decimal scale)
        {
            x1 = x1 + leftPadding == 0 ? 0 : (int) ((decimal) (x1 + leftPadding) / scale);
            x2 = x2 + leftPadding == 0 ? 0 : (int) ((decimal) (x2 + leftPadding) / scale);
            y1 = y1 + topPadding == 0 ? 0 : (int) ((decimal) (y1 + topPadding) / scale);
            y2 = y2 + topPadding == 0 ? 0 : (int) ((decimal) (y2 + topPadding) / scale);
            graphics.DrawLine(pen, x1 + 1, y1 + 1, x2 + 1, y2 + 1);
        }

        /// <summary>
        /// Applies the same conversion and one-pixel shift as DrawLine, to text.
        /// </summary>
        public static void DrawString(Graphics graphics, string text, Font font, Brush brush, int x, int y, int leftPadding, int topPadding, decimal scale)
        {
            x = x + leftPadding == 0 ? 0 : (int) ((decimal) (x + leftPadding) / scale);
            y = y + topPadding == 0 ? 0 : (int) ((decimal) (y + topPadding) / scale);
            graphics.DrawString(text, font, brush, x + 1, y + 1);
        }

        /// <summary>
        /// Removes any '#' and reads three pairs of hex digits as red, green and blue, giving an
        /// opaque colour. Fewer than six remaining characters make Substring throw, and non-hex
        /// digits make byte.Parse throw. Characters after the sixth are ignored.
        /// </summary>
        public static Color FromRgbToColor(string color)
        {
            color = color.Replace("#", "");
            var r = byte.Parse(color.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            var g = byte.Parse(color.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            var b = byte.Parse(color.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Looks up the metadata row whose EntityName is PalletSchema with a short-lived context.
        /// The row is cached per instance, and First throws when no such row exists.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _table = dbContext.Tables.Where(x => x.EntityName == "PalletSchema").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every read.
        /// </summary>
        public TableModel TableModel => new(Table as Table);

        /// <summary>
        /// A null Layers2, as the validator requires for Mosaic, counts as 0 in all geometry.
        /// </summary>
        public int Layers2 => Entity.Layers2.GetValueOrDefault();

        /// <summary>
        /// Looks up the localized label by a key built from the raw value. An empty value returns
        /// an empty string without a lookup.
        /// </summary>
        public string DispositionTypeTranslation
        {
            get
            {
                return Entity.DispositionType != string.Empty ? App.Resources.GetByKey($"ComboBoxes.DispositionTypes.Items.{Entity.DispositionType}") : string.Empty;
            }
        }

        public string OrientationTransation
        {
            get
            {
                return Entity.Orientation != string.Empty ? App.Resources.GetByKey($"ComboBoxes.Orientations.Items.{Entity.Orientation}") : string.Empty;
            }
        }

        /// <summary>
        /// Parsed once when the type is initialised. They are public static fields, so a change
        /// applies to every later render.
        /// </summary>
        public static Color _palletColor = FromRgbToColor("#EAA80F");
        public static Color _oversizeColor = FromRgbToColor("#A5DCDB");
        public static Color _excededOversizeColor = FromRgbToColor("#C4413A");

        /// <summary>
        /// A detached entity is added as new. Otherwise the context's tracked changes are saved.
        /// Only a result of exactly one affected row returns the entity; any other count, including
        /// 0 when nothing changed, returns null.
        /// </summary>
        public override PalletSchema Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.PalletSchemas.Add(Entity);
            }

            var rowsReturned = dbContext.SaveChanges();
            if (rowsReturned == 1)
            {
                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is passed, one is created here and disposed after saving. A passed
        /// context is left open for the caller.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var externalDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                externalDbContext = true;
            }

            // First throws when no schema has this id.
            var palletSchema = dbContext.PalletSchemas.First(x => x.Id == id);
            dbContext.PalletSchemas.Remove(palletSchema);

            var rowsReturned = dbContext.SaveChanges();

            if (externalDbContext)
            {
                dbContext.Dispose();
            }

            // True only when exactly one row was affected.
            if (rowsReturned == 1)
            {
                return true;
            }
            return false;
        }

        public override PalletSchema Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override PalletSchema Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override PalletSchema Duplicate(PalletSchema entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each include path is applied before filtering. The entity comes back untracked from a
        /// context that is then disposed, or as null when the id is absent.
        /// </summary>
        public override PalletSchema GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PalletSchema> entities = dbContext.PalletSchemas;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }
                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<PalletSchema> GetEntities(System.Linq.Expressions.Expression<Func<PalletSchema, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PalletSchema> entities = dbContext.PalletSchemas;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }
                // ToList runs the query while the context is still open. The returned sequence is
                // already in memory.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // The validator is created on first use and kept for later calls. The base class then
            // runs it.
            Validator ??= new PalletSchemaValidator();
            return base.Validate();
        }

        /// <summary>
        /// Zero marks the scale as not yet computed. The other nullable caches use null for the
        /// same purpose, and RefreshDrawing resets all of them.
        /// </summary>
        private decimal _scale;
        private PalletSchemaOversizesTypeEnum? _oversizeType;
        private int? _piles;
        private decimal? _score;
        private decimal? _coverage;
        private bool? _overlayability;
        private bool? _duability;
        private BitmapImage _schemaImage;
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Code, DispositionType and Orientation must be non-empty and within their lengths. The
        /// layer rules depend on DispositionType.
        /// </summary>
        public class PalletSchemaValidator : AbstractValidator<BaseModel<PalletSchema, IGenericTable<ITableField>>>
        {
            public PalletSchemaValidator()
            {
                RuleFor(palletSchemaModel => palletSchemaModel.Entity.Code)
                    .NotEmpty()
                    .MaximumLength(10)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

                RuleFor(palletSchemaModel => palletSchemaModel.Entity.DispositionType)
                    .NotEmpty()
                    .MaximumLength(50)
                    .WithName(App.Resources.GetByKey("Entities.PalletSchema.Properties.Disposition.Label"));

                RuleFor(palletSchemaModel => palletSchemaModel.Entity.Orientation)
                    .NotEmpty()
                    .MaximumLength(50)
                    .WithName(App.Resources.GetByKey("Entities.PalletSchema.Properties.Orientation.Label"));

                // Normal and Odd layouts need both layer counts set and non-zero, because Side1,
                // Side2 and Piles multiply or add them.
                When(palletSchemaModel => palletSchemaModel.Entity.DispositionType == "Normal" || palletSchemaModel.Entity.DispositionType == "Odd", () =>
                {
                    RuleFor(palletSchemaModel => palletSchemaModel.Entity.Layers1)
                        .NotNull()
                        .NotEqual(0)
                        .WithName(App.Resources.GetByKey("Entities.PalletSchema.Properties.Layers1.Label"));

                    RuleFor(palletSchemaModel => palletSchemaModel.Entity.Layers2)
                        .NotNull()
                        .NotEqual(0)
                        .WithName(App.Resources.GetByKey("Entities.PalletSchema.Properties.Layers2.Label"));
                });

                // Mosaic uses only Layers1. Layers2 must stay null.
                When(palletSchemaModel => palletSchemaModel.Entity.DispositionType == "Mosaic", () =>
                {
                    RuleFor(palletSchemaModel => palletSchemaModel.Entity.Layers1)
                        .NotNull()
                        .NotEqual(0)
                        .WithName(App.Resources.GetByKey("Entities.PalletSchema.Properties.Layers1.Label"));

                    RuleFor(palletSchemaModel => palletSchemaModel.Entity.Layers2)
                        .Null()
                        .WithName(App.Resources.GetByKey("Entities.PalletSchema.Properties.Layers2.Label"));
                });

                RuleFor(palletSchemaModel => palletSchemaModel)
                    .Custom((palletSchemaModel, context) =>
                    {
                        // Null or zero Layers1 is skipped here, because the rules above already
                        // report it. For Mosaic, a count like 6 fails and 8 passes, since Side1,
                        // Side2 and the drawing split Layers1 into four equal groups.
                        if (palletSchemaModel.Entity.DispositionType == "Mosaic" && !((int?) palletSchemaModel.Entity.Layers1).IsNullOrZero() && palletSchemaModel.Entity.Layers1 % 4 != 0)
                        {
                            context.AddFailure("Il numero delle pile deve essere multiplo di 4.");
                        }
                    });
            }
        }
    }
}
