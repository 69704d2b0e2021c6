/*
 * Turns an audit's new values into indented JSON text for display. Setting Audit raises change
 * notifications for both Audit and NewValuesJsonString, so a bound view re-reads the JSON. The
 * JSON getter serializes the BSON values and passes the text through formattingJson, which walks
 * it one character at a time. Disposing the view model clears Audit.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using MongoDB.Bson;
using System.Linq;


namespace ERP.Core.ViewModels.Logs
{
    /// <summary>
    /// Viewmodel to display the Audit details for the current transactions
    /// </summary>
    public class AuditViewerViewModel : BaseViewModel
    {
        #region Private vars
        private Audit _audit;
        private bool disposedValue;
        #endregion

        #region Props
        /// <summary>
        /// Gets or sets the value of the Audit
        /// </summary>
        public Audit Audit
        {
            get
            {
                return _audit;
            }
            set
            {
                _audit = value;
                NotifyPropertyChanged(nameof(Audit));
                // NewValuesJsonString has no backing field and is computed from Audit, so this
                // notification is what makes bindings refresh the displayed JSON.
                NotifyPropertyChanged(nameof(NewValuesJsonString));
            }
        }

        /// <summary>
        /// Gets a json formated string for the new Values of the previous audit
        /// </summary>
        public string NewValuesJsonString
        {
            get
            {
                // A null Audit or null NewValues falls back to an empty BsonDocument, so the view
                // gets formatted JSON text instead of nothing.
                if (Audit?.NewValues == null)
                {
                    return formattingJson(new BsonDocument().ToJson());
                }

                return formattingJson(Audit.NewValues.ToJson());
            }
        }

        /// <summary>
        /// Formatting to display the json well, from stack overflow
        /// https://stackoverflow.com/questions/19221515/how-do-i-get-json-net-to-serialize-newlines-as-n-when-serializing
        /// </summary>
        public string formattingJson(string jsonText)
        {
            string formattedJson = "";
            int indentation = 0;
            // Counts the double quotes seen so far. An even count means the scanner is outside a
            // string literal, so braces, commas, colons and spaces inside string values are copied
            // unchanged.
            int quotes = 0;

            // Example: {"a":1,"b":2} becomes "{", newline, tab, "a" : 1, newline, tab, "b" : 2},
            // because the comma breaks the line at the current indentation and the closing brace
            // only lowers it.
            foreach (var character in jsonText)
            {
                if (character == '\"')
                {
                    quotes += 1;
                    formattedJson += character;
                }
                else if (quotes % 2 == 0 && character == '{')
                {
                    indentation += 1;

                    formattedJson = formattedJson + character + '\n';
                    formattedJson += string.Concat(Enumerable.Repeat("\t", indentation));
                }
                else if (quotes % 2 == 0 && character == '}')
                {
                    indentation -= 1;

                    formattedJson += character;
                }
                else if (quotes % 2 == 0 && (character == '{' || character == ',' || character == '['))
                {
                    formattedJson = formattedJson + character + '\n';
                    formattedJson += string.Concat(Enumerable.Repeat("\t", indentation));
                }
                else if (quotes % 2 == 0 && character == ' ')
                {
                    // The assignment leaves the text unchanged, so spaces outside strings are
                    // dropped and the spacing from ToJson does not reach the output.
                    formattedJson = formattedJson ?? "";
                }
                else if (quotes % 2 == 0 && character == ':')
                {
                    formattedJson = formattedJson + ' ' + character + ' ';
                }
                else
                {
                    formattedJson += character;
                }
            }

            return formattedJson;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public AuditViewerViewModel(bool shouldStartTimer = true) : base(shouldStartTimer)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AuditViewerViewModel(Audit audit) : base(true)
        {
            Audit = audit;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The flag makes the cleanup run only once, even if Dispose is called repeatedly.
            if (!disposedValue)
            {
                Audit = null;
                disposedValue = true;
            }
        }
    }
}
