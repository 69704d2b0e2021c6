/*
 * Carries an article identifier, its name and a message as three plain strings.
 */
namespace ERP.Entities.Mobile.LogDatabase.DTO
{
    public class logapprovaldocDTO
    {
        public string ArticleID { get; set; }

        public string ArticleName { get; set; }

        public string Message { get; set; }
    }
}
