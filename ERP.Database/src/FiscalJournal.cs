/*
 * Entity for a fiscal journal that holds a code and a description, plus the identity, soft-delete
 * flag and timestamps that BaseEntity declares and this class overrides. Every property setter
 * passes its private backing field and the new value to BaseEntity's SetProperty, so all changes
 * follow one path. ProductTransactionRowInventoryMovement refers to it through FiscalJournalId and
 * its FiscalJournal navigation property.
 */
namespace ERP.Database
{
      public class FiscalJournal : BaseEntity
      {
          #region Attributes

          private int _id;
          private string _code;
          private string _description;
          private bool _isDeleted;
          private System.DateTime _createdAt;
          private System.DateTime _updatedAt;


          #endregion Attributes

          #region Properties

          public override int Id
          {
              get { return _id; }
              set
              {
                  SetProperty(ref _id, value);
              }
          }

          public string Code
          {
              get { return _code; }
              set
              {
                  SetProperty(ref _code, value);
              }
          }

          public string Description
          {
              get { return _description; }
              set
              {
                  SetProperty(ref _description, value);
              }
          }

          public override bool IsDeleted
          {
              get { return _isDeleted; }
              set
              {
                  SetProperty(ref _isDeleted, value);
              }
          }

          public override System.DateTime CreatedAt
          {
              get { return _createdAt; }
              set
              {
                  SetProperty(ref _createdAt, value);
              }
          }

          public override System.DateTime UpdatedAt
          {
              get { return _updatedAt; }
              set
              {
                  SetProperty(ref _updatedAt, value);
              }
          }


          #endregion Properties

          #region Constructors

          /// <summary>
          /// A new journal starts as not deleted. The value is assigned through the property rather
          /// than the field, so it goes through SetProperty like any later change.
          /// </summary>
          public FiscalJournal()
          {
              IsDeleted = false;
          }

          #endregion Constructors
      }
}
