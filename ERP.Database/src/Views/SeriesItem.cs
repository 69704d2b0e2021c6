/*
 * Holds a series record: an Id that overrides the base one, plus three strings that stay null
 * until assigned, with no validation.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database.Views
{
    public class SeriesItem : BaseViewItem
    {
        private int _id;
        private String _code;
        private String _externalCode;
        private String _description;
        public override int Id { get { return this._id; } set { this._id = value; } }
        public String Code { get => _code; set => _code = value; }
        public String ExternalCode { get => _externalCode; set => _externalCode = value; }
        public String Description { get => _description; set => _description = value; }
    }
}
