/*
 * Records that one machine is linked to one flute definition. It keeps the two foreign-key ids, a
 * soft-delete flag and the timestamps as SetProperty-backed values, plus Machine and
 * FluteDefinition navigation properties. Each id and its navigation object are separate members,
 * and nothing in this class makes the id match the Id of the object.
 */
#region

using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;

#endregion

namespace ERP.Database
{
    public class MachineAvailableFlute : BaseEntity
    {
        #region Public Constructors

        /// <summary>
        /// IsDeleted is assigned through the property, so this first write passes through
        /// SetProperty like later ones do.
        /// </summary>
        public MachineAvailableFlute()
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

        public int FluteDefinitionId
        {
            get => _fluteDefinitionId;
            set => SetProperty(ref _fluteDefinitionId, value);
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

        #endregion


        #region Public Virtual

        /// <summary>
        /// These are plain virtual auto-properties: assigning them skips SetProperty, and they have
        /// no backing fields in the private section below.
        /// </summary>
        public virtual Machine Machine { get; set; }

        public virtual FluteDefinition FluteDefinition { get; set; }

        #endregion

        #region private Fields

        private int _id;

        private int _machineId;

        private int _fluteDefinitionId;

        private bool _isDeleted;

        private DateTime _createdAt;

        private DateTime _updatedAt;

        #endregion
    }
}
