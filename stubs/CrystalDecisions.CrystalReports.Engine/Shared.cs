// Stand-in for CrystalDecisions.Shared and CrystalDecisions.ReportSource (Crystal Reports runtime, not on NuGet): export formats and the contract of cached typed reports.
using System;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        PortableDocFormat = 5,
    }

    public class ExportOptions
    {
        public ExportFormatType ExportFormatType { get; set; }
    }

    /// <summary>The request a cached report is asked for.</summary>
    public class RequestContext
    {
    }
}

namespace CrystalDecisions.ReportSource
{
    public interface ICachedReport
    {
        bool IsCacheable { get; set; }

        bool ShareDBLogonInfo { get; set; }

        TimeSpan CacheTimeOut { get; set; }

        ReportDocument CreateReport();

        string GetCustomizedCacheKey(Shared.RequestContext request);
    }

    public static class CachedReportConstants
    {
        public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromHours(6);
    }
}
