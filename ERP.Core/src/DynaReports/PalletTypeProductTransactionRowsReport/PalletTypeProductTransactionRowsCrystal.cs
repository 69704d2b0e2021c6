/*
 * Ties a Crystal Reports layout, embedded as a resource, to a typed report object that the Crystal
 * engine can load. The engine finds the .rpt through ResourceName and FullResourceName. The five
 * Section properties return the layout's sections by position, so they stay correct only while the
 * .rpt keeps that section order and count.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;

namespace ERP.Core.DynaReports.PalletTypeProductTransactionRowsReport
{
    public class PalletTypeProductTransactionRowsCrystal : ReportClass
    {
        public PalletTypeProductTransactionRowsCrystal()
        {
        }

        public override string ResourceName
        {
            get { return "PalletTypeProductTransactionRowsCrystal.rpt"; }
            // The setter does nothing, so the resource name stays fixed whatever a caller or
            // designer assigns.
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            // This must match the embedded resource's manifest name exactly (namespace, folder and
            // file name), or the layout cannot be found when the report loads.
            get { return "ERP.Core.DynaReports.PalletTypeProductTransactionRowsReport.PalletTypeProductTransactionRowsCrystal.rpt"; }
            set { }
        }

        /// <summary>
        /// These attributes hide the section from property grids and from designer code
        /// serialization. The getter reads the live definition on each access.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section1 => ReportDefinition.Sections[0];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2 => ReportDefinition.Sections[1];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 => ReportDefinition.Sections[2];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4 => ReportDefinition.Sections[3];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5 => ReportDefinition.Sections[4];
    }
}
