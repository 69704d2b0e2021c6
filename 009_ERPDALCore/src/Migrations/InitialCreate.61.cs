using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every column except FSID is nullable, so a row can be inserted with no values at
            // all. FSID is an identity column that SQL Server fills in itself. The numeric(15,2)
            // amount columns hold 13 digits before the point and 2 after. SQL Server rounds extra
            // decimals, so 12.345 is stored as 12.35. A value above 9,999,999,999,999.99 fails
            // with an overflow error. String values longer than their maxLength are rejected by
            // SQL Server rather than cut short. This matters most for the narrow columns:
            // FVCompCode takes 2 characters, FTEntryTime 4 and FVApprovedBy 10. FDEntryDate is a
            // date column with no time part, so any time of day lives only in FTEntryTime.
            migrationBuilder.CreateTable(
                name: "Tblactualaudit",
                columns: table => new
                {
                    FSID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    FIAuditID = table.Column<int>(type: "int", nullable: true),
                    FIActivityID = table.Column<int>(type: "int", nullable: true),
                    FVDocNo = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    FIisApproved = table.Column<bool>(type: "bit", nullable: true),
                    FVActionType = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    FVEntryBy = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    FVDocType = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    FVTableName = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    FDEntryDate = table.Column<DateTime>(type: "date", nullable: true),
                    FTEntryTime = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    FVApprovedBy = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    FIisActive = table.Column<bool>(type: "bit", nullable: true),
                    FVRemarks = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    FVMachineName = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    FVCompCode = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    FDMBD = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDFANo = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDFA = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDInvNo = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDInv = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDGRNNo = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDGRN = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDSalNo = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDSal = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDINORef = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDClaimRef = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDSARNo = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDSAR = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPurRetNo = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPurRet = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDRGPNo = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDRGP = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDRGPIssueNo = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDRGPIssue = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPlas = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDProductionEntry = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPlasIssue = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPlasWO = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPlasWC = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPlasRetIssue = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPlasRetRet = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPlasRetWO = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPlasRetWC = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPlasRet = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDCutRetIssue = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDCutRetRet = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDCutRetWO = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDCutRetWC = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDCutRet = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDWO = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDWorkOrderOrdered = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDWC = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPurchaseOrder = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDFinishedGoodsReceiptNote = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDWIPReceiptNote = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDWorkOrderCompletion = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDDeliveryChallan = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDPickList = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDThreadDeclaration = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDAccessories = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDSalesOrder = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDAdvanceAdjustmentAR = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDAdvanceAdjustmentAP = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDDebitNoteAR = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDCreditNoteAP = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDCreditNoteAR = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FDDebitNoteAP = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    FSSite = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // FSID is the only key, and its identity annotation "1, 1" starts at 1 and
                    // adds 1 per row. Nothing else in the table is unique, so duplicate document
                    // numbers, actions or amounts are allowed. Renaming this key changes the
                    // constraint name that later schema changes must refer to.
                    table.PrimaryKey("PK_Tblactualaudit", x => x.FSID);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table deletes every audit row it holds, so running Down discards all
            // recorded actions. Nothing else in this migration depends on the table, so it can be
            // dropped without a prior step.
            migrationBuilder.DropTable(
                name: "Tblactualaudit");
        }
    }
}
