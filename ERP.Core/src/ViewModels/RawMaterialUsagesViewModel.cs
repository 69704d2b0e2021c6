using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The raw material usage screen (pallets scanned into production), and the form a scanned
    /// SSCC is compared in.
    /// </summary>
    public class RawMaterialUsagesViewModel : BaseViewModel
    {
        public RawMaterialUsagesViewModel() : base(true)
        {
        }

        /// <summary>
        /// A scanned pallet code in the form the pallets store it: without spaces and without the
        /// GS1 application identifier 00 that a GS1-128 label puts before the 18 digits
        /// ("(00)380..." or "00380..." both give "380..."). Other codes are returned trimmed.
        /// </summary>
        public static string FormatSSCC(string scannedSscc)
        {
            if (string.IsNullOrWhiteSpace(scannedSscc))
                return scannedSscc;

            string sscc = scannedSscc.Replace(" ", string.Empty).Trim();
            if (sscc.StartsWith("(00)"))
                return sscc.Substring(4);
            if (sscc.Length == 20 && sscc.StartsWith("00"))
                return sscc.Substring(2);
            return sscc;
        }
    }
}
