/*
 * Holds the print setup of one product: ink and paint counts, their coverage and areas, piece size
 * and printing mode, plus links to the product, quality, cutter and status. Scalar values are
 * assigned through SetProperty of BaseEntity. The four child lists are ObservableCollection
 * instances created in the constructor, so they raise change notifications when items are added or
 * removed. Foreign keys are stored as plain ids next to virtual navigation properties, and nothing
 * in this class keeps an id and its object in step.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A printing plate set for a product: inks, paints, coverages, piece sizes and the machines it fits.
    /// </summary>
    public class StereoDefinition : BaseEntity
    {
        private string _customerReference;
        private int? _cutterId;
        private int? _depositLocationId;
        private string _depositLocationString;
        private decimal? _inkCoverage;
        /// <summary>
        /// InksNumber and PaintsNumber are plain ints, so an unset count reads 0, not null, unlike
        /// the nullable coverage and area values.
        /// </summary>
        private int _inksNumber;
        private decimal? _m2Ink;
        private decimal? _m2Paint;
        private decimal? _paintCoverage;
        private int _paintsNumber;
        /// <summary>
        /// Piece sizes are nullable whole numbers, so null means no size was entered, and callers
        /// must treat it apart from 0.
        /// </summary>
        private int? _pieceLength;
        private int? _pieceWidth;
        private int? _preAssemblyTypeId;
        private int _printingMode;
        /// <summary>
        /// ProductId is not nullable, so a new definition reads 0 here until a product is set.
        /// </summary>
        private int _productId;
        private int? _qualityId;
        private int? _systemStatusId;
        /// <summary>
        /// Starts as null on a new instance.
        /// </summary>
        private DateTime? _internalOkDate;
        /// <summary>
        /// A separate int value, and nothing in this class derives it from the other values.
        /// </summary>
        private int _stereoDefinitionId;

        /// <summary>
        /// Creates the four child lists empty, so a new definition can take children without a null
        /// check. The public setters still allow a list to be replaced or set to null.
        /// </summary>
        public StereoDefinition()
        {
            AlternativeStereoDefinitions = new ObservableCollection<AlternativeStereoDefinition>();
            StereoDefinitionComponents = new ObservableCollection<StereoDefinitionComponent>();
            StereoDefinitionInks = new ObservableCollection<StereoDefinitionInk>();
            StereoDefinitionMachines = new ObservableCollection<StereoDefinitionMachine>();
        }

        public string CustomerReference
        {
            get { return _customerReference; }
            set { SetProperty(ref _customerReference, value); }
        }

        public int? CutterId
        {
            get { return _cutterId; }
            set { SetProperty(ref _cutterId, value); }
        }

        public int? DepositLocationId
        {
            get { return _depositLocationId; }
            set { SetProperty(ref _depositLocationId, value); }
        }

        public string DepositLocationString
        {
            get { return _depositLocationString; }
            set { SetProperty(ref _depositLocationString, value); }
        }

        public decimal? InkCoverage
        {
            get { return _inkCoverage; }
            set { SetProperty(ref _inkCoverage, value); }
        }

        public int InksNumber
        {
            get { return _inksNumber; }
            set { SetProperty(ref _inksNumber, value); }
        }

        public decimal? M2Ink
        {
            get { return _m2Ink; }
            set { SetProperty(ref _m2Ink, value); }
        }

        public decimal? M2Paint
        {
            get { return _m2Paint; }
            set { SetProperty(ref _m2Paint, value); }
        }

        public decimal? PaintCoverage
        {
            get { return _paintCoverage; }
            set { SetProperty(ref _paintCoverage, value); }
        }

        public int PaintsNumber
        {
            get { return _paintsNumber; }
            set { SetProperty(ref _paintsNumber, value); }
        }

        public int? PieceLength
        {
            get { return _pieceLength; }
            set { SetProperty(ref _pieceLength, value); }
        }

        public int? PieceWidth
        {
            get { return _pieceWidth; }
            set { SetProperty(ref _pieceWidth, value); }
        }

        public int? PreAssemblyTypeId
        {
            get { return _preAssemblyTypeId; }
            set { SetProperty(ref _preAssemblyTypeId, value); }
        }

        public int PrintingMode
        {
            get { return _printingMode; }
            set { SetProperty(ref _printingMode, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int? QualityId
        {
            get { return _qualityId; }
            set { SetProperty(ref _qualityId, value); }
        }


        public int? SystemStatusId
        {
            get { return _systemStatusId; }
            set { SetProperty(ref _systemStatusId, value); }
        }

        public DateTime? InternalOkDate
        {
            get { return _internalOkDate; }
            set { SetProperty(ref _internalOkDate, value); }
        }

        public int StereoDefinitionId
        {
            get { return _stereoDefinitionId; }
            set { SetProperty(ref _stereoDefinitionId, value); }
        }

        public virtual Product Product { get; set; }
        public virtual Quality Quality { get; set; }
        /// <summary>
        /// Virtual, so a derived type can override how each child list is supplied.
        /// </summary>
        public virtual ObservableCollection<AlternativeStereoDefinition> AlternativeStereoDefinitions { get; set; }
        public virtual ObservableCollection<StereoDefinitionComponent> StereoDefinitionComponents { get; set; }
        public virtual ObservableCollection<StereoDefinitionInk> StereoDefinitionInks { get; set; }
        public virtual ObservableCollection<StereoDefinitionMachine> StereoDefinitionMachines { get; set; }
        /// <summary>
        /// Cutter is typed as Product, so a cutter is a Product record rather than a separate type.
        /// </summary>
        public virtual Product Cutter { get; set; }
        public virtual SystemStatus SystemStatus { get; set; }
    }
}
