using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Runs the data-consistency checks and writes out what they find, to the screen's output or to
    /// a text file.
    /// </summary>
    public static class IntegrityChecks
    {
        /// <summary>
        /// The checks the screen offers, each a query or a function under its code. The
        /// definitions of the coded checks are not part of this program, so there are none.
        /// </summary>
        public static List<BaseIntegrityCheck> GetIntergrityChecks(ErpDatabaseContainer dbContext) => new List<BaseIntegrityCheck>();

        /// <summary>
        /// Runs each check with the filters it holds and tells its callback the code, description
        /// and number of errors found (nothing for a check without errors when
        /// <paramref name="shouldBlockOutputOfCodesWithoutErrors"/>), followed, with
        /// <paramref name="printErrors"/>, by the rows in error.
        /// </summary>
        public static async Task Check(int? productGroupId, int? productId, int? productCategoryId, int? productionOrderRowId, DateTime? startDate,
            bool printErrors, bool shouldBlockOutputOfCodesWithoutErrors, List<BaseIntegrityCheck> checks)
        {
            foreach (BaseIntegrityCheck check in checks)
            {
                string log = string.Empty;
                if (printErrors)
                    log = await check.RunCheckAndLog();
                else
                    await check.RunCheck();

                if (check.HasErrors != true && shouldBlockOutputOfCodesWithoutErrors)
                    continue;

                check.CallBack?.Invoke(Header(check) + Environment.NewLine);
                if (!string.IsNullOrEmpty(log))
                    check.CallBack?.Invoke(log + Environment.NewLine);
            }
        }

        /// <summary>
        /// Runs the checks and writes each one's result with the rows in error to a text file in
        /// the temporary folder; gives the file's path.
        /// </summary>
        public static async Task<string> Export(List<BaseIntegrityCheck> checks)
        {
            var text = new StringBuilder();
            foreach (BaseIntegrityCheck check in checks)
            {
                string log = await check.RunCheckAndLog();
                text.AppendLine(Header(check));
                if (!string.IsNullOrEmpty(log))
                    text.AppendLine(log);
            }

            string path = Path.Combine(Path.GetTempPath(), $"IntegrityChecks_{DateTime.Now:yyyyMMdd_HHmmss}.txt");
            await File.WriteAllTextAsync(path, text.ToString());
            return path;
        }

        /// <summary>
        /// Appends the values as columns of <paramref name="length"/> characters, each cut or
        /// padded to that width and followed by a space; a null value is an empty column.
        /// </summary>
        public static void FormatLog(StringBuilder stringBuilder, List<object> values, int length)
        {
            foreach (object value in values)
            {
                string text = value == null || value is DBNull ? string.Empty : value.ToString();
                stringBuilder.Append((text.Length > length ? text.Substring(0, length) : text.PadRight(length)) + " ");
            }
        }

        private static string Header(BaseIntegrityCheck check) => $"{check.Error} - {check.Description}: {check.ErrorsNumber ?? 0}";
    }
}
