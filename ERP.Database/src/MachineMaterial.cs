/*
 * Links one machine to one material, with an IsInputMaterial flag and an optional
 * MovementTreatmentId. All scalar values sit in private fields and are written through
 * SetProperty. Material, Machine and MovementTreatmentIdComboBoxItem are plain virtual
 * auto-properties that are set apart from the ids, and nothing in this class makes them agree with
 * those ids.
 */
#region

using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;

#endregion

namespace ERP.Database
{
    public class MachineMaterial : BaseEntity
    {
        #region Public Constructors

        /// <summary>
        /// Only IsDeleted is set explicitly. Every other scalar keeps its type default: 0 for the
        /// ids, false for IsInputMaterial and null for MovementTreatmentId.
        /// </summary>
        public MachineMaterial()
        {
            IsDeleted = false;
        }

        #endregion

        #region Public Properties

        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public int MachineId
        {
            get => _machineId;
            set => SetProperty(ref _machineId, value);
        }


        public int MaterialId
        {
            get => _materialId;
            set => SetProperty(ref _materialId, value);
        }

        /// <summary>
        /// Because the constructor leaves it unset, a new link is not flagged as input material
        /// until true is assigned.
        /// </summary>
        public bool IsInputMaterial
        {
            get => _isInputMaterial;
            set => SetProperty(ref _isInputMaterial, value);
        }

        public override bool IsDeleted
        {
            get => _isDeleted;
            set => SetProperty(ref _isDeleted, value);
        }

        public override DateTime CreatedAt
        {
            get => _createdAt;
            set => SetProperty(ref _createdAt, value);
        }

        public override DateTime UpdatedAt
        {
            get => _updatedAt;
            set => SetProperty(ref _updatedAt, value);
        }

        /// <summary>
        /// Nullable, so a link can exist with no movement treatment. It matches
        /// MovementTreatmentIdComboBoxItem only by name; neither member updates the other.
        /// </summary>
        public int? MovementTreatmentId
        {
            get => _movementTreatmentId;
            set => SetProperty(ref _movementTreatmentId, value);
        }

        #endregion

        #region Public Virtual

        public virtual Material Material { get; set; }

        public virtual Machine Machine { get; set; }

        public virtual ComboBoxItem MovementTreatmentIdComboBoxItem { get; set; }


        #endregion

        #region private Fields

        private int _id;

        private int _machineId;

        private int _materialId;

        private bool _isInputMaterial;

        private bool _isDeleted;

        private DateTime _createdAt;

        private DateTime _updatedAt;

        private int? _movementTreatmentId;

        #endregion
    }
}
