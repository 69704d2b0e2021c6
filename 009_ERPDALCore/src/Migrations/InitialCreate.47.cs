using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Up only adds columns, to Item, Customer, ZBUDA_ExceptionHouse, Bill, Bank, BillLine,
            // ZBUDA_House, MForSaleExceptionHouse, MForSaleBulkUnder and MForSaleAreaSlot. Each of
            // these tables must already exist, and none may already have a column of the same
            // name, or SQL Server rejects the ALTER TABLE. By default EF Core on SQL Server runs a
            // migration in one transaction, so such a failure also undoes the columns added
            // earlier in this Up. Every column except the five UnitFloorNumber columns is nullable
            // and has no default, so existing rows simply get NULL and nothing has to be
            // back-filled. Text columns here are nvarchar(max). SQL Server does not allow such a
            // column as an index key column, so none of them can be indexed directly without
            // changing the type.
            migrationBuilder.AddColumn<string>(
                name: "Code",
                table: "Item",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SubCategory",
                table: "Item",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Category",
                table: "Item",
                type: "nvarchar(max)",
                nullable: true);

            // Age is stored as text, not as a number. Sorting or comparing it in SQL is therefore
            // a string comparison, so '9' sorts after '10', and a range filter such as Age > '30'
            // does not work numerically.
            migrationBuilder.AddColumn<string>(
                name: "Age",
                table: "Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MaritalStatus",
                table: "Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Nationality",
                table: "Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Occupation",
                table: "Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Password",
                table: "Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TradeLicenseName",
                table: "Customer",
                type: "nvarchar(max)",
                nullable: true);

            // decimal(18,2) keeps 18 digits, two of them after the point. That allows at most 16
            // digits before the point, so the largest value is 9999999999999999.99, and a larger
            // value fails with an arithmetic overflow on write. TransferRoomRent has this same
            // type on Customer, ZBUDA_ExceptionHouse, Bill, BillLine, ZBUDA_House and the three
            // MForSale tables, so copying it between them never changes its scale.
            migrationBuilder.AddColumn<decimal>(
                name: "TransferRoomRent",
                table: "Customer",
                type: "decimal(18,2)",
                nullable: true);

            // The numbered Address columns are separate nvarchar(max) columns. Nothing in the
            // store links them to each other or to AddressName, AddressText or TheAddress.
            migrationBuilder.AddColumn<string>(
                name: "Address19",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address23",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address25",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address42",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address43",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressName",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressText",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            // AreaSlotMinute is a nullable int with no check constraint. It accepts any value from
            // -2147483648 to 2147483647.
            migrationBuilder.AddColumn<int>(
                name: "AreaSlotMinute",
                table: "ZBUDA_ExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "BSMM_Name",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "COM_Name",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            // Category and SubCategory here are separate from the Item columns of the same names.
            // Column names only need to be unique within one table.
            migrationBuilder.AddColumn<string>(
                name: "Category",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            // HouseID is a nullable int with no foreign key created here. The store does not check
            // that a value matches any house row.
            migrationBuilder.AddColumn<int>(
                name: "HouseID",
                table: "ZBUDA_ExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HouseName",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            // Id is added as a plain nullable int. There is no identity, key or index on it, so
            // the database generates no value, existing rows get NULL, and nothing stops two rows
            // from sharing the same Id.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                table: "ZBUDA_ExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ObjectName",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PROJCL_Name",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            // The PROJRT_Noof counts are nullable ints with no check constraint, so negative
            // counts are accepted. The store does not relate them to each other or to UnitNo.
            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofFloor",
                table: "ZBUDA_ExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PROJRT_Name",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofBlock",
                table: "ZBUDA_ExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofFlat",
                table: "ZBUDA_ExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ProjectSubcat",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "RoomRent",
                table: "ZBUDA_ExceptionHouse",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SubCategory",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            // No check constraint ties SuiteAreaFrom to SuiteAreaTo. The store accepts a row where
            // From is greater than To, or where only one of the two is set.
            migrationBuilder.AddColumn<int>(
                name: "SuiteAreaFrom",
                table: "ZBUDA_ExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "SuiteAreaTo",
                table: "ZBUDA_ExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TheAddress",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "TransferRoomRent",
                table: "ZBUDA_ExceptionHouse",
                type: "decimal(18,2)",
                nullable: true);

            // UnitFloorNumber is the only column in this migration that is not nullable. SQL
            // Server cannot add a NOT NULL column to a table that already has rows unless it has a
            // default, so defaultValue 0 is written into every existing row. For example, a table
            // with 300 rows comes out with 300 rows reading 0. After this step, 0 no longer tells
            // an existing row apart from a unit really stored on floor 0. No type argument is
            // given, so the store type comes from the int mapping of the SQL Server provider,
            // which is int, the same as the other int columns here. The default stays on the
            // column as a default constraint, so an INSERT that leaves the column out also stores
            // 0.
            migrationBuilder.AddColumn<int>(
                name: "UnitFloorNumber",
                table: "ZBUDA_ExceptionHouse",
                nullable: false,
                defaultValue: 0);

            // UnitID_FromDMS is text, while UnitNo and HouseID are int. Ordering by UnitID_FromDMS
            // is a string ordering, so '100' comes before '20'. Joining it to an int column needs
            // an explicit conversion.
            migrationBuilder.AddColumn<string>(
                name: "UnitID_FromDMS",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "UnitNo",
                table: "ZBUDA_ExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UnitType",
                table: "ZBUDA_ExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            // The Bill amounts are all nullable decimal(18,2). In SQL, an expression such as
            // RoomRent + TransferRoomRent yields NULL when either side is NULL, while SUM skips
            // NULL rows. For example, 100.00 plus NULL gives NULL, but SUM over 100.00 and NULL
            // gives 100.00.
            migrationBuilder.AddColumn<decimal>(
                name: "RoomRent",
                table: "Bill",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "TotalPrice",
                table: "Bill",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "TransferRoomRent",
                table: "Bill",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "VATAmount",
                table: "Bill",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "VATAmount5",
                table: "Bill",
                type: "decimal(18,2)",
                nullable: true);

            // SalesTaxGroup and ServiceTaxGroup are free text. No foreign key or check limits
            // their values.
            migrationBuilder.AddColumn<string>(
                name: "SalesTaxGroup",
                table: "Bill",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ServiceTaxGroup",
                table: "Bill",
                type: "nvarchar(max)",
                nullable: true);

            // No computed column or check ties TotalTax or TotalTax5 to the VATAmount columns or
            // to TotalPrice. The store keeps whatever pair is written, for example TotalTax 10.00
            // next to VAT amounts that add up to 12.00.
            migrationBuilder.AddColumn<decimal>(
                name: "TotalTax",
                table: "Bill",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "TotalTax5",
                table: "Bill",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "VATAmount2",
                table: "Bill",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "VATAmount3",
                table: "Bill",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "VATAmount4",
                table: "Bill",
                type: "decimal(18,2)",
                nullable: true);

            // VATPercent5 is decimal(18,2), the same as the amounts, so it keeps only two places
            // after the point. A rate such as 12.125 cannot be stored exactly.
            migrationBuilder.AddColumn<decimal>(
                name: "VATPercent5",
                table: "Bill",
                type: "decimal(18,2)",
                nullable: true);

            // VATTypeCode5 is free nvarchar(max) text with no lookup table or check behind it in
            // this migration.
            migrationBuilder.AddColumn<string>(
                name: "VATTypeCode5",
                table: "Bill",
                type: "nvarchar(max)",
                nullable: true);

            // Bank Code has no unique index, so two banks can share a code and any number of banks
            // can leave it NULL.
            migrationBuilder.AddColumn<string>(
                name: "Code",
                table: "Bank",
                type: "nvarchar(max)",
                nullable: true);

            // BillLine gets only the fifth VAT set (VATAmount5, VATPercent5, VATTypeCode5), not
            // VATAmount2 to VATAmount4. Besides the group columns, it gets SalesTaxAmount and
            // ServTaxAmount, which Bill does not get. Entity mappings must use these names
            // exactly, including ServTaxAmount next to ServiceTaxGroup.
            migrationBuilder.AddColumn<decimal>(
                name: "RoomRent",
                table: "BillLine",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "SalesTaxAmount",
                table: "BillLine",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "ServTaxAmount",
                table: "BillLine",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "TransferRoomRent",
                table: "BillLine",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "VATAmount5",
                table: "BillLine",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SalesTaxGroup",
                table: "BillLine",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ServiceTaxGroup",
                table: "BillLine",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "VATPercent5",
                table: "BillLine",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "VATTypeCode5",
                table: "BillLine",
                type: "nvarchar(max)",
                nullable: true);

            // ZBUDA_House does not get the same set of columns as ZBUDA_ExceptionHouse. It gets
            // P_Name, ObjectNamePrefix, OwnerName and UnitStatus, and it lacks BSMM_Name,
            // ObjectName, SuiteAreaFrom, SuiteAreaTo and UnitType. Code that copies rows between
            // the two tables has to handle the columns only one side has.
            migrationBuilder.AddColumn<string>(
                name: "Address19",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address23",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address25",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address42",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address43",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressName",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressText",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "AreaSlotMinute",
                table: "ZBUDA_House",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "COM_Name",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Category",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "P_Name",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "HouseID",
                table: "ZBUDA_House",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HouseName",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            // Id is added to ZBUDA_House as a plain nullable int with no identity, key or index.
            // Existing rows get NULL and duplicates are accepted.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                table: "ZBUDA_House",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ObjectNamePrefix",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "OwnerName",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PROJCL_Name",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofFloor",
                table: "ZBUDA_House",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PROJRT_Name",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofBlock",
                table: "ZBUDA_House",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofFlat",
                table: "ZBUDA_House",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ProjectSubcat",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "RoomRent",
                table: "ZBUDA_House",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SubCategory",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TheAddress",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "TransferRoomRent",
                table: "ZBUDA_House",
                type: "decimal(18,2)",
                nullable: true);

            // This is the same rule as for ZBUDA_ExceptionHouse. The column is NOT NULL, so
            // existing ZBUDA_House rows get 0 through the default, and 0 then cannot be told apart
            // from a real floor 0.
            migrationBuilder.AddColumn<int>(
                name: "UnitFloorNumber",
                table: "ZBUDA_House",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "UnitID_FromDMS",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "UnitNo",
                table: "ZBUDA_House",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UnitStatus",
                table: "ZBUDA_House",
                type: "nvarchar(max)",
                nullable: true);

            // MForSaleExceptionHouse gets the ZBUDA_ExceptionHouse column set plus
            // ShortTermBookingMinimumDay, which neither ZBUDA table gets.
            migrationBuilder.AddColumn<string>(
                name: "Address19",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address23",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address25",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address42",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address43",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressName",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressText",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "AreaSlotMinute",
                table: "MForSaleExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "BSMM_Name",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "COM_Name",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Category",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "HouseID",
                table: "MForSaleExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HouseName",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            // Id is added to MForSaleExceptionHouse as a plain nullable int with no identity, key
            // or index. Existing rows get NULL and duplicates are accepted.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                table: "MForSaleExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ObjectName",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PROJCL_Name",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofFloor",
                table: "MForSaleExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PROJRT_Name",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofBlock",
                table: "MForSaleExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofFlat",
                table: "MForSaleExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ProjectSubcat",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "RoomRent",
                table: "MForSaleExceptionHouse",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SubCategory",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            // ShortTermBookingMinimumDay is nullable with no default, so NULL and 0 stay distinct
            // values. No check constraint limits its range.
            migrationBuilder.AddColumn<int>(
                name: "ShortTermBookingMinimumDay",
                table: "MForSaleExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "SuiteAreaFrom",
                table: "MForSaleExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "SuiteAreaTo",
                table: "MForSaleExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TheAddress",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "TransferRoomRent",
                table: "MForSaleExceptionHouse",
                type: "decimal(18,2)",
                nullable: true);

            // NOT NULL with default 0, as on the other four tables. Existing
            // MForSaleExceptionHouse rows read 0 after Up.
            migrationBuilder.AddColumn<int>(
                name: "UnitFloorNumber",
                table: "MForSaleExceptionHouse",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "UnitID_FromDMS",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "UnitNo",
                table: "MForSaleExceptionHouse",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UnitType",
                table: "MForSaleExceptionHouse",
                type: "nvarchar(max)",
                nullable: true);

            // MForSaleBulkUnder gets the same column set as MForSaleExceptionHouse, including
            // ShortTermBookingMinimumDay, with the same types and nullability.
            migrationBuilder.AddColumn<string>(
                name: "Address19",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address23",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address25",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address42",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address43",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressName",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressText",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "AreaSlotMinute",
                table: "MForSaleBulkUnder",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "BSMM_Name",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "COM_Name",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Category",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "HouseID",
                table: "MForSaleBulkUnder",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HouseName",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            // Id is added to MForSaleBulkUnder as a plain nullable int with no identity, key or
            // index. Existing rows get NULL and duplicates are accepted.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                table: "MForSaleBulkUnder",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ObjectName",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PROJCL_Name",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofFloor",
                table: "MForSaleBulkUnder",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PROJRT_Name",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofBlock",
                table: "MForSaleBulkUnder",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofFlat",
                table: "MForSaleBulkUnder",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ProjectSubcat",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "RoomRent",
                table: "MForSaleBulkUnder",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SubCategory",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "ShortTermBookingMinimumDay",
                table: "MForSaleBulkUnder",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "SuiteAreaFrom",
                table: "MForSaleBulkUnder",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "SuiteAreaTo",
                table: "MForSaleBulkUnder",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TheAddress",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "TransferRoomRent",
                table: "MForSaleBulkUnder",
                type: "decimal(18,2)",
                nullable: true);

            // NOT NULL with default 0, as on the other four tables. Existing MForSaleBulkUnder
            // rows read 0 after Up.
            migrationBuilder.AddColumn<int>(
                name: "UnitFloorNumber",
                table: "MForSaleBulkUnder",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "UnitID_FromDMS",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "UnitNo",
                table: "MForSaleBulkUnder",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UnitType",
                table: "MForSaleBulkUnder",
                type: "nvarchar(max)",
                nullable: true);

            // MForSaleAreaSlot gets the same column set as MForSaleExceptionHouse and
            // MForSaleBulkUnder, with the same types and nullability.
            migrationBuilder.AddColumn<string>(
                name: "Address19",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address23",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address25",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address42",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address43",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressName",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressText",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "AreaSlotMinute",
                table: "MForSaleAreaSlot",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "BSMM_Name",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "COM_Name",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Category",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "HouseID",
                table: "MForSaleAreaSlot",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HouseName",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            // Id is added to MForSaleAreaSlot as a plain nullable int with no identity, key or
            // index. Existing rows get NULL and duplicates are accepted.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                table: "MForSaleAreaSlot",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ObjectName",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PROJCL_Name",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofFloor",
                table: "MForSaleAreaSlot",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PROJRT_Name",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofBlock",
                table: "MForSaleAreaSlot",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PROJRT_NoofFlat",
                table: "MForSaleAreaSlot",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ProjectSubcat",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "RoomRent",
                table: "MForSaleAreaSlot",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SubCategory",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "ShortTermBookingMinimumDay",
                table: "MForSaleAreaSlot",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "SuiteAreaFrom",
                table: "MForSaleAreaSlot",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "SuiteAreaTo",
                table: "MForSaleAreaSlot",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TheAddress",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "TransferRoomRent",
                table: "MForSaleAreaSlot",
                type: "decimal(18,2)",
                nullable: true);

            // NOT NULL with default 0, as on the other four tables. Existing MForSaleAreaSlot rows
            // read 0 after Up.
            migrationBuilder.AddColumn<int>(
                name: "UnitFloorNumber",
                table: "MForSaleAreaSlot",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "UnitID_FromDMS",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "UnitNo",
                table: "MForSaleAreaSlot",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UnitType",
                table: "MForSaleAreaSlot",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes exactly the columns Up added, with one DropColumn for each AddColumn,
            // table by table. Every value held in them is lost. Running Up again brings them back
            // as NULL, or as 0 for UnitFloorNumber. The drops run in the same order as the adds,
            // not in reverse. That is fine because this migration creates no index, key or
            // constraint that refers to one of these columns, apart from the UnitFloorNumber
            // defaults the provider removes itself. If a column is added to Up without a matching
            // drop here, a rollback leaves it in place, and the next Up then fails because the
            // column already exists.
            migrationBuilder.DropColumn(
                name: "Code",
                table: "Item");

            migrationBuilder.DropColumn(
                name: "SubCategory",
                table: "Item");

            migrationBuilder.DropColumn(
                name: "Category",
                table: "Item");

            // The drops for Customer remove Age, MaritalStatus, Nationality, Occupation, Password,
            // TradeLicenseName and TransferRoomRent for every customer row. Down does not copy the
            // values anywhere.
            migrationBuilder.DropColumn(
                name: "Age",
                table: "Customer");

            migrationBuilder.DropColumn(
                name: "MaritalStatus",
                table: "Customer");

            migrationBuilder.DropColumn(
                name: "Nationality",
                table: "Customer");

            migrationBuilder.DropColumn(
                name: "Occupation",
                table: "Customer");

            migrationBuilder.DropColumn(
                name: "Password",
                table: "Customer");

            migrationBuilder.DropColumn(
                name: "TradeLicenseName",
                table: "Customer");

            migrationBuilder.DropColumn(
                name: "TransferRoomRent",
                table: "Customer");

            migrationBuilder.DropColumn(
                name: "Address19",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Address23",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Address25",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Address42",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Address43",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "AddressName",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "AddressText",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "AreaSlotMinute",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "BSMM_Name",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "COM_Name",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Category",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Description",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "HouseID",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "HouseName",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Id",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "ObjectName",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "PROJCL_Name",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofFloor",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "PROJRT_Name",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofBlock",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofFlat",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "ProjectSubcat",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "RoomRent",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "SubCategory",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "SuiteAreaFrom",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "SuiteAreaTo",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "TheAddress",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "TransferRoomRent",
                table: "ZBUDA_ExceptionHouse");

            // Up gave UnitFloorNumber a default constraint. The SQL Server provider of EF Core
            // drops that constraint before the column, because SQL Server refuses to drop a column
            // that a default constraint still refers to. A hand-written ALTER TABLE DROP COLUMN
            // would have to drop the constraint first as well.
            migrationBuilder.DropColumn(
                name: "UnitFloorNumber",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "UnitID_FromDMS",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "UnitNo",
                table: "ZBUDA_ExceptionHouse");

            migrationBuilder.DropColumn(
                name: "UnitType",
                table: "ZBUDA_ExceptionHouse");

            // The drops for Bill remove every amount, tax group and VAT column Up added. Any
            // figures stored in them are not kept.
            migrationBuilder.DropColumn(
                name: "RoomRent",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "TotalPrice",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "TransferRoomRent",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "VATAmount",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "VATAmount5",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "SalesTaxGroup",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "ServiceTaxGroup",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "TotalTax",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "TotalTax5",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "VATAmount2",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "VATAmount3",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "VATAmount4",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "VATPercent5",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "VATTypeCode5",
                table: "Bill");

            migrationBuilder.DropColumn(
                name: "Code",
                table: "Bank");

            // The drops for BillLine match the nine columns Up added to BillLine, no more.
            migrationBuilder.DropColumn(
                name: "RoomRent",
                table: "BillLine");

            migrationBuilder.DropColumn(
                name: "SalesTaxAmount",
                table: "BillLine");

            migrationBuilder.DropColumn(
                name: "ServTaxAmount",
                table: "BillLine");

            migrationBuilder.DropColumn(
                name: "TransferRoomRent",
                table: "BillLine");

            migrationBuilder.DropColumn(
                name: "VATAmount5",
                table: "BillLine");

            migrationBuilder.DropColumn(
                name: "SalesTaxGroup",
                table: "BillLine");

            migrationBuilder.DropColumn(
                name: "ServiceTaxGroup",
                table: "BillLine");

            migrationBuilder.DropColumn(
                name: "VATPercent5",
                table: "BillLine");

            migrationBuilder.DropColumn(
                name: "VATTypeCode5",
                table: "BillLine");

            // ZBUDA_House has its own column list, so its drops differ from the
            // ZBUDA_ExceptionHouse drops: P_Name, ObjectNamePrefix, OwnerName and UnitStatus
            // instead of BSMM_Name, ObjectName, SuiteAreaFrom, SuiteAreaTo and UnitType.
            migrationBuilder.DropColumn(
                name: "Address19",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "Address23",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "Address25",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "Address42",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "Address43",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "AddressName",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "AddressText",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "AreaSlotMinute",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "COM_Name",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "Category",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "Description",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "P_Name",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "HouseID",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "HouseName",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "Id",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "ObjectNamePrefix",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "OwnerName",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "PROJCL_Name",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofFloor",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "PROJRT_Name",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofBlock",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofFlat",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "ProjectSubcat",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "RoomRent",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "SubCategory",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "TheAddress",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "TransferRoomRent",
                table: "ZBUDA_House");

            // The provider drops the default constraint of UnitFloorNumber before the column, as
            // for ZBUDA_ExceptionHouse.
            migrationBuilder.DropColumn(
                name: "UnitFloorNumber",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "UnitID_FromDMS",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "UnitNo",
                table: "ZBUDA_House");

            migrationBuilder.DropColumn(
                name: "UnitStatus",
                table: "ZBUDA_House");

            // The drops for MForSaleExceptionHouse include ShortTermBookingMinimumDay, which was
            // added only to the three MForSale tables.
            migrationBuilder.DropColumn(
                name: "Address19",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Address23",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Address25",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Address42",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Address43",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "AddressName",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "AddressText",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "AreaSlotMinute",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "BSMM_Name",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "COM_Name",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Category",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Description",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "HouseID",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "HouseName",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "Id",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "ObjectName",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "PROJCL_Name",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofFloor",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "PROJRT_Name",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofBlock",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofFlat",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "ProjectSubcat",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "RoomRent",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "SubCategory",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "ShortTermBookingMinimumDay",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "SuiteAreaFrom",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "SuiteAreaTo",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "TheAddress",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "TransferRoomRent",
                table: "MForSaleExceptionHouse");

            // The provider drops the default constraint of UnitFloorNumber before the column, as
            // for ZBUDA_ExceptionHouse.
            migrationBuilder.DropColumn(
                name: "UnitFloorNumber",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "UnitID_FromDMS",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "UnitNo",
                table: "MForSaleExceptionHouse");

            migrationBuilder.DropColumn(
                name: "UnitType",
                table: "MForSaleExceptionHouse");

            // The drops for MForSaleBulkUnder mirror its thirty-three added columns.
            migrationBuilder.DropColumn(
                name: "Address19",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "Address23",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "Address25",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "Address42",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "Address43",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "AddressName",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "AddressText",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "AreaSlotMinute",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "BSMM_Name",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "COM_Name",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "Category",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "Description",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "HouseID",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "HouseName",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "Id",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "ObjectName",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "PROJCL_Name",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofFloor",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "PROJRT_Name",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofBlock",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofFlat",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "ProjectSubcat",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "RoomRent",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "SubCategory",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "ShortTermBookingMinimumDay",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "SuiteAreaFrom",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "SuiteAreaTo",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "TheAddress",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "TransferRoomRent",
                table: "MForSaleBulkUnder");

            // The provider drops the default constraint of UnitFloorNumber before the column, as
            // for ZBUDA_ExceptionHouse.
            migrationBuilder.DropColumn(
                name: "UnitFloorNumber",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "UnitID_FromDMS",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "UnitNo",
                table: "MForSaleBulkUnder");

            migrationBuilder.DropColumn(
                name: "UnitType",
                table: "MForSaleBulkUnder");

            // The drops for MForSaleAreaSlot mirror its thirty-three added columns. This is the
            // last table Up touches.
            migrationBuilder.DropColumn(
                name: "Address19",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "Address23",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "Address25",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "Address42",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "Address43",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "AddressName",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "AddressText",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "AreaSlotMinute",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "BSMM_Name",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "COM_Name",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "Category",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "Description",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "HouseID",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "HouseName",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "Id",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "ObjectName",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "PROJCL_Name",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofFloor",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "PROJRT_Name",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofBlock",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "PROJRT_NoofFlat",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "ProjectSubcat",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "RoomRent",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "SubCategory",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "ShortTermBookingMinimumDay",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "SuiteAreaFrom",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "SuiteAreaTo",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "TheAddress",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "TransferRoomRent",
                table: "MForSaleAreaSlot");

            // The provider drops the default constraint of UnitFloorNumber before the column, as
            // for ZBUDA_ExceptionHouse.
            migrationBuilder.DropColumn(
                name: "UnitFloorNumber",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "UnitID_FromDMS",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "UnitNo",
                table: "MForSaleAreaSlot");

            migrationBuilder.DropColumn(
                name: "UnitType",
                table: "MForSaleAreaSlot");
        }
    }
}
