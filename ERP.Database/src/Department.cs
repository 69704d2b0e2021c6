/*
 * Holds a department record: a description and a code, plus an id, a soft-delete flag and
 * timestamps that override BaseEntity members. Every property reads its own private field and
 * writes through the inherited SetProperty, which receives the field by reference.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Runtime.CompilerServices;

namespace ERP.Database
{
    public class Department : BaseEntity
    {
        private int _id;
        private string _description;
        private string _code;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public Department() : base()
        {
            // Sets the flag through the property rather than the field, so this first value also
            // goes through SetProperty.
            this.IsDeleted = false;
        }

        /// <summary>
        /// Id, IsDeleted, CreatedAt and UpdatedAt override base members but keep their values in
        /// this class's fields.
        /// </summary>
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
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
    }
}
