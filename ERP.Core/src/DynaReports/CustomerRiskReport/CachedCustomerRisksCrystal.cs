/*
 * Serves as the cache wrapper for the customer risk report. Each CreateReport call builds a new
 * CustomerRisksCrystal document. The caching settings are fixed: always cacheable, no shared
 * database logon, and the timeout from CachedReportConstants.DEFAULT_TIMEOUT. The setters accept
 * values and discard them, so the getters keep returning these constants.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;

namespace ERP.Core.DynaReports.CustomerRiskReport
{
    [ToolboxBitmap(typeof(ExportOptions), @"report.bmp")]
    public class CachedCustomerRisksCrystal : Component, ICachedReport
    {
        public CachedCustomerRisksCrystal()
        {
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get
            {
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {
            }
        }

        public virtual ReportDocument CreateReport()
        {
            CustomerRisksCrystal rpt = new CustomerRisksCrystal();
            // The new document gets this component's Site before it is returned.
            rpt.Site = Site;
            return rpt;
        }

        /// <summary>
        /// Always returns null, so no request data goes into a custom cache key.
        /// </summary>
        public virtual String GetCustomizedCacheKey(RequestContext request)
        {
            String key = null;
            return key;
        }
    }
}
