/*
 * Entity that records one sent mail. It holds the ints TableId and TableRecordId, the PDF
 * template, the send date, a recipients string and the attachment name, plus the base identity,
 * soft-delete flag and timestamps. Each property setter passes its backing field to BaseEntity's
 * SetProperty.
 */
namespace ERP.Database
{
      public class MailHistory : BaseEntity
      {
          #region Attributes

          private int _id;
          private int _tableId;
          private int _tableRecordId;
          private string _pdfTemplate;
          private System.DateTime _sentDate;
          private string _recipients;
          private string _attachmentName;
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

          /// <summary>
          /// TableId and TableRecordId are plain ints with no navigation property. Nothing in this
          /// class ties them to a particular table or checks that the record exists.
          /// </summary>
          public int TableId
          {
              get { return _tableId; }
              set
              {
                  SetProperty(ref _tableId, value);
              }
          }

          public int TableRecordId
          {
              get { return _tableRecordId; }
              set
              {
                  SetProperty(ref _tableRecordId, value);
              }
          }

          public string PdfTemplate
          {
              get { return _pdfTemplate; }
              set
              {
                  SetProperty(ref _pdfTemplate, value);
              }
          }

          /// <summary>
          /// SentDate is kept apart from CreatedAt and UpdatedAt, so the send time is stored
          /// independently of when the row itself was written or changed.
          /// </summary>
          public System.DateTime SentDate
          {
              get { return _sentDate; }
              set
              {
                  SetProperty(ref _sentDate, value);
              }
          }

          /// <summary>
          /// All recipients sit in one string, and this class neither splits nor validates them.
          /// </summary>
          public string Recipients
          {
              get { return _recipients; }
              set
              {
                  SetProperty(ref _recipients, value);
              }
          }

          public string AttachmentName
          {
              get { return _attachmentName; }
              set
              {
                  SetProperty(ref _attachmentName, value);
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
          /// A new record starts as not deleted. The value is set through the property, so it goes
          /// through SetProperty.
          /// </summary>
          public MailHistory()
          {
              IsDeleted = false;
          }

          #endregion Constructors
      }
}
