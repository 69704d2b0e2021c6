/*
 * Records one run line for a production order row on a machine. It holds file, program and run
 * identifiers, board grade, flute definition, roll size, scheduled and produced meters and sheets,
 * waste, and up to seven paper layers. Each layer is a nullable PaperType id with its own
 * navigation reference, so unused layers stay null. All values are plain stored columns, and
 * nothing in the class computes totals, waste or yield from the others.
 */
using System;

namespace ERP.Database
{
    public class ProductionOrderRowRoutingCombinationStatus : BaseEntity
    {
        public ProductionOrderRowRoutingCombinationStatus()
        {
            IsDeleted = false;
        }
        private int _id;
        public override int Id { get { return _id; } set { SetProperty(ref _id, value); } }

        private DateTime _timeStamp;
        /// <summary>
        /// A column of its own, independent of the CreatedAt and UpdatedAt bookkeeping fields.
        /// </summary>
        public DateTime TimeStamp { get { return _timeStamp; } set { SetProperty(ref _timeStamp, value); } }

        private string _fileName;
        /// <summary>
        /// FileName, ProgramNumber and RunNumber are stored as given; nothing here makes them
        /// unique per order row.
        /// </summary>
        public string FileName { get { return _fileName; } set { SetProperty(ref _fileName, value); } }

        private int _productionOrderRowId;
        public int ProductionOrderRowId { get { return _productionOrderRowId; } set { SetProperty(ref _productionOrderRowId, value); } }

        private int _programNumber;
        public int ProgramNumber { get { return _programNumber; } set { SetProperty(ref _programNumber, value); } }

        private int _runNumber;
        public int RunNumber { get { return _runNumber; } set { SetProperty(ref _runNumber, value); } }

        private int _machineId;
        /// <summary>
        /// A required int, unlike the nullable MachineId in the quality data, and paired with the
        /// Machine reference.
        /// </summary>
        public int MachineId { get { return _machineId; } set { SetProperty(ref _machineId, value); } }

        private string _boardGrade;
        public string BoardGrade { get { return _boardGrade; } set { SetProperty(ref _boardGrade, value); } }

        private int _fluteDefinitionId;
        public int FluteDefinitionId { get { return _fluteDefinitionId; } set { SetProperty(ref _fluteDefinitionId, value); } }

        private int _rollSize;
        public int RollSize { get { return _rollSize; } set { SetProperty(ref _rollSize, value); } }

        private decimal _metersScheduled;
        /// <summary>
        /// Scheduled and produced meters are independent decimals; produced may exceed or fall
        /// short of scheduled without any check.
        /// </summary>
        public decimal MetersScheduled { get { return _metersScheduled; } set { SetProperty(ref _metersScheduled, value); } }

        private decimal _metersProduced;
        public decimal MetersProduced { get { return _metersProduced; } set { SetProperty(ref _metersProduced, value); } }

        private int? _outerlinerId;
        /// <summary>
        /// Seven nullable layer ids: Outerliner, then three Flute/Innerliner pairs in declaration
        /// order. Each has a PaperType reference below, and any layer not set stays null.
        /// </summary>
        public int? OuterlinerId { get { return _outerlinerId; } set { SetProperty(ref _outerlinerId, value); } }

        private int? _flute1Id;
        public int? Flute1Id { get { return _flute1Id; } set { SetProperty(ref _flute1Id, value); } }

        private int? _innerliner1Id;
        public int? Innerliner1Id { get { return _innerliner1Id; } set { SetProperty(ref _innerliner1Id, value); } }

        private int? _flute2Id;
        public int? Flute2Id { get { return _flute2Id; } set { SetProperty(ref _flute2Id, value); } }

        private int? _innerliner2Id;
        public int? Innerliner2Id { get { return _innerliner2Id; } set { SetProperty(ref _innerliner2Id, value); } }

        private int? _flute3Id;
        public int? Flute3Id { get { return _flute3Id; } set { SetProperty(ref _flute3Id, value); } }

        private int? _innerliner3Id;
        public int? Innerliner3Id { get { return _innerliner3Id; } set { SetProperty(ref _innerliner3Id, value); } }

        private int _sheetWidth;
        /// <summary>
        /// The sheet dimensions are ints, and no unit is fixed here.
        /// </summary>
        public int SheetWidth { get { return _sheetWidth; } set { SetProperty(ref _sheetWidth, value); } }

        private int _sheetLength;
        public int SheetLength { get { return _sheetLength; } set { SetProperty(ref _sheetLength, value); } }

        private int _outs;
        /// <summary>
        /// Outs, SheetsScheduled, SheetsProduced and SheetsWaste are stored separately. For
        /// example, 1000 produced and 40 waste are kept as given, with no total or difference
        /// derived.
        /// </summary>
        public int Outs { get { return _outs; } set { SetProperty(ref _outs, value); } }

        private int _sheetsScheduled;
        public int SheetsScheduled { get { return _sheetsScheduled; } set { SetProperty(ref _sheetsScheduled, value); } }

        private int _sheetsProduced;
        public int SheetsProduced { get { return _sheetsProduced; } set { SetProperty(ref _sheetsProduced, value); } }

        private int _sheetsWaste;
        public int SheetsWaste { get { return _sheetsWaste; } set { SetProperty(ref _sheetsWaste, value); } }

        private int _drCorrRunReference;
        public int DrCorrRunReference { get { return _drCorrRunReference; } set { SetProperty(ref _drCorrRunReference, value); } }

        private int _sequence;
        /// <summary>
        /// A plain int; ordering among rows for the same order row is left to callers.
        /// </summary>
        public int Sequence { get { return _sequence; } set { SetProperty(ref _sequence, value); } }

        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty(ref _isDeleted, value); } }

        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty(ref _createdAt, value); } }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty(ref _updatedAt, value); } }
        
        /// <summary>
        /// The navigation properties are auto-properties outside SetProperty; the seven PaperType
        /// references mirror the layer ids above.
        /// </summary>
        public virtual Machine Machine { get; set; }
        public virtual FluteDefinition FluteDefinition { get; set; }
        public virtual PaperType Outerliner { get; set; }
        public virtual PaperType Flute1 { get; set; }
        public virtual PaperType Innerliner1 { get; set; }
        public virtual PaperType Flute2 { get; set; }
        public virtual PaperType Innerliner2 { get; set; }
        public virtual PaperType Flute3 { get; set; }
        public virtual PaperType Innerliner3 { get; set; }
        public virtual ProductionOrderRow ProductionOrderRow { get; set; }
    }
}
