using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "tblBasicCurrencies",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CurrencyCode = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    CurrencyNameAr = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    StartDate = table.Column<DateTime>(type: "date", nullable: false),
                    CurrencyType = table.Column<bool>(type: "bit", nullable: false),
                    IntegrationType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Formula = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    IntegrationKey = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ExchangePriceType = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    RateResource = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    BuyRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    SellRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    MinBuyRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    MaxBuyRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    MinSellRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    MaxSellRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    AverageRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RateFactor = table.Column<decimal>(type: "numeric(15,3)", nullable: false),
                    TransferBuyRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    TransferSellRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    CashBuyRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    CashSellRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ChequeBuyRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ChequeSellRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    CommissionRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RateUnit = table.Column<int>(type: "int", nullable: true),
                    RatePrecision = table.Column<int>(type: "int", nullable: true),
                    RateDate = table.Column<DateTime>(type: "date", nullable: true),
                    PreviousRateDate = table.Column<DateTime>(type: "date", nullable: true),
                    MobExRateIntegrationType = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    SynchDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    MobExRateIntegrationKey = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    RowVersion = table.Column<byte[]>(type: "timestamp(8)", fixedLength: true, maxLength: 8, rowVersion: true, nullable: false),
                    MobileCurrencySymbol = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    IntegrationSymbol = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    ExpiryDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    IsActive = table.Column<bool>(type: "bit", nullable: false),
                    MajorCurrencyCode = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    MinorCurrencyNameAr = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    MinorCurrencyNameEn = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    MAJORtoMINORformula = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    Decimals = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    ArabicMajorSymbol = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    ArabicMinorSymbol = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    BuyInterfaceSymbolM = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    BuyInterfaceSymbolD = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    BuyInterfaceSymbolC = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    BuySynchronizationDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    SellSynchronizationDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    ClearingLastDate = table.Column<DateTime>(type: "date", nullable: true),
                    IsSynchDateTime = table.Column<bool>(type: "bit", nullable: false),
                    SellQuotationType = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    IsIntegration = table.Column<bool>(type: "bit", nullable: true),
                    PriceDecimal = table.Column<bool>(type: "bit", nullable: true),
                    ArabicDigit = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    SellInterfaceSymbolM = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    BuyQuotationType = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    MobileExchangeRateKey = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true),
                    ClearingNextDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    UsedInClearing = table.Column<bool>(type: "bit", nullable: true),
                    SourceType = table.Column<int>(type: "int", nullable: false),
                    CheckingPasswordCheck = table.Column<bool>(type: "bit", nullable: true),
                    ShowAlert = table.Column<bool>(type: "bit", nullable: true),
                    DistributionNumber = table.Column<int>(type: "int", nullable: true),
                    BuyIntegrationType = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    BuyKey = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: true),
                    BuyRealName = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    BuyExchangePrice = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    SellExchangePrice = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    BuyFormula = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    SellFormula = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    UpdateDateTime = table.Column<DateTime>(type: "datetime", nullable: true),
                    CurrencyNameEn = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    RateDivider = table.Column<decimal>(type: "numeric(12,5)", nullable: true),
                    CheckDigit = table.Column<int>(type: "int", nullable: true),
                    Major = table.Column<bool>(type: "bit", nullable: true),
                    SellKey = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: true),
                    PriceFactor = table.Column<decimal>(type: "decimal(15,3)", nullable: true),
                    SwiftCurrencyCode = table.Column<int>(type: "int", nullable: true),
                    SellInterfaceSymbolD = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    ExpiryPeriod = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    MarginForTheDay = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    ManualExchangePrice = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    NoOfFractionalDigits = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    RateMinorDigit = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    SwiftBankCode = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    InUseCurrency = table.Column<int>(type: "int", nullable: false),
                    GLCode = table.Column<int>(type: "int", nullable: false),
                    IFRS20Code = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Favorite = table.Column<bool>(type: "bit", nullable: true),
                    RateBaseForZamnAverageDivider = table.Column<decimal>(type: "decimal(12,5)", nullable: false),
                    MobileEnglishName = table.Column<string>(type: "nvarchar(5)", maxLength: 5, nullable: true),
                    CurrencyWithDotsDecimals = table.Column<int>(type: "int", nullable: false),
                    CashPriceDecimalDigits = table.Column<decimal>(type: "decimal(12,2)", nullable: true),
                    DigitVariables = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    OpeningEquation = table.Column<decimal>(type: "numeric(20,5)", nullable: false),
                    MidSpotRate = table.Column<decimal>(type: "numeric(20,5)", nullable: false),
                    ClosingEquation = table.Column<decimal>(type: "numeric(20,5)", nullable: false),
                    CurrencyInformation = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    CashInterToBank = table.Column<int>(type: "int", nullable: false),
                    NumOfCircles = table.Column<int>(type: "int", nullable: true),
                    IntrestFactor = table.Column<long>(type: "bigint", nullable: true),
                    OverTaxdifference = table.Column<long>(type: "bigint", nullable: true),
                    RefernceCurrency = table.Column<long>(type: "bigint", nullable: true),
                    StockDifferenceId = table.Column<long>(type: "bigint", nullable: true),
                    RepairDay = table.Column<short>(type: "smallint", nullable: false),
                    FinanceDesignationEn = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    BuyRepairDay = table.Column<short>(type: "smallint", nullable: false),
                    UseDiferentRateForZamDivider = table.Column<bool>(type: "bit", nullable: false),
                    ModificationDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    RateRepairType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CostCenter = table.Column<long>(type: "bigint", nullable: true),
                    DivideBy100ForCashAndTransfer = table.Column<bool>(type: "bit", nullable: false),
                    YestBuyExchangePrice = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    HandCashIntervalTime = table.Column<int>(type: "int", nullable: false),
                    SellInterfaceSymbolC = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CheckingLimit = table.Column<int>(type: "int", nullable: true),
                    SellRepairDay = table.Column<short>(type: "smallint", nullable: true),
                    EnablePriceByRange = table.Column<bool>(type: "bit", nullable: false),
                    FinanceDesignationAr = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    IsUpdate = table.Column<int>(type: "int", nullable: false),
                    SealCheckDays = table.Column<short>(type: "smallint", nullable: false),
                    CurrencyValueInArabic = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    AccountingCodeLength = table.Column<int>(type: "int", nullable: true),
                    YestSellExchangePrice = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    LastRateUpdateDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    CalcCuttingLossInInternal = table.Column<bool>(type: "bit", nullable: false),
                    VaultslimitinrequestforeignCurr = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    EDCLossForForeignCurrency = table.Column<int>(type: "int", nullable: true),
                    InternalForeignCurrencyBusinessType = table.Column<short>(type: "smallint", nullable: false),
                    BaseForeignCurrencyPurchaseClass = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ForeignCurrencySalesLimit = table.Column<decimal>(type: "numeric(15,2)", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key is the identity ID, which is clustered by SQL Server
                    // default, so rows are stored in insertion order rather than by currency code.
                    table.PrimaryKey("PK_tblBasicCurrencies", x => x.ID);
                });

            migrationBuilder.CreateTable(
                name: "tblBranchStatus",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    BranchID = table.Column<int>(type: "int", nullable: false),
                    BranchforeignArName = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    BranchforeignEnName = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    SendingAccount = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    SendingExAccount = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    BuyForeignPortfolio = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    BuyOffSet = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    BuyLocalPortfolio = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    BuyLocalDivergencePortfolio = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    SellForeignPortfolio = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    SellOffSet = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    SellLocalPortfolio = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    SellDivergencePortfolio = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    CurrentDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ModificationDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    BranchPortfolio = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    BranchOffSet = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    SendingOffsetAcc = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    RowVersion = table.Column<byte[]>(type: "timestamp(8)", rowVersion: true, nullable: true),
                    SWAPforeignBUY = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    SWAPOffSet = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    SWAPlocalportfolio = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    SWAPDivergeportfolio = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    SWAPporSELLtfolio = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    SWAPspotforeignbuy = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    SWAPSpotoffsetacc = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    SWAPspotsellforeigntra = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    SWAPSpotoffsetsell = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    BuyCarryCurrency = table.Column<int>(type: "int", nullable: false),
                    BuySendCurrency = table.Column<int>(type: "int", nullable: false),
                    BuyReceiveCurrency = table.Column<int>(type: "int", nullable: false),
                    BuyCarryOffsetCurrency = table.Column<int>(type: "int", nullable: false),
                    BuyReceiveOffsetCurrency = table.Column<int>(type: "int", nullable: false),
                    BuyProvisionCurrency = table.Column<int>(type: "int", nullable: true),
                    CurrentBuyCheckingAccount = table.Column<int>(type: "int", nullable: false),
                    CurrentBuyOffsetCheckingAccount = table.Column<int>(type: "int", nullable: false),
                    SellCarryCurrency = table.Column<int>(type: "int", nullable: false),
                    SellSendCurrency = table.Column<int>(type: "int", nullable: false),
                    SellReceiveCurrency = table.Column<int>(type: "int", nullable: false),
                    SellCarryOffsetCurrency = table.Column<int>(type: "int", nullable: false),
                    SellReceiveOffsetCurrency = table.Column<int>(type: "int", nullable: false),
                    SellProvisionCurrency = table.Column<int>(type: "int", nullable: true),
                    CurrentSellCheckingAccount = table.Column<int>(type: "int", nullable: false),
                    CurrentSellOffsetCheckingAccount = table.Column<int>(type: "int", nullable: false),
                    SwapbuyCarryCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapbuySendCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapBuyReceiveCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapBuyCarryOffsetCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapBuyReceiveOffsetCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapBuyCarry = table.Column<int>(type: "int", nullable: true),
                    SwapbuySend = table.Column<int>(type: "int", nullable: true),
                    SwapBuyReceive = table.Column<int>(type: "int", nullable: true),
                    SwapBuyCarryOffset = table.Column<int>(type: "int", nullable: true),
                    SwapBuyReceiveOffset = table.Column<int>(type: "int", nullable: true),
                    SwapSellCarryCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSellSendCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSellReceiveCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSellCarryOffsetCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSellReceiveOffsetCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSellCarry = table.Column<int>(type: "int", nullable: true),
                    SwapSellSend = table.Column<int>(type: "int", nullable: true),
                    SwapSellReceive = table.Column<int>(type: "int", nullable: true),
                    SwapSellCarryOffset = table.Column<int>(type: "int", nullable: true),
                    SwapSellReceiveOffset = table.Column<int>(type: "int", nullable: true),
                    SwapSpotBuyCarryCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSpotBuySendCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSpotBuyReceiveCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSpotBuyCarryOffsetCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSpotBuyReceiveOffsetCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSpotBuyCarry = table.Column<int>(type: "int", nullable: true),
                    SwapSpotBuySend = table.Column<int>(type: "int", nullable: true),
                    SwapSpotBuyReceive = table.Column<int>(type: "int", nullable: true),
                    SwapSpotBuyCarryOffset = table.Column<int>(type: "int", nullable: true),
                    SwapSpotBuyReceiveOffset = table.Column<int>(type: "int", nullable: true),
                    SwapSpotSellCarryCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSpotSellSendCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSpotSellReceiveCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSpotSellCarryOffsetCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSpotSellReceiveOffsetCurrency = table.Column<int>(type: "int", nullable: false),
                    SwapSpotSellCarry = table.Column<int>(type: "int", nullable: true),
                    SwapSpotSellSend = table.Column<int>(type: "int", nullable: true),
                    SwapSpotSellReceive = table.Column<int>(type: "int", nullable: true),
                    SwapSpotSellCarryOffset = table.Column<int>(type: "int", nullable: true),
                    SwapSpotSellReceiveOffset = table.Column<int>(type: "int", nullable: true),
                    AfternoonPriceFactor = table.Column<decimal>(type: "numeric(15,3)", nullable: true),
                    SwapSalesCommissionAccount = table.Column<int>(type: "int", nullable: true),
                    OpeningEquation = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    StockDifferenceExpensesAccount = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    StockDifferenceOffsetExpensesAccount = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    BuyExchangeRateDifferenceAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BuyExchangeRateDifferenceByHandAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SellExchangeRateDifferenceAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SellExchangeRateDifferenceByHandAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BuyExchangeRateDifferenceOffsetAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SellExchangeRateDifferenceOffsetAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SwapBuyExchangeRateDifferenceAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SwapSellExchangeRateDifferenceAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SwapBuyExchangeRateDifferenceOffsetAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SwapSellExchangeRateDifferenceOffsetAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SwapSpotBuyExchangeRateDifferenceAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SwapSpotSellExchangeRateDifferenceAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SwapSpotBuyExchangeRateDifferenceOffsetAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SwapSpotSellExchangeRateDifferenceOffsetAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BranchForeignNameTranslation = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true)
                },
                constraints: table =>
                {
                    // The primary key is the surrogate ID rather than BranchID, so lookups by
                    // branch have no supporting index unless one is added later.
                    table.PrimaryKey("PK_tblBranchStatus", x => x.ID);
                });

            // This table keeps afternoon price factors per branch and per date. AfternugtTime is a
            // date column, so the time of day is lost and only the calendar day is kept. Nothing
            // prevents two rows for the same BranchID and day; the code reading this table has to
            // decide which row applies. AfternoonPriceFactor is non-nullable here, unlike the
            // column of the same name in tblBranchStatus, and keeps 3 decimals: 1.2345 is stored
            // as 1.235 after rounding.
            migrationBuilder.CreateTable(
                name: "tblBranchStatus_Rates_L",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    BranchID = table.Column<int>(type: "int", nullable: false),
                    AfternugtTime = table.Column<DateTime>(type: "date", nullable: false),
                    AfternoonPriceFactor = table.Column<decimal>(type: "numeric(15,3)", nullable: false),
                    RowVersion = table.Column<byte[]>(type: "timestamp(8)", rowVersion: true, nullable: true)
                },
                constraints: table =>
                {
                    // The primary key is the identity ID only; neither BranchID nor AfternugtTime
                    // is part of it or indexed.
                    table.PrimaryKey("PK_tblBranchStatus_Rates_L", x => x.ID);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops the same three tables Up creates, so rolling back this migration returns
            // the database to an empty schema and discards every row in them. None of the tables
            // declares a foreign key, so the drop order does not matter to SQL Server. If a later
            // migration adds a reference between these tables, the referencing table has to be
            // dropped before the one it points to.
            migrationBuilder.DropTable(
                name: "tblBasicCurrencies");

            // tblBranchStatus holds nothing that tblBasicCurrencies or tblBranchStatus_Rates_L
            // depends on through a constraint, so dropping it second cannot fail on a reference.
            migrationBuilder.DropTable(
                name: "tblBranchStatus");

            // tblBranchStatus_Rates_L carries BranchID as a plain int with no foreign key to
            // tblBranchStatus. Dropping it last is therefore not needed for integrity, only for
            // symmetry with Up.
            migrationBuilder.DropTable(
                name: "tblBranchStatus_Rates_L");
        }
    }
}
