using System;
using System.Data.Entity;
using System.Globalization;
using System.IO;
using System.Linq;
using ERP.Database;

namespace ERP.Domain.Components
{
    /// <summary>
    /// The SSCC (Serial Shipping Container Code, GS1) of a pallet: extension digit, company prefix
    /// (settings "Pallets.SsccExtensionDigit" and "Pallets.SsccCompanyPrefix"), the pallet id as
    /// serial reference, zero-padded to 17 digits in all, and the GS1 check digit.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// The display theme the shell shows: the first template of the database (null when it
        /// has none, which leaves the shell on a blank template).
        /// </summary>
        public static Template GetTemplate()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                return dbContext.Templates.AsNoTracking().OrderBy(x => x.Id).FirstOrDefault();
        }

        public static string BuildSscc(int palletId, bool withApplicationIdentifier = false) =>
            BuildSscc(palletId, AppSettings.GetValue("Pallets.SsccExtensionDigit"), AppSettings.GetValue("Pallets.SsccCompanyPrefix"), withApplicationIdentifier);

        /// <summary>
        /// The same code for a pallet saved in the caller's context.
        /// </summary>
        public static string BuildSscc(int palletId, ErpDatabaseContainer dbContext, bool withApplicationIdentifier = false) =>
            BuildSscc(palletId, withApplicationIdentifier);

        /// <summary>
        /// The code from its parts; a missing extension digit is 0. The serial reference is the
        /// pallet id, so it must fit in the digits the company prefix leaves.
        /// </summary>
        public static string BuildSscc(int palletId, string extensionDigit, string companyPrefix, bool withApplicationIdentifier)
        {
            extensionDigit = string.IsNullOrWhiteSpace(extensionDigit) ? "0" : extensionDigit.Trim().Substring(0, 1);
            companyPrefix = (companyPrefix ?? string.Empty).Trim();
            int serialLength = 17 - extensionDigit.Length - companyPrefix.Length;
            string serial = palletId.ToString();
            if (serialLength < serial.Length)
                throw new ArgumentException($"The pallet id {palletId} does not fit in the SSCC after the company prefix {companyPrefix}.");
            string body = extensionDigit + companyPrefix + serial.PadLeft(serialLength, '0');
            string sscc = body + GetCheckDigit(body);
            return withApplicationIdentifier ? "00" + sscc : sscc;
        }

        /// <summary>
        /// The code with the given company prefix in place of the settings' one (the settings'
        /// code when the prefix is empty).
        /// </summary>
        public static string BuildCustomSscc(int palletId, string companyPrefix) =>
            string.IsNullOrEmpty(companyPrefix)
                ? BuildSscc(palletId)
                : BuildSscc(palletId, AppSettings.GetValue("Pallets.SsccExtensionDigit"), companyPrefix, false);

        /// <summary>
        /// The ISO 8601 week of the date (0 without a date).
        /// </summary>
        public static int GetWeekFromDatetime(DateTime? date) => date.HasValue ? ISOWeek.GetWeekOfYear(date.Value) : 0;

        /// <summary>
        /// The date the given number of working days (Monday to Friday) after the start.
        /// </summary>
        public static DateTime GetBusinessDate(DateTime start, int businessDays)
        {
            DateTime date = start;
            while (businessDays > 0)
            {
                date = date.AddDays(1);
                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday)
                    businessDays--;
            }
            return date;
        }

        /// <summary>
        /// The working days (Monday to Friday) from the first date to the last, both included.
        /// </summary>
        public static int GetBusinessDays(DateTime from, DateTime until)
        {
            int days = 0;
            for (DateTime date = from.Date; date <= until.Date; date = date.AddDays(1))
                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday)
                    days++;
            return days;
        }

        public static int ClampValue(int value, int min, int max) => Math.Max(min, Math.Min(max, value));

        /// <summary>
        /// Writes the error of a failed save of the table's record to a file of its own in the
        /// user's crash log folder, for support to read.
        /// </summary>
        public static void SaveCrashLogFile(IGenericTable<ITableField> table, Exception exception)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ERP", "CrashLogs");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, $"{table?.Name ?? "Unknown"}_{DateTime.Now:yyyyMMdd_HHmmss_fff}.log"), exception.ToString());
        }

        /// <summary>
        /// The GS1 check digit of a numeric code: from the right, digits are weighted 3, 1, 3, 1...;
        /// the digit brings the weighted sum up to a multiple of ten.
        /// </summary>
        public static int GetCheckDigit(string digits)
        {
            if (string.IsNullOrEmpty(digits) || !digits.All(char.IsDigit))
                throw new ArgumentException("A GS1 code is made of digits only.", nameof(digits));
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                int digit = digits[digits.Length - 1 - i] - '0';
                sum += i % 2 == 0 ? digit * 3 : digit;
            }
            return (10 - sum % 10) % 10;
        }
    }
}
