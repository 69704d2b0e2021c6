/*
 * Carries one validation error from an Excel import: its message, an optional cell address, and a
 * category that is CategoryValidationMessage.Others when none is given.
 */
namespace ERP.Core
{
    public class ExcelFileIntegrationErrorValidation
    {
        public string Message { get; set; }
        public string CellAddress { get; set; }
        public CategoryValidationMessage Category { get; set; }
        public ExcelFileIntegrationErrorValidation(string message, string cellAddress = null, CategoryValidationMessage category = CategoryValidationMessage.Others)
        {
            Message = message;
            CellAddress = cellAddress;
            Category = category;
        }
    }
}
