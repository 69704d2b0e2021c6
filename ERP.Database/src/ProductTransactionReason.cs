/*
 * Entity for a product transaction reason with a code, a description and an optional deposit type.
 * The deposit type is kept twice: as the nullable DepositTypeComboBoxItemId and as the
 * DepositTypeComboBoxItem navigation property. Scalar setters go through BaseEntity's SetProperty,
 * but the navigation property does not.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database
{
      public class ProductTransactionReason : BaseEntity
      {
          #region Attributes

          private int _id;
          private string _code;
          private string _description;
          private bool _isDeleted;
          private System.DateTime _createdAt;
          private System.DateTime _updatedAt;
          private int? _depositTypeComboBoxItemId;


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

          /// <summary>
          /// Null means the reason is tied to no deposit type.
          /// </summary>
          public int? DepositTypeComboBoxItemId
          {
              get { return _depositTypeComboBoxItemId; }
              set
              {
                  SetProperty(ref _depositTypeComboBoxItemId, value);
              }
          }

          /// <summary>
          /// Assigning this navigation property does not change DepositTypeComboBoxItemId in this
          /// class, and setting the id does not change this property. Code that sets one must keep
          /// the other consistent. Being virtual lets Entity Framework proxies override it.
          /// </summary>
          public  virtual ComboBoxItem DepositTypeComboBoxItem { get; set; }
          #endregion Properties

          #region Constructors

          /// <summary>
          /// A new reason starts as not deleted, and its DepositTypeComboBoxItemId stays null.
          /// </summary>
          public ProductTransactionReason()
          {
              IsDeleted = false;
          }

          #endregion Constructors
      }
}
