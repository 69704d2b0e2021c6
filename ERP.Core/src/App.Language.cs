namespace ERP.Core
{
    public partial class App
    {
        /// <summary>
        /// The language's text formats the validators add to their field labels.
        /// </summary>
        public static AppLanguage Language { get; } = new AppLanguage();
    }

    /// <summary>
    /// Text formats of the program's language.
    /// </summary>
    public class AppLanguage
    {
        /// <summary>
        /// What a field label ends with in messages; none, so labels read as everywhere else.
        /// </summary>
        public string LabelFormat { get; set; } = string.Empty;
    }
}
