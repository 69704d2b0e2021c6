/*
 * Records one scoring entry on a bill of materials. Each entry has an optional score type, a
 * required orientation, an integer value and a sequence number, plus soft-delete and timestamp
 * overrides. Each scalar property writes through BaseEntity's SetProperty. The navigation
 * properties for orientation, score type and bom are auto-properties that the class never fills
 * itself.
 */
using System;

// ---------------------------------------------------------------------------------------
// Cordonature associate alla bom
// ---------------------------------------------------------------------------------------
namespace ERP.Database
{
    public class BomScoreType : BaseEntity
    {
        #region Entity fields

        private int _id;
        private int _bomId;
        /// <summary>
        /// ScoreTypeId is the only optional key, so an entry can carry a value and an orientation
        /// without a score type. OrientationId, Value and Sequence are non-nullable ints that read
        /// 0 until assigned, and none of them is range-checked here.
        /// </summary>
        private int? _scoreTypeId;
        private int _orientationId;
        private int _value;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private int _sequence;


        #endregion
        #region Constructor

        
        // Implementazione costruttori base entity
        public BomScoreType()
        {
            // The constructor sets IsDeleted through the property, so the initial false passes
            // through SetProperty instead of relying only on the field default.
            IsDeleted = false;
        }

        #endregion


        #region Entity properties

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value); }
        }

        public int? ScoreTypeId
        {
            get { return _scoreTypeId; }
            set { SetProperty(ref _scoreTypeId, value); }
        }

        public int OrientationId
        {
            get { return _orientationId; }
            set { SetProperty(ref _orientationId, value); }
        }

        public int Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        #endregion
        #region Navigation properties

        public virtual ComboBoxItem OrientationIdComboBoxItem { get; set; }

        // navigation properties
        public virtual ScoreType ScoreType { get; set; }
        public virtual Bom Bom { get; set; }

        #endregion

    }
}
