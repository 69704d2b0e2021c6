/*
 * Binds the embedded Crystal report CustomerRisksCrystal.rpt to a ReportClass so the report engine
 * can load it by its resource names.
 */
using CrystalDecisions.CrystalReports.Engine;

namespace ERP.Core.DynaReports.CustomerRiskReport
{
    /// <summary>
    /// Crystal report class for customer risks.
    /// </summary>
    public class CustomerRisksCrystal : ReportClass
    {
        public override string ResourceName
        {
            get { return "CustomerRisksCrystal.rpt"; }
            // The setters ignore assignments, so these values stay fixed.
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "ERP.Core.DynaReports.CustomerRiskReport.CustomerRisksCrystal.rpt"; }
            set { }
        }
    }
}
