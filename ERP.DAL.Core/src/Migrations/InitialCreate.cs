using System;
using Microsoft.EntityFrameworkCore.Migrations;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using AddColumnBuilder = Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion.Internal;
using ColumnOperation = Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.EntityFrameworkCore.Diagnostics;
using ERP.DAL;
using ERP.Entities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.EntityFrameworkCore.Migrations.Internal;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.SqlServer.Metadata;
using Microsoft.Data.SqlClient;
using Fennetix.Common.Synchronization;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable CA1861 // Prefer 'static readonly' fields over constant array arguments if the called method is called repeatedly and is not mutating the passed array
#pragma warning disable 1591
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional
#pragma warning disable 105, 108
#pragma warning disable CS0108, CS0219, CS1591, CS8019
#pragma warning disable CS1591

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {

        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            /// <inheritdoc />
            // Only id, bn, date, print_count, number_sort, amount_to_pay and amount_to_pay_pln are
            // NOT NULL; every other column accepts null, so readers must treat a missing amount,
            // bank or currency as absent rather than zero. Inserts must supply all seven, apart
            // from id, which the identity assigns starting at 1 and stepping by 1.
            migrationBuilder.CreateTable(
                name: "AdvancePaymentFormat",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    bn = table.Column<DateTime>(type: "date", nullable: false),
                    pl = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    payment_for = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    bank = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    amount = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_seriously = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    amount_seriously_comments = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    amount_commission = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    amount_guarantee = table.Column<decimal>(type: "numeric(7,2)", nullable: true),
                    amount_account = table.Column<decimal>(type: "numeric(7,2)", nullable: true),
                    amount_account_comments = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    transaction_type = table.Column<string>(type: "nvarchar(14)", maxLength: 14, nullable: true),
                    p_zl = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    p_zl_comments = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    p_pl = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    p_payment_for = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    p_number_sort = table.Column<int>(type: "int", nullable: true),
                    p_bn = table.Column<DateTime>(type: "date", nullable: true),
                    p_date_due = table.Column<DateTime>(type: "date", nullable: true),
                    p_number = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    p_data_id = table.Column<int>(type: "int", nullable: true),
                    p_document_id = table.Column<long>(type: "bigint", nullable: true),
                    p_number_full = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    p_name = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    p_registration_number = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    p_bank = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    p_amount = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_amount_residual = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_orginal_amount = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_orginal_amount_residual = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_orginal_amount_currency = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_text = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    p_data_from = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    p_creation_user = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    p_tax_group = table.Column<int>(type: "int", nullable: true),
                    p_residual_amount_currency = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_direction = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_reserch_amount = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_currency = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_document = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    total_amount = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    total_amount_pln = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_document_orginal = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    currency = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    exchange = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    payment_direction = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    available = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_residual = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_residual_pln = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_paid = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_paid_pln = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    date = table.Column<DateTime>(type: "date", nullable: false),
                    registration_number = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    print_count = table.Column<int>(type: "int", nullable: false),
                    pl_document = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    number_sort = table.Column<int>(type: "int", nullable: false),
                    amount_to_pay = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    amount_to_pay_pln = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    pay_method = table.Column<int>(type: "int", nullable: true),
                    text = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true)
                },
                constraints: table =>
                {
                    // The key name is fixed here rather than left to EF Core's
                    // "PK_AdvancePaymentFormat" default, so the model's HasName for this key must
                    // match it exactly; a mismatch makes the next generated migration drop and
                    // recreate the primary key.
                    table.PrimaryKey("PK__AdvanceP__3213E83F0FFB44DF", x => x.id);
                });

            /// <inheritdoc />
            migrationBuilder.CreateTable(
                name: "dbo.dictaccountancycompaniesbranches",
                columns: table => new
                {
                    address = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    address1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    address2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    countryid = table.Column<int>(type: "int", nullable: true),
                    emails = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    extnum = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    founder = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    fscn = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    headquarfscn = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    heauql = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    heaql = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    iban = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    idnumber = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    issuedquantity = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    issworkingvat = table.Column<bool>(type: "bit", nullable: true),
                    issw = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    jhj = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    kjgj = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    promvar1 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar10 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar11 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar12 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar13 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar14 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar15 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar16 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar17 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar18 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar19 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar2 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar20 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar21 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar22 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar23 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar24 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar25 = table.Column<decimal>(name: "base", type: "decimal(18,2)", nullable: true),
                    promvar26 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar27 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar28 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar29 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar3 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar30 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar31 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar32 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar33 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar34 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar35 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar36 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar37 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar38 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar39 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar4 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar40 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar41 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar42 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar43 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar44 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar45 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar46 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar47 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar48 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar49 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar5 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar50 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar51 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar52 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar53 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar54 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar55 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar56 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar57 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar58 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar59 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar6 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar60 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar61 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar62 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar63 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    sortorder = table.Column<int>(type: "int", nullable: true),
                    updated = table.Column<DateTime>(type: "datetime2", nullable: true),
                    validfrom = table.Column<DateTime>(type: "datetime2", nullable: true),
                    validto = table.Column<DateTime>(type: "datetime2", nullable: true),
                    vatamount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    vatrate = table.Column<decimal>(type: "decimal(18,2)", nullable: true)
                });

            /// <summary>
            /// Applies the whole initial schema in one step. The migration id in the attribute above is
            /// the key EF Core records in the migrations history table, so renaming it makes an already
            /// migrated database look unmigrated and this Up would run again against tables that
            /// already exist.
            /// </summary>
            // The tables below name no schema, so they go to the default schema. EnsureSchema
            // creates dbo only if it is absent, and it is a no-op on a normal SQL Server database.
            migrationBuilder.EnsureSchema(
                name: "dbo");

            // Created with no primary key: the constraints block is empty and every column is
            // nullable. As a result, nothing stops duplicate rows or rows that are entirely null.
            migrationBuilder.CreateTable(
                name: "sysdiagrams",
                columns: table => new
                {
                    name = table.Column<string>(type: "nvarchar(160)", nullable: true),
                    principal_id = table.Column<int>(type: "int", nullable: true),
                    diagram_id = table.Column<int>(type: "int", nullable: true),
                    version = table.Column<int>(type: "int", nullable: true),
                    definition = table.Column<byte[]>(type: "varbinary(max)", nullable: true)
                },
                constraints: table =>
                {
                });

            // Also created with no primary key. Id is non-nullable, but no uniqueness rule applies
            // to it. CreateDate and ChangeDate are datetime, which only accepts dates from 1753
            // onward, so writing DateTime.MinValue into them fails.
            migrationBuilder.CreateTable(
                name: "sysdiagram1",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(100)", nullable: true),
                    Ad = table.Column<string>(type: "nvarchar(100)", nullable: true),
                    MusteriTipi = table.Column<string>(type: "nvarchar(25)", nullable: true),
                    Aciklama = table.Column<string>(type: "nvarchar(250)", nullable: true),
                    CreateUser = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    ChangeUser = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    ChangeDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    TakipKodu = table.Column<string>(type: "nvarchar(25)", nullable: true),
                    DosyaAd = table.Column<string>(type: "nvarchar(70)", nullable: true),
                    MersisNo = table.Column<string>(type: "nvarchar(60)", nullable: true),
                    Url = table.Column<string>(type: "nvarchar(30)", nullable: true)
                },
                constraints: table =>
                {
                });

            // The address and contact register. Every non-nullable bit, int and nvarchar column
            // here has no database default, so an insert must supply a value for each of them. EF
            // Core sends the CLR default (false, 0) for unset non-nullable properties, but a raw
            // SQL INSERT that leaves out any of them fails. KATEGORI, CINSIYET and CODE87 are
            // non-nullable strings, so they need an explicit value even through EF Core, since a
            // null string is rejected.
            migrationBuilder.CreateTable(
                name: "ADRS",
                columns: table => new
                {
                    KATEGORI = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    ID_NO = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    ADRS_ID = table.Column<decimal>(type: "numeric(10,0)", nullable: false),
                    CREATED = table.Column<bool>(type: "bit", nullable: false),
                    CANSEND = table.Column<bool>(type: "bit", nullable: false),
                    CINSIYET = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    STOK_KONTROL_TIP = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    SGMREMOTEID = table.Column<byte[]>(type: "rowversion", fixedLength: true, maxLength: 8, rowVersion: true, nullable: false),
                    CHANGED = table.Column<bool>(type: "bit", nullable: false),
                    CODE1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CODE2 = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: true),
                    CODE3 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    CODE4 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    CODE5 = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    CODE6 = table.Column<DateTime>(type: "datetime", nullable: true),
                    CODE7 = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    CODE8 = table.Column<DateTime>(type: "datetime", nullable: true),
                    CODE9 = table.Column<int>(type: "int", nullable: false),
                    CODE10 = table.Column<bool>(type: "bit", nullable: false),
                    CODE11 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE12 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CODE13 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CODE14 = table.Column<bool>(type: "bit", nullable: false),
                    CODE15 = table.Column<bool>(type: "bit", nullable: false),
                    CODE16 = table.Column<bool>(type: "bit", nullable: false),
                    CODE17 = table.Column<bool>(type: "bit", nullable: false),
                    CODE18 = table.Column<bool>(type: "bit", nullable: false),
                    CODE19 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    CODE20 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CODE21 = table.Column<bool>(type: "bit", nullable: false),
                    CODE22 = table.Column<bool>(type: "bit", nullable: false),
                    CODE23 = table.Column<bool>(type: "bit", nullable: false),
                    CODE24 = table.Column<bool>(type: "bit", nullable: false),
                    CODE25 = table.Column<bool>(type: "bit", nullable: false),
                    CODE26 = table.Column<int>(type: "int", nullable: true),
                    CODE27 = table.Column<int>(type: "int", nullable: true),
                    CODE28 = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    CODE29 = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    CODE30 = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    CODE31 = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    CODE32 = table.Column<bool>(type: "bit", nullable: false),
                    CODE33 = table.Column<bool>(type: "bit", nullable: false),
                    CODE34 = table.Column<bool>(type: "bit", nullable: false),
                    CODE35 = table.Column<bool>(type: "bit", nullable: false),
                    CODE36 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    CODE37 = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    CODE38 = table.Column<DateTime>(type: "date", nullable: true),
                    CODE39 = table.Column<string>(type: "nvarchar(12)", maxLength: 12, nullable: true),
                    CODE40 = table.Column<string>(type: "nvarchar(12)", maxLength: 12, nullable: true),
                    CODE41 = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    CODE42 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE43 = table.Column<bool>(type: "bit", nullable: false),
                    CODE44 = table.Column<bool>(type: "bit", nullable: false),
                    CODE45 = table.Column<bool>(type: "bit", nullable: false),
                    CODE46 = table.Column<bool>(type: "bit", nullable: false),
                    CODE47 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CODE48 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE49 = table.Column<bool>(type: "bit", nullable: false),
                    CODE50 = table.Column<bool>(type: "bit", nullable: false),
                    CODE51 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE52 = table.Column<bool>(type: "bit", nullable: false),
                    CODE53 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CODE54 = table.Column<bool>(type: "bit", nullable: true),
                    CODE55 = table.Column<bool>(type: "bit", nullable: true),
                    CODE56 = table.Column<bool>(type: "bit", nullable: true),
                    CODE57 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    CODE58 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    CODE59 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    CODE60 = table.Column<bool>(type: "bit", nullable: false),
                    CODE61 = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    CODE62 = table.Column<bool>(type: "bit", nullable: false),
                    CODE63 = table.Column<bool>(type: "bit", nullable: false),
                    CODE64 = table.Column<int>(type: "int", nullable: true),
                    CODE65 = table.Column<int>(type: "int", nullable: true),
                    CODE66 = table.Column<int>(type: "int", nullable: true),
                    CODE67 = table.Column<int>(type: "int", nullable: true),
                    CODE68 = table.Column<int>(type: "int", nullable: true),
                    CODE69 = table.Column<int>(type: "int", nullable: true),
                    CODE70 = table.Column<int>(type: "int", nullable: true),
                    CODE71 = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    CODE72 = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    CODE73 = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    CODE74 = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    CODE75 = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true),
                    CODE76 = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true),
                    CODE77 = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true),
                    CODE78 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE79 = table.Column<bool>(type: "bit", nullable: false),
                    CODE80 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CODE81 = table.Column<bool>(type: "bit", nullable: false),
                    CODE82 = table.Column<bool>(type: "bit", nullable: true),
                    CODE83 = table.Column<bool>(type: "bit", nullable: false),
                    CODE84 = table.Column<int>(type: "int", nullable: false),
                    CODE85 = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    CODE86 = table.Column<bool>(type: "bit", nullable: false),
                    CODE87 = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    CODE88 = table.Column<bool>(type: "bit", nullable: false),
                    CODE89 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE90 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE91 = table.Column<bool>(type: "bit", nullable: true),
                    CODE92 = table.Column<int>(type: "int", nullable: false),
                    CODE93 = table.Column<bool>(type: "bit", nullable: true),
                    CODE94 = table.Column<bool>(type: "bit", nullable: false),
                    CODE95 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    CODE96 = table.Column<bool>(type: "bit", nullable: false),
                    CODE97 = table.Column<DateTime>(type: "date", nullable: true),
                    CODE98 = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    CODE99 = table.Column<bool>(type: "bit", nullable: false),
                    CODE100 = table.Column<bool>(type: "bit", nullable: false),
                    CODE101 = table.Column<bool>(type: "bit", nullable: false),
                    CODE102 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true)
                },
                constraints: table =>
                {
                    // Composite key ordered ADRS_ID first, then ID_NO. The key index is sorted by
                    // ADRS_ID, so a lookup by ID_NO alone cannot seek on it. The same ID_NO may
                    // repeat under different ADRS_ID values. ADRS_ID is numeric(10,0), so it holds
                    // whole numbers of up to ten digits, for example 9999999999, which is beyond
                    // the int range. That is why it maps to decimal rather than int.
                    table.PrimaryKey("PK_ADRS", x => new { x.ADRS_ID, x.ID_NO });
                });

            // The customer account table. The st_ columns carry record status, follow-up plan and
            // stage, and audit fields, while the TliField columns are free custom fields. Name and
            // KisiKod are the only required strings. Every TliField column is nullable, so any of
            // them may be left out on insert.
            migrationBuilder.CreateTable(
                name: "CARI",
                columns: table => new
                {
                    st_Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    st_RecStatus = table.Column<int>(type: "int", nullable: false),
                    st_TakipPlanId = table.Column<int>(type: "int", nullable: false),
                    st_TakipStageId = table.Column<int>(type: "int", nullable: true),
                    st_TakipStageStartDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    st_Notmu = table.Column<string>(type: "nvarchar(200)", nullable: true),
                    st_CreateUser = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    st_CreateDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    st_ChangeUser = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    st_ChangeDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(50)", nullable: false),
                    TaxNumber = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    TaxOffice = table.Column<string>(type: "nvarchar(100)", nullable: true),
                    OwnerNameSurname = table.Column<string>(type: "nvarchar(100)", nullable: true),
                    Address1 = table.Column<string>(type: "nvarchar(250)", nullable: true),
                    Address2 = table.Column<string>(type: "nvarchar(250)", nullable: true),
                    City = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    District = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    Phone1 = table.Column<string>(type: "nvarchar(25)", nullable: true),
                    Phone2 = table.Column<string>(type: "nvarchar(25)", nullable: true),
                    Mobile = table.Column<string>(type: "nvarchar(25)", nullable: true),
                    Notes = table.Column<string>(type: "nvarchar(500)", nullable: true),
                    EMail = table.Column<string>(type: "nvarchar(30)", nullable: true),
                    KisiKod = table.Column<string>(type: "nvarchar(70)", nullable: false),
                    SaticiId = table.Column<int>(type: "int", nullable: true),
                    TliField1 = table.Column<string>(type: "nvarchar(100)", nullable: true),
                    TliField2 = table.Column<int>(type: "int", nullable: true),
                    TliField3 = table.Column<string>(type: "nvarchar(20)", nullable: true),
                    TliField4 = table.Column<int>(type: "int", nullable: true),
                    TliField5 = table.Column<DateTime>(type: "datetime", nullable: true),
                    TliField6 = table.Column<int>(type: "int", nullable: true),
                    TliField7 = table.Column<int>(type: "int", nullable: true),
                    TliField8 = table.Column<int>(type: "int", nullable: true),
                    TliField9 = table.Column<int>(type: "int", nullable: true),
                    TliField10 = table.Column<int>(type: "int", nullable: true),
                    TliField11 = table.Column<int>(type: "int", nullable: true),
                    TliField12 = table.Column<DateTime>(type: "datetime", nullable: true),
                    TliField13 = table.Column<DateTime>(type: "datetime", nullable: true),
                    TliField14 = table.Column<int>(type: "int", nullable: true),
                    TliField15 = table.Column<int>(type: "int", nullable: true),
                    TliField16 = table.Column<string>(type: "nvarchar(500)", nullable: true),
                    TliField17 = table.Column<string>(type: "nvarchar(100)", nullable: true),
                    TliField18 = table.Column<string>(type: "nvarchar(25)", nullable: true),
                    TliField19 = table.Column<string>(type: "nvarchar(70)", nullable: true),
                    TliField20 = table.Column<string>(type: "nvarchar(70)", nullable: true),
                    TliField21 = table.Column<string>(type: "nvarchar(1000)", nullable: true),
                    TliField22 = table.Column<string>(type: "nvarchar(1000)", nullable: true),
                    TliField23 = table.Column<string>(type: "nvarchar(1000)", nullable: true),
                    TliField24 = table.Column<string>(type: "nvarchar(1000)", nullable: true),
                    TliField25 = table.Column<string>(type: "nvarchar(1000)", nullable: true),
                    TliField26 = table.Column<string>(type: "nvarchar(1000)", nullable: true),
                    TliField27 = table.Column<string>(type: "nvarchar(3)", nullable: true),
                    TliField28 = table.Column<bool>(type: "bit", nullable: true),
                    TliField29 = table.Column<string>(type: "nvarchar(2)", nullable: true),
                    TliField30 = table.Column<bool>(type: "bit", nullable: true),
                    TliField31 = table.Column<string>(type: "nvarchar(1)", nullable: true),
                    TliField32 = table.Column<bool>(type: "bit", nullable: true),
                    TliField33 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField34 = table.Column<bool>(type: "bit", nullable: true),
                    TliField35 = table.Column<bool>(type: "bit", nullable: true),
                    TliField36 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField37 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField38 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField39 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField40 = table.Column<bool>(type: "bit", nullable: true),
                    TliField41 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField42 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField43 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField44 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField45 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField46 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField47 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField48 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField49 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField50 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField51 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField52 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField53 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField54 = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // Keyed on a uniqueidentifier, so the application has to assign st_Guid before
                    // insert. No other column here is unique, which means two rows with the same
                    // Name or KisiKod are accepted.
                    table.PrimaryKey("PK_CARI", x => x.st_Guid);
                });

            /// <inheritdoc />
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
                    RowVersion = table.Column<byte[]>(type: "rowversion", fixedLength: true, maxLength: 8, rowVersion: true, nullable: false),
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
                    RowVersion = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true),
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
                    RowVersion = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true)
                },
                constraints: table =>
                {
                    // The primary key is the identity ID only; neither BranchID nor AfternugtTime
                    // is part of it or indexed.
                    table.PrimaryKey("PK_tblBranchStatus_Rates_L", x => x.ID);
                });

            /// <summary>
            /// Applies the schema by creating All_Branches with every column and its primary key in one
            /// step. It expects that no table of this name exists yet, otherwise the create fails.
            /// </summary>
            // Every non-nullable column without a default must be supplied on insert. Decimal, bit
            // and int columns such as Latitude, Stopped or LastTagCode reject NULL, so callers
            // must send zero or false rather than leaving them out. Latitude and Longitude keep
            // sixteen decimal places, as the postal address coordinates do; the other
            // numeric(15,2) columns keep two. The nvarchar lengths are enforced by the server, so
            // a five-character BranchCode or an eleven-character BranchName makes the insert fail
            // instead of being cut short. RowVersion is a timestamp column that SQL Server rewrites on every
            // update, and Entity Framework Core compares it on save so that a stale edit raises a
            // concurrency exception instead of overwriting a newer one. Columns typed "date" drop
            // the time of day, while the "datetime" columns keep it.
            migrationBuilder.CreateTable(
                name: "All_Branches",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    BranchCode = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    BranchName = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "date", nullable: false),
                    Stopped = table.Column<bool>(type: "bit", nullable: false),
                    CompanyName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SalesManager = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Country = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Email = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    City = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Latitude = table.Column<decimal>(type: "numeric(32,16)", nullable: false),
                    Longitude = table.Column<decimal>(type: "numeric(32,16)", nullable: false),
                    OpenningDay = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    PaidRent = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg1 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg2 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg3 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg4 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg5 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg6 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentBeg7 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    RentCurr = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Salon = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Warehouse = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    PrevCode = table.Column<int>(type: "int", nullable: true),
                    ResponsibleId = table.Column<int>(type: "int", nullable: true),
                    RentEnd = table.Column<DateTime>(type: "date", nullable: true),
                    LeaseEnd = table.Column<DateTime>(type: "date", nullable: true),
                    Address = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    CurrRent = table.Column<DateTime>(type: "datetime", nullable: true),
                    Landlord = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    RowVersion = table.Column<byte[]>(type: "rowversion", rowVersion: true, fixedLength: true, maxLength: 8, nullable: false),
                    PhoneNumber = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    MISDBName = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    PaidUntil = table.Column<DateTime>(type: "datetime", nullable: true),
                    ExternalDb = table.Column<bool>(type: "bit", nullable: false),
                    STRZIP = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    STRZIP1 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    STRZIP2 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    PrinterAt = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    PrinterBar = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    PrinterInv = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    KitchenTicket = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    SyncFinish = table.Column<DateTime>(type: "datetime", nullable: true),
                    SyncStart = table.Column<DateTime>(type: "datetime", nullable: true),
                    SyncData = table.Column<DateTime>(type: "date", nullable: true),
                    ElectronicDataTransmissionRunning = table.Column<bool>(type: "bit", nullable: false),
                    Credit = table.Column<bool>(type: "bit", nullable: true),
                    IP2 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    Credit1 = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    Credit2 = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    Email1 = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true),
                    LastUpdate = table.Column<DateTime>(type: "datetime", nullable: true),
                    Rented = table.Column<bool>(type: "bit", nullable: true),
                    IP3 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Landlord1 = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: true),
                    Landlord2 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Landlord3 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Landlord4 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    RentCurr1 = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    ResponsibleId1 = table.Column<int>(type: "int", nullable: false),
                    ResponsibleId2 = table.Column<int>(type: "int", nullable: false),
                    Website = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    LastTagCode = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Identity seed 1 and step 1 means SQL Server assigns id itself; inserts must
                    // leave it unset, and the key is never reused after a row is deleted, so the
                    // first branch gets 1, the next 2.
                    table.PrimaryKey("PK_All_Branches", x => x.id);
                });

        migrationBuilder.CreateTable(
                    name: "pais",
                    columns: table => new
                    {
                        codigo = table.Column<string>(type: "nvarchar(3)", nullable: false, maxLength: 3),
                        nombre = table.Column<string>(type: "nvarchar(60)", nullable: false, maxLength: 60),
                        timestamp = table.Column<byte[]>(type: "rowversion", rowVersion: true, maxLength: 8, nullable: false, fixedLength: true),
                        usuarioID = table.Column<string>(type: "nvarchar(25)", nullable: true, maxLength: 25),
                        fechaCreacion = table.Column<DateTime>(type: "datetime", nullable: true),
                        usuarioModificaID = table.Column<string>(type: "nvarchar(25)", nullable: true, maxLength: 25),
                        fechaModificacion = table.Column<DateTime>(type: "datetime", nullable: true),
                        estadoID = table.Column<int>(type: "int", nullable: false),
                        empresaID = table.Column<int>(type: "int", nullable: false),
                        idioma = table.Column<string>(type: "nvarchar(3)", nullable: true, maxLength: 3),
                        pais = table.Column<string>(type: "nvarchar(3)", nullable: true, maxLength: 3)
                    },
                    constraints: table =>
                    {
                        table.PrimaryKey("PK_pais", x => x.codigo)
                            .Annotation("SqlServer:Clustered", true);
                        table.ForeignKey(
                            name: "FK_pais_empresa",
                            column: x => x.empresaID,
                            principalSchema: "dbo",
                            principalTable: "empresa",
                            principalColumn: "id",
                            onDelete: ReferentialAction.Restrict);
                    });

            /// <inheritdoc />
            migrationBuilder.CreateTable(
                name: "pdasaldoscxc",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    pdasaldoscxcCliID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    pdasaldoscxcSucID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    pdasaldoscxcSaldo = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    pdasaldoscxcMon = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    pdasaldoscxcCot = table.Column<bool>(type: "bit", nullable: true),
                    pdasaldoscxcFeh = table.Column<DateTime>(type: "datetime", nullable: true),
                    pdasincressincro = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_pdasaldoscxc", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_pdasaldoscxc_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "pdasincrosaldosart",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    pdasincrosaldosartArtID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    pdasincrosaldosartDepID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    pdasincrosaldosartStockReal = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    pdasincrosaldosartPendFac = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: false),
                    pdasincrosaldosartPendRec = table.Column<bool>(type: "bit", nullable: false),
                    pdasincrosaldosartFeH = table.Column<DateTime>(type: "datetime", nullable: true),
                    pdasincressincro = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_pdasincrosaldosart", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_pdasincrosaldosart_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "artgrupodimseguimientoconfig",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    grupodimseguimientoID = table.Column<long>(type: "bigint", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    nivelDimension = table.Column<int>(type: "int", nullable: false),
                    muestrageneral = table.Column<bool>(type: "bit", nullable: false),
                    muestraindependiente = table.Column<bool>(type: "bit", nullable: false),
                    muestrainterno = table.Column<bool>(type: "bit", nullable: false),
                    muestranumeroSerieindependiente = table.Column<bool>(type: "bit", nullable: false),
                    muestrapedidoCliente = table.Column<bool>(type: "bit", nullable: false),
                    muestrapedidoProveedor = table.Column<bool>(type: "bit", nullable: false),
                    muestrasubTipo = table.Column<bool>(type: "bit", nullable: false),
                    muestratipo = table.Column<bool>(type: "bit", nullable: false),
                    obligageneral = table.Column<bool>(type: "bit", nullable: false),
                    obligaindependiente = table.Column<bool>(type: "bit", nullable: false),
                    obligainterno = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupodimseguimientoconfig", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoconfig_artgrupodimseguimiento",
                        column: x => x.grupodimseguimientoID,
                        principalTable: "artgrupodimseguimiento",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "artgrupodimalmacenamientoarticulo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    grupodimalmacenamientoID = table.Column<long>(type: "bigint", nullable: false),
                    articulobaseID = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupodimalmacenamientoarticulo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_artgrupodimalmacenamientoarticulo_artgrupodimalmacenamiento",
                        column: x => x.grupodimalmacenamientoID,
                        principalTable: "artgrupodimalmacenamiento",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artgrupodimalmacenamientoarticulo_articulobase",
                        column: x => x.articulobaseID,
                        principalTable: "articulobase",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artgrupodimalmacenamientoarticulo_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "artgrupodimseguimientoarticulo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    grupoDimSeguimientoID = table.Column<long>(type: "bigint", nullable: false),
                    articuloBaseID = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupodimseguimientoarticulo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoarticulo_articulobase",
                        column: x => x.articuloBaseID,
                        principalTable: "articulobase",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoarticulo_artgrupodimseguimiento",
                        column: x => x.grupoDimSeguimientoID,
                        principalTable: "artgrupodimseguimiento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoarticulo_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });

            /// <inheritdoc />
            // Creates the Roles table with no primary key, since the constraints block is empty.
            // Id is a plain non-nullable int with no identity, so every insert must supply it, and
            // nothing stops duplicate Id values. FunctionalCaption20 is the only other
            // non-nullable column, and as a bit with no default it must also be given on every
            // insert. RowVersion is a nullable datetime2 rather than a SQL Server rowversion, so
            // the server never changes it on update. Any later key or index on the nvarchar(max)
            // columns needs a bounded length first, because SQL Server cannot use max-length types
            // as index key columns.
            migrationBuilder.CreateTable(
                name: "Roles",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NormalizedName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    StatusLookup_TypeId = table.Column<int>(type: "int", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    HTMLName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatorId = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LatestModifierId = table.Column<int>(type: "int", nullable: true),
                    LatestModifyingAt = table.Column<DateTime>(type: "datetime2", nullable: true),
                    RowVersion = table.Column<DateTime>(type: "datetime2", nullable: true),
                    FunctionalCaption1 = table.Column<int>(type: "int", nullable: true),
                    FunctionalCaption2 = table.Column<int>(type: "int", nullable: true),
                    FunctionalCaption3 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption4 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption5 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption6 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption7 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption8 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption9 = table.Column<int>(type: "int", nullable: true),
                    FunctionalCaption10 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption11 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption12 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption13 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption14 = table.Column<int>(type: "int", nullable: true),
                    FunctionalCaption15 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption16 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption17 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption18 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption19 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption20 = table.Column<bool>(type: "bit", nullable: false),
                    FunctionalCaption21 = table.Column<DateTime>(type: "datetime2", nullable: true),
                    FunctionalCaption22 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption23 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FunctionalCaption24 = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                });

            /// <inheritdoc />
            migrationBuilder.CreateTable(
                name: "tarbomb",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    empresaID = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    monto = table.Column<decimal>(type: "numeric(7,2)", nullable: false),
                    cuentaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    impuestoID = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    created = table.Column<DateTime>(type: "datetime", nullable: true),
                    createdUsuario = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    updated = table.Column<DateTime>(type: "datetime", nullable: true),
                    activo = table.Column<int>(type: "int", nullable: false),
                    transferido = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_tarbomb", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_tarbomb_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_tarbomb_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_tarbomb_imptoimpuesto",
                        column: x => x.impuestoID,
                        principalSchema: "dbo",
                        principalTable: "imptoimpuesto",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // All columns are nullable, so a row can be inserted with no values at all; readers
            // must treat every field as possibly NULL, including the bit flags, which then hold
            // three states.
            migrationBuilder.CreateTable(
                name: "ACT_Affaires",
                columns: table => new
                {
                    ACT_AFFAIRE = table.Column<bool>(type: "bit", nullable: true),
                    ACTCODE = table.Column<bool>(type: "bit", nullable: true),
                    ACTCOMMENTAIRE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CONCERN = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    INTERVENANT = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    nature = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DOCUMENT = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PRIVILEGE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    REFERENCE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PHONENO = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CELLNO = table.Column<int>(type: "int", nullable: true),
                    EMAIL = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ETENDUE = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    RESPONSABLE = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    CODECAUTION = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    CODE = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LIBELLE = table.Column<int>(type: "int", nullable: true),
                    STATUT = table.Column<int>(type: "int", nullable: true),
                    STYPE = table.Column<int>(type: "int", nullable: true),
                    DATEING = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    HEUREING = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DATELASTMODIF = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PROCESS = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NUMERISATION = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    COULEUR = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    STRUCTURE1 = table.Column<int>(type: "int", nullable: true),
                    ACHARGE = table.Column<int>(type: "int", nullable: true),
                    ARECEVOIR = table.Column<int>(type: "int", nullable: true),
                    ECHEANCIER = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DESIGNATION = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PROVENANCE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NBDOCS = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ugcode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ugOrGroupageCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UGDESIGNATION = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    entree = table.Column<int>(type: "int", nullable: true),
                    autresHonoraires = table.Column<DateTime>(type: "datetime2", nullable: true),
                    fraisAvances = table.Column<int>(type: "int", nullable: true)
                });

            _ = migrationBuilder.CreateTable(
                name: "dpto",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(5)", maxLength: 5, nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    abreviatura = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    timestamp = table.Column<byte[]>(type: "rowversion", maxLength: 8, rowVersion: true, fixedLength: true, nullable: false),
                    usuario = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    fechaCreacion = table.Column<DateTime>(type: "datetime", nullable: true),
                    usuarioModificacion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    fechaModificacion = table.Column<DateTime>(type: "datetime", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    dptopadreID = table.Column<long>(type: "bigint", nullable: false),
                    paisID = table.Column<string>(type: "nvarchar(5)", maxLength: 5, nullable: true)
                },
                constraints: table =>
                {
                    _ = table.PrimaryKey("PK_dpto", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    _ = table.ForeignKey(
                        name: "FK_dpto_dptopadre",
                        column: x => x.dptopadreID,
                        principalTable: "dpto",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    _ = table.ForeignKey(
                        name: "FK_dpto_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    _ = table.ForeignKey(
                        name: "FK_dpto_pais",
                        column: x => x.paisID,
                        principalTable: "pais",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "itunegocio",
                columns: table => new
                {
                    cuentaID = table.Column<long>(type: "bigint", nullable: false),
                    unegocioID = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<long>(type: "bigint", nullable: false),
                    itID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itunegocio", x => new { x.cuentaID, x.unegocioID })
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_itunegocio_cuenta",
                        column: x => x.cuentaID,
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_itunegocio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_itunegocio_itunegocio",
                        column: x => x.unegocioID,
                        principalTable: "unegocio",
                        principalColumn: "id",
                        principalSchema: "un",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "categoriaproyecto",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false),
                    categoriagastoID = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<long>(type: "bigint", nullable: false),
                    tipo = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_categoriaproyecto", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_categoriaproyecto_categoriagasto",
                        column: x => x.categoriagastoID,
                        principalTable: "categoriagasto",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_categoriaproyecto_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                });

 migrationBuilder.CreateTable(
                name: "TB_CO_AGENCE_BAN",
                columns: table => new
                {
                    COA_Id = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: false),
                    COA_EMC_Id = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    COA_Address = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_Zip = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_City = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_State = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_Phone = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_Telefax = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_Status = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_DateStatus = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_IsReconciled = table.Column<bool>(type: "bit", nullable: false),
                    COA_TimeSigning = table.Column<byte[]>(type: "rowversion", rowVersion: true, maxLength: 8, fixedLength: true, nullable: false),
                    COA_LandPhone = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    COA_DateClosePeriod4 = table.Column<DateTime>(type: "datetime", nullable: true),
                    COA_Fax = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    COA_DateClosePeriod2 = table.Column<DateTime>(type: "datetime", nullable: true),
                    COA_ExcelFile = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_PrefixMessage = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_ReportModel = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_SubMessage = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_LineNumber = table.Column<string>(type: "char(1)", unicode: false, fixedLength: true, maxLength: 1, nullable: false),
                    COA_NatAccntNo = table.Column<int>(type: "int", nullable: false),
                    COA_BalanceAmount = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    COA_DecBaseRate = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    COA_Turnover = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    COA_SubPart = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_BackandLabel = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_BackSummary = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_BackSummaryLabel = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_LastUpdate = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    COA_PositionCurrency = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OfflineClearingBank = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OfflineDelay = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlineDebtor = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlineCreditor = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_DefaultSwiftCharges = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlineChargesDebtor = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlineChargesCreditor = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_NbDays = table.Column<int>(type: "int", nullable: false),
                    COA_OnlineChargesIntryp = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlineSWIFTChargesOld = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlineSWIFTChargesNew = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_OnlinePrefix = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_SWIFTPrefix = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    COA_MessageOnline = table.Column<string>(type: "nvarchar(max)", nullable: true)},
                constraints: table =>
                {
                    table.PrimaryKey("PK_TB_CO_AGENCE_BAN", x => x.COA_Id);
                });

            /// <inheritdoc />
        // No key or other constraint is declared, so the table accepts duplicate rows. The rate
        // and the eight pricing and cost amounts are NOT NULL, so every insert must supply them;
        // all other columns may be null. Every decimal(18,2) column keeps two decimal places, so
        // SQL Server stores a rate of 83.4567 as 83.46.
        migrationBuilder.CreateTable(
            name: "ProductOrderRequest",
            columns: table => new
            {
                intOrderRequestNo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                intProductID = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                chvCompanyName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                intQty = table.Column<string>(type: "nvarchar(max)", nullable: true),
                chvUnitName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                monPrice = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                chrPriceCurrCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                chvProductName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                monLocalPrice = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                chrLocalPrceCurrCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                chrRateparity = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decBasicprice = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decDiscount = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decDiscountAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decTaxPercent = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decTaxAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decNetPrice = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decTotalAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                chrOrderedMode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                decApprovedQty = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                chvIndentorName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                chvstatus = table.Column<string>(type: "nvarchar(max)", nullable: true),
                intOrderNo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                intOrderMasterNo = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                chrCancelReason = table.Column<string>(type: "nvarchar(max)", nullable: true)
            },
            constraints: table =>
            {
            });

            migrationBuilder.CreateTable(
                name: "barrio",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: false),
                    empresaID = table.Column<bool>(type: "bit", nullable: false),
                    nombre = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: false),
                    ciudadID = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    ctrl = table.Column<byte[]>(type: "rowversion", rowVersion: true, maxLength: 8, nullable: false, fixedLength: true),
                    usuario = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    fhEstado = table.Column<DateTime>(type: "datetime", nullable: true),
                    ctUsuario = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    ctFALTA = table.Column<DateTime>(type: "datetime", nullable: true),
                    ctEstado = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_barrio", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_barrio_ciudad",
                        column: x => x.ciudadID,
                        principalSchema: "dbo",
                        principalTable: "ciudad",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_barrio_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
        // Columns marked nullable: false become NOT NULL and have no default, so every insert must
        // supply xLen, xRow, xWidth, xx, xy, xz, yLen, yRow, yy, yz, current, id, zRow, zz and
        // zIndex.
        migrationBuilder.CreateTable(
            name: "tblUIM",
            columns: table => new
            {
                CreateDT = table.Column<DateTime>(type: "datetime2", nullable: true),
                CreatedDT = table.Column<DateTime>(type: "datetime2", nullable: true),
                Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                IsMaster = table.Column<bool>(type: "bit", nullable: true),
                LongName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                ShortName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Symbol = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Type = table.Column<string>(type: "nvarchar(max)", nullable: true),
                UIMCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                UIMKind = table.Column<string>(type: "nvarchar(max)", nullable: true),
                UIMLongStr = table.Column<string>(type: "nvarchar(max)", nullable: true),
                UIMStr = table.Column<string>(type: "nvarchar(max)", nullable: true),
                UIMValue = table.Column<string>(type: "nvarchar(max)", nullable: true),
                UIMVolume = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                XCodeNationalID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                dbHeight = table.Column<string>(type: "nvarchar(max)", nullable: true),
                dbLen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                dbWidth = table.Column<string>(type: "nvarchar(max)", nullable: true),
                dbislocked = table.Column<bool>(type: "bit", nullable: true),
                dbrefId = table.Column<int>(type: "int", nullable: true),
                dbuser = table.Column<string>(type: "nvarchar(max)", nullable: true),
                rowid = table.Column<string>(type: "nvarchar(max)", nullable: true),
                serverid = table.Column<string>(type: "nvarchar(max)", nullable: true),
                xLen = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                xRow = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                xWidth = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                xx = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                xy = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                xz = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                yLen = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                yRow = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                yy = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                yz = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                isLocked = table.Column<bool>(type: "bit", nullable: true),
                current = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                id = table.Column<int>(type: "int", nullable: false),
                zRow = table.Column<int>(type: "int", nullable: false),
                save = table.Column<string>(type: "nvarchar(max)", nullable: true),
                zLen = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                zz = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                width = table.Column<string>(type: "nvarchar(max)", nullable: true),
                zIndex = table.Column<int>(type: "int", nullable: false),
                zX = table.Column<string>(type: "nvarchar(max)", nullable: true),
                zY = table.Column<string>(type: "nvarchar(max)", nullable: true),
                zZ1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                КодЕдИзмерения = table.Column<string>(type: "nvarchar(max)", nullable: true)
            });

            /// <inheritdoc />
            // No key or index is declared, so duplicate rows are accepted; only the int id is
            // required, while table name and deleted key may be null.
            migrationBuilder.CreateTable(
                name: "__FijoRetail_TModeloBorrados",
                columns: table => new
                {
                    NombreTablaFijoRetail = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ValorRegistroBorradoPorFijoRetail = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ModeloBorradoPorFijoRetailId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                });

            /// <inheritdoc />
            migrationBuilder.CreateTable(
                name: "itcajamenor",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    cajamenorID = table.Column<int>(type: "int", nullable: false),
                    numero = table.Column<int>(type: "int", nullable: false),
                    conceptoID = table.Column<int>(type: "int", nullable: false),
                    valor = table.Column<decimal>(type: "numeric(18,2)", nullable: false),
                    nit = table.Column<string>(type: "varchar(20)", maxLength: 20, nullable: false),
                    proveedorID = table.Column<int>(type: "int", nullable: false),
                    factura = table.Column<string>(type: "varchar(50)", maxLength: 50, nullable: false),
                    fecha = table.Column<DateTime>(type: "datetime", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    ccostoID = table.Column<string>(type: "varchar(50)", maxLength: 50, nullable: true),
                    cuentaDebito = table.Column<string>(type: "varchar(20)", maxLength: 20, nullable: false),
                    detalle = table.Column<string>(type: "varchar(150)", maxLength: 150, nullable: false),
                    areadatosID = table.Column<int>(type: "int", nullable: false),
                    IsDCto = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itcajamenor", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_itcajamenor_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itcajamenor_cajamenor",
                        column: x => x.cajamenorID,
                        principalTable: "cajamenor",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itcajamenor_ccosto",
                        column: x => x.ccostoID,
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itcajamenor_concepto",
                        column: x => x.conceptoID,
                        principalTable: "concepto",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itcajamenor_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itcajamenor_tercero",
                        column: x => x.proveedorID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
        migrationBuilder.CreateTable(
            name: "grupoctasfideprograma",
            columns: table => new
            {
                id = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                programaID = table.Column<int>(type: "int", nullable: false),
                empresaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: false),
                grupoctasID = table.Column<int>(type: "int", nullable: false),
                ctacostoventaprovisionadoID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                ctacostoinventariotransitoID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                fechainiciovigencia = table.Column<DateTime>(type: "datetime", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_grupoctasfideprograma", x => x.id)
                    .Annotation("SqlServer:Clustered", true);
                table.ForeignKey(
                    name: "FK_grupoctasfideprograma_costoinventariotransito",
                    column: x => x.ctacostoinventariotransitoID,
                    principalTable: "cuenta",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_grupoctasfideprograma_costoventaprovisionado",
                    column: x => x.ctacostoventaprovisionadoID,
                    principalTable: "cuenta",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_grupoctasfideprograma_empresa",
                    column: x => x.empresaID,
                    principalTable: "empresa",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_grupoctasfideprograma_fideprograma",
                    column: x => x.programaID,
                    principalTable: "fideprograma",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_grupoctasfideprograma_grupoctas",
                    column: x => x.grupoctasID,
                    principalTable: "grupoctas",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
            });

            /// <inheritdoc />
            migrationBuilder.CreateTable(
                name: "gsitpedidoservicio",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    codigo = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: false),
                    pedidoservicioID = table.Column<long>(type: "bigint", nullable: false),
                    numeroitem = table.Column<int>(type: "int", nullable: false),
                    fecha = table.Column<DateOnly>(type: "date", nullable: false),
                    activo = table.Column<bool>(type: "bit", nullable: false),
                    registrado = table.Column<DateTime>(type: "datetime2", nullable: false),
                    rowid = table.Column<long>(type: "bigint", nullable: false),
                    trabajadorID = table.Column<long>(type: "bigint", nullable: false),
                    objetoservicioID = table.Column<long>(type: "bigint", nullable: false),
                    tareaservicioID = table.Column<long>(type: "bigint", nullable: false),
                    relacionobjetoservicioID = table.Column<long>(type: "bigint", nullable: false),
                    inventdimID = table.Column<long>(type: "bigint", nullable: false),
                    empresaID = table.Column<long>(type: "bigint", nullable: false),
                    cantidad = table.Column<decimal>(type: "decimal(20,8)", nullable: false),
                    articuloID = table.Column<long>(type: "bigint", nullable: false),
                    categoriaproyectoID = table.Column<long>(type: "bigint", nullable: false),
                    horaini = table.Column<TimeSpan>(type: "time(7)", nullable: false),
                    horafin = table.Column<TimeSpan>(type: "time(7)", nullable: false),
                    horasnormales = table.Column<decimal>(type: "decimal(20,8)", nullable: false),
                    horast = table.Column<decimal>(type: "decimal(20,8)", nullable: false),
                    horas200 = table.Column<decimal>(type: "decimal(20,8)", nullable: false),
                    horas35 = table.Column<decimal>(type: "decimal(20,8)", nullable: false),
                    horas50 = table.Column<decimal>(type: "decimal(20,8)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_gsitpedidoservicio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_articulo",
                        column: x => x.articuloID,
                        principalTable: "articulo",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_gscategoriaproyecto",
                        column: x => x.categoriaproyectoID,
                        principalTable: "categoriaproyecto",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_gsobjetoservicio",
                        column: x => x.objetoservicioID,
                        principalTable: "gsobjetoservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_gsrelacionobjetoservicio",
                        column: x => x.relacionobjetoservicioID,
                        principalTable: "gsrelacionobjetoservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_gstareaservicio",
                        column: x => x.tareaservicioID,
                        principalTable: "gstareaservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_inventdim",
                        column: x => x.inventdimID,
                        principalTable: "inventdim",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_pedidoservicio",
                        column: x => x.pedidoservicioID,
                        principalTable: "gspedidoservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitpedidoservicio_trabajador",
                        column: x => x.trabajadorID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            migrationBuilder.CreateTable(
                name: "gsitreparapedidoservicio",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    pedidoservicioID = table.Column<int>(type: "int", nullable: false),
                    diagnosticoID = table.Column<int>(type: "int", nullable: false),
                    objetoservicioID = table.Column<int>(type: "int", nullable: false),
                    relacionobjetoservicioID = table.Column<int>(type: "int", nullable: false),
                    sintomaID = table.Column<int>(type: "int", nullable: false),
                    areadiagnosticoID = table.Column<int>(type: "int", nullable: false),
                    areasintomaID = table.Column<int>(type: "int", nullable: false),
                    resolucionID = table.Column<int>(type: "int", nullable: false),
                    condicionID = table.Column<int>(type: "int", nullable: false),
                    trabajadorID = table.Column<int>(type: "int", nullable: false),
                    etapareparacionID = table.Column<int>(type: "int", nullable: false),
                    marcado = table.Column<bool>(type: "bit", nullable: false),
                    observaciones = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: false),
                    fcreacion = table.Column<DateTime>(type: "datetime", nullable: false),
                    fmodificacion = table.Column<DateTime>(type: "datetime", nullable: false),
                    operario = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_gsitreparapedidoservicio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsareadiagnostico",
                        column: x => x.areadiagnosticoID,
                        principalTable: "gsareadiagnostico",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsareasintoma",
                        column: x => x.areasintomaID,
                        principalTable: "gsareasintoma",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gscondicion",
                        column: x => x.condicionID,
                        principalTable: "gscondicion",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsdiagnostico",
                        column: x => x.diagnosticoID,
                        principalTable: "gsdiagnostico",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsetapareparacion",
                        column: x => x.etapareparacionID,
                        principalTable: "gsetapareparacion",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsobjetoservicio",
                        column: x => x.objetoservicioID,
                        principalTable: "gsobjetoservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gspedidoservicio",
                        column: x => x.pedidoservicioID,
                        principalTable: "gspedidoservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsrelacionobjetoservicio",
                        column: x => x.relacionobjetoservicioID,
                        principalTable: "gsrelacionobjetoservicio",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gsresolucion",
                        column: x => x.resolucionID,
                        principalTable: "gsresolucion",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_gssintoma",
                        column: x => x.sintomaID,
                        principalTable: "gssintoma",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsitreparapedidoservicio_tercerotrabajador",
                        column: x => x.trabajadorID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            migrationBuilder.CreateTable(
                name: "Product",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Other4 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Other3 = table.Column<int>(type: "int", nullable: false),
                    Guid = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Other1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Pwd = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TDE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Var = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhFx = table.Column<int>(type: "int", nullable: true),
                    AhGh = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhGr = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhHb = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhHl = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhHv = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhIf = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhIp = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhIz = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhJj = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhJt = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhKd = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhKn = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhKx = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhLh = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhLr = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhMb = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhMl = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhMv = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AhNf = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AhNp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AhNz = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AhOj = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AhOt = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AhPd = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AhPn = table.Column<bool>(type: "bit", nullable: true),
                    AhPx = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AhQh = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhQr = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AhRb = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    AhRl = table.Column<bool>(type: "bit", nullable: true),
                    AhRv = table.Column<bool>(type: "bit", nullable: true),
                    ATeBeAl = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBeArJiGeHuang = table.Column<bool>(type: "bit", nullable: true),
                    ATeBeAZhouLeiBie = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBeBHeZhenFangShi = table.Column<int>(type: "int", nullable: true),
                    ATeBeBLeiXing = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ATeBeBZhuangShu = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ATeBeCLeiLiu = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBe_BanBen = table.Column<short>(type: "smallint", nullable: true),
                    ATeBe_BiaoQianShiZhongWen = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ATeBe_BiaoQianShiYingWen = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ATeBe_DangMoNiYunXingShi = table.Column<int>(type: "int", nullable: true),
                    ATeBe_GongLvKaiG = table.Column<bool>(type: "bit", nullable: true),
                    ATeBe_KeYiShuRuBOZhong = table.Column<short>(type: "smallint", nullable: false),
                    ATeBe_LeiXingBiao = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MinimumCost = table.Column<bool>(type: "bit", nullable: true),
                    RemarksProductTreeKnowledgeCenter = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBe_JiaGeZhuangTai = table.Column<int>(type: "int", nullable: true),
                    ATeBe_MuDiGuo = table.Column<int>(type: "int", nullable: true),
                    ATeBe_JiaGeShenHeRen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBe_BanBenHao = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBe_KaiBanRen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBeJ = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ATeBe_J_ChengBenJinE = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ATeBeJMingShiZhongWen = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ATeBeJMingShiYingWen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBe_Ni = table.Column<bool>(type: "bit", nullable: false),
                    ATeBeJiJia = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBeJiLuTuXingCaoZuoShiJian_JiaGeShenHeShiJian = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBeJiLuTuXingCaoZuoShiJian_FaBuShiJian = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBeJiLuTuXingCaoZuoShiJian_XiuGaiShiJian = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBe_KeHuBianMaZhuKaiG = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBeKuCunKongZhiLeiXing = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    KuCunPeiLiao = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ATeBe_MinShi = table.Column<DateTime>(type: "datetime2", nullable: true),
                    LaRenSuoZaiBuMenBianMaTeBei = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ATeBeMoKuaiMoYeJiChengTuJingShuFouHeGeBiaoZhiFuWeiqi = table.Column<int>(type: "int", nullable: false),
                    CajiJuanGaoAMuqShularINQEk = table.Column<string>(type: "nvarchar(max)", nullable: true)
                });

            /// <inheritdoc />
            // The decimal(18,2) columns keep two fractional digits: 7.5 leave days is stored as
            // 7.50, but 7.125 cannot be kept exactly. EndMonth may be null while StartMonth is
            // required. TotalOnNightShiftBefore22 holds whole numbers only.
            migrationBuilder.CreateTable(
                name: "AttendancePerMonth",
                columns: table => new
                {
                    YearId = table.Column<int>(type: "int", nullable: false),
                    MonthId = table.Column<int>(type: "int", nullable: false),
                    StartMonth = table.Column<DateTime>(type: "datetime2", nullable: false),
                    EndMonth = table.Column<DateTime>(type: "datetime2", nullable: true),
                    TotalDay = table.Column<int>(type: "int", nullable: false),
                    TotalWorkingDayPerMonth = table.Column<int>(type: "int", nullable: false),
                    TotalWorkingDay = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalLeaveDay = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalLateMinutes = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    OT150 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    OT200 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    OT300 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalOnSite = table.Column<bool>(type: "bit", nullable: false),
                    HasData = table.Column<bool>(type: "bit", nullable: false),
                    TotalGenDay = table.Column<int>(type: "int", nullable: false),
                    TotalOnNightShift = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalOnNightShift22AndLater = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalOnNightShiftBefore22 = table.Column<int>(type: "int", nullable: false),
                    TotalMinuteOvertime = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalAttPerMonth = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalWorkingSalary = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    TotalWorkingHour = table.Column<decimal>(type: "decimal(18,2)", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key allows only one row per year and month pair, so a second
                    // insert for the same pair fails. No employee column is part of the key, so
                    // the table holds one summary row per month, not one per person.
                    table.PrimaryKey("PK_AttendancePerMonth_YearIdMonthId", x => new { x.YearId, x.MonthId });
                });

            migrationBuilder.CreateTable(
                name: "CustomerItems",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CustomerCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    ItemId = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    Barcode = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    PackTypeSlmn = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    KdvPrcnt = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    VatIncl = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    IsApproved = table.Column<DateTime>(type: "date", nullable: false),
                    ApprovedUserId = table.Column<DateTime>(type: "date", nullable: false),
                    DiscontinuedMrk = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    TransferDate = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CampaignMrk = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    AdvertMrk = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    ProductCategory = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    AvailableStatus = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    CustomerOrderMrk = table.Column<string>(type: "nvarchar(16)", maxLength: 16, nullable: true),
                    CustomerGroup = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Website = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    HowPointCalc = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    GroupCode = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    ProductGroup = table.Column<int>(type: "int", nullable: true),
                    ProductCode = table.Column<int>(type: "int", nullable: true),
                    IsDiscountDeal = table.Column<bool>(type: "bit", nullable: true),
                    DiscountDealGroup = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    DiscountDealDate = table.Column<DateTime>(type: "date", nullable: true),
                    ShelfLifeType = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    ManufacturerCode = table.Column<int>(type: "int", nullable: true),
                    VatRate = table.Column<int>(type: "int", nullable: true),
                    ItemCodeOld = table.Column<bool>(type: "bit", nullable: true),
                    BrandCode = table.Column<decimal>(type: "numeric(12,2)", nullable: true),
                    BrandCode2 = table.Column<int>(type: "int", nullable: false),
                    BrandCode3 = table.Column<int>(type: "int", nullable: false),
                    ItemDescription = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: true),
                    MarketingStrategyCode = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    ReferenceCustomer = table.Column<bool>(type: "bit", nullable: false),
                    PriceListNo = table.Column<int>(type: "int", nullable: false),
                    IsBarcodes = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    Haksut = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    D_MODIFIED = table.Column<DateTime>(type: "date", nullable: true)
                },
                constraints: table =>
                {
                });

            /// <inheritdoc />
            // The table gets no primary key and no constraints, so nothing stops duplicate rows.
            // CalculatedTotalMP is the only required column, so every insert must supply it; every
            // other column accepts null. Each decimal(18,2) column stores two decimal places and
            // at most 16 digits before the point, so amounts such as 9999999999999999.99 fit but
            // anything larger fails on insert.
            migrationBuilder.CreateTable(
                "CommissionReports",
                table => new
                {
                    Address = table.Column<string>("nvarchar(max)", nullable: true),
                    Code = table.Column<string>("nvarchar(max)", nullable: true),
                    Comment = table.Column<string>("nvarchar(max)", nullable: true),
                    DeletedByWe = table.Column<string>("nvarchar(max)", nullable: true),
                    ModifiedByWe = table.Column<string>("nvarchar(max)", nullable: true),
                    Name = table.Column<string>("nvarchar(max)", nullable: true),
                    Phone = table.Column<string>("nvarchar(max)", nullable: true),
                    CurrentRealizedTotalMP = table.Column<decimal>("decimal(18,2)", nullable: true),
                    CalculatedTotalMP = table.Column<decimal>("decimal(18,2)", nullable: false),
                    Amount = table.Column<decimal>("decimal(18,2)", nullable: true),
                    CalculatedTotalGP = table.Column<decimal>("decimal(18,2)", nullable: true),
                    PlanTotalGP = table.Column<decimal>("decimal(18,2)", nullable: true),
                    ProductCode = table.Column<string>("nvarchar(max)", nullable: true),
                    PlanTotalMP = table.Column<decimal>("decimal(18,2)", nullable: true),
                    ProductPriceForClient = table.Column<decimal>("decimal(18,2)", nullable: true),
                    ProductTrueProfit = table.Column<decimal>("decimal(18,2)", nullable: true),
                    CurrentRealizedTotalGP = table.Column<decimal>("decimal(18,2)", nullable: true),
                    UserName = table.Column<string>("nvarchar(max)", nullable: true),
                    IsSmsPayment = table.Column<bool>("bit", nullable: true),
                    PaymentUsd = table.Column<decimal>("decimal(18,2)", nullable: true),
                    PaymentUserName = table.Column<string>("nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                });

            /// <inheritdoc />
            migrationBuilder.CreateTable(
                name: "seguimientoruta",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    fecha = table.Column<DateTime>(type: "datetime", nullable: false),
                    consecutivo = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    observacion = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    motivoReprogramacion = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    detalle = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: false),
                    estado = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    tipoSeguimiento = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    vendedorID = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    rutavenprogramacionID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    pedidoEnviado = table.Column<bool>(type: "bit", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_seguimientoruta", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_seguimientoruta_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_seguimientoruta_rutavenprogramacion",
                        column: x => x.rutavenprogramacionID,
                        principalTable: "rutavenprogramacion",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_seguimientoruta_tercero",
                        column: x => x.terceroID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_seguimientoruta_vendedor",
                        column: x => x.vendedorID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

migrationBuilder.CreateTable(
    name: "AccessLog",
    columns: table => new
    {
        AccessLogId = table.Column<int>(type: "int", nullable: false)
            .Annotation("SqlServer:Identity", "1, 1"),
        ActionTypeId = table.Column<int>(type: "int", nullable: false),
        EmployeeId = table.Column<int>(type: "int", nullable: false),
        EntityKey = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
        Latitude = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
        Longitude = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
        OwnerDataBaseId = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
        RowGuid = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
        SourceEntityKey = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
        SourceEntityTypeId = table.Column<int>(type: "int", nullable: true),
        SourceInstance = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
        SourceStatus = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
        SynchronizationId = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
        Base = table.Column<decimal>(name: "base", type: "numeric(15,2)", nullable: false),
        OperatingSystem = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
        AzureDirectoryId = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: true),
        OwnerAzureDirectoryId = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: true),
        WorkMonitorId = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: true),
        Action01 = table.Column<bool>(type: "bit", nullable: false),
        Action02 = table.Column<bool>(type: "bit", nullable: false),
        LastModified = table.Column<byte[]>(type: "rowversion", rowVersion: true, fixedLength: true, maxLength: 8, nullable: false),
        ModuleKey = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
        VirtualEmployeeId = table.Column<int>(type: "int", nullable: false),
        VirtualOwnerDataBaseId = table.Column<int>(type: "int", nullable: true),
        ZamId = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
        Action03 = table.Column<bool>(type: "bit", nullable: true),
        Zid1 = table.Column<int>(type: "int", nullable: false),
        Zid4 = table.Column<short>(type: "smallint", nullable: true),
        Zid2 = table.Column<int>(type: "int", nullable: false),
        Zid3 = table.Column<int>(type: "int", nullable: true),
        Zid5 = table.Column<decimal>(type: "numeric(14,4)", nullable: true),
        Zkey1 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true)
    });

            migrationBuilder.CreateTable(
                name: "planientregadt",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    estado = table.Column<int>(type: "int", nullable: false),
                    fechasistema = table.Column<DateTime>(type: "datetime", nullable: false),
                    fechaingreso = table.Column<DateTime>(type: "datetime", nullable: false),
                    fechavencimiento = table.Column<DateTime>(type: "datetime", nullable: false),
                    fechautilizacion = table.Column<DateTime>(type: "datetime", nullable: true),
                    notas = table.Column<string>(type: "nvarchar(24)", maxLength: 24, nullable: true),
                    monto = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    numerodocumento = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    saldo = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    centrooperativo = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    referencia = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    web = table.Column<int>(type: "int", nullable: false),
                    web_cia = table.Column<int>(type: "int", nullable: true),
                    web_ref = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    web_guiadevolucion = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    web_guianodevolucion = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    web_peso = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    web_entregadir = table.Column<int>(type: "int", nullable: false),
                    web_preparadaentrega = table.Column<int>(type: "int", nullable: false),
                    web_estadoguia = table.Column<int>(type: "int", nullable: true),
                    web_numerointernoOT = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    web_pesovolumen = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    planientregaID = table.Column<int>(type: "int", nullable: false),
                    fideprogramaID = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    documentID = table.Column<int>(type: "int", nullable: true),
                    ciudadorigenID = table.Column<int>(type: "int", nullable: true),
                    Bultos = table.Column<int>(type: "int", nullable: false),
                    ciudaddestinoID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_planientregadt", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_planientregadt_ciudaddestino",
                        column: x => x.ciudaddestinoID,
                        principalSchema: "dbo",
                        principalTable: "ciudad",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_planientregadt_ciudadorigen",
                        column: x => x.ciudadorigenID,
                        principalSchema: "dbo",
                        principalTable: "ciudad",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_planientregadt_document",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_planientregadt_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_planientregadt_fideprograma",
                        column: x => x.fideprogramaID,
                        principalSchema: "dbo",
                        principalTable: "fideprograma",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_planientregadt_planientrega",
                        column: x => x.planientregaID,
                        principalSchema: "dbo",
                        principalTable: "planientrega",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // None of the three tables has a foreign key to another, so they can be created in any
            // order. SQL Server cannot use the nvarchar(max) columns as index key columns.
            migrationBuilder.CreateTable(
                name: "tmp_changelogs",
                columns: table => new
                {
                    chl_id = table.Column<int>(type: "int", nullable: false),
                    chl_recordid = table.Column<int>(type: "int", nullable: true),
                    chl_tablename = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    chl_action = table.Column<int>(type: "int", nullable: false),
                    chl_guid = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    chl_target = table.Column<byte[]>(type: "varbinary(max)", nullable: true),
                    chl_state = table.Column<int>(type: "int", nullable: false),
                    chl_value = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    chl_reason = table.Column<int>(type: "int", nullable: false),
                    chl_user = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    chl_newvalue = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // No identity or default is declared for chl_id, so every insert must supply
                    // the key itself, and a repeated value fails on this primary key.
                    table.PrimaryKey("PK_tmp_changelogs", x => x.chl_id);
                });

            // syn_state is decimal(18,2), so it holds up to 16 digits before the point and 2
            // after, with 9999999999999999.99 as the largest value. The datetime2 columns store no
            // time zone offset.
            migrationBuilder.CreateTable(
                name: "tmp_sync",
                columns: table => new
                {
                    syn_id = table.Column<int>(type: "int", nullable: false),
                    syn_guid = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    syn_tablename = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    syn_state = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    syn_createdate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    syn_lastchange = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    // As with chl_id, syn_id is never generated and must be set by the caller.
                    table.PrimaryKey("PK_tmp_sync", x => x.syn_id);
                });

            migrationBuilder.CreateTable(
                name: "tmp_synclog",
                columns: table => new
                {
                    sinL_id = table.Column<int>(type: "int", nullable: false),
                    sinL_trigger = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    sinL_serverguids = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    sinL_deviceguids = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    sinL_added = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    sinL_modified = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    sinL_deleted = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    sinL_messages = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    sinL_user = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // sinL_id is likewise never generated by the database.
                    table.PrimaryKey("PK_tmp_synclog", x => x.sinL_id);
                });

            migrationBuilder.CreateTable(
                name: "C_TIPO_VENTAS_NOMBRE",
                columns: table => new
                {
                    ID_C_TIPO_VENTAS_NOM = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    ID_C_NEGOCIO = table.Column<int>(type: "int", nullable: false),
                    AFECTA_STOCK = table.Column<int>(type: "int", nullable: false),
                    CODIGO = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    CALCULA_PROMOCION = table.Column<bool>(type: "bit", nullable: false),
                    PORCENTAJE_DESTARA = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    PORCENTAJE_DESTARA_DENTRO = table.Column<decimal>(type: "numeric(15,4)", name: "base", nullable: true),
                    MERMA_RENDIMIENTO_ANIMAL = table.Column<decimal>(type: "numeric(7,2)", nullable: true),
                    PORCENTAJE_DESTARA_DISTRIBUCION = table.Column<decimal>(type: "numeric(10,4)", nullable: true),
                    ESTADO = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    ID_U_USUARIO = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ESTACION_CREACION = table.Column<int>(type: "int", nullable: true),
                    ID_L_LOG_SISTEMA = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    FECHA_CREACION = table.Column<DateTime>(type: "date", nullable: true),
                    FECHA_UPD = table.Column<DateTime>(type: "date", nullable: true),
                    FECHA_MODIFICACION = table.Column<DateTime>(type: "date", nullable: true),
                    PORCENTAJE_PROMOCION_IVA = table.Column<decimal>(type: "numeric(7,5)", nullable: true),
                    PORCENTAJE_PROMOCION_IVA_2 = table.Column<decimal>(type: "numeric(7,4)", nullable: false),
                    PORCENTAJE_PROMOCION_IVA_3 = table.Column<decimal>(type: "numeric(7,4)", nullable: false),
                    OPERADOR_ID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    ID_BG_LOTE_VENTA_BASE = table.Column<int>(type: "int", nullable: true),
                    ID_R_RAMO = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    PORCENTAJE_COMISION_PRODUCTOR = table.Column<decimal>(type: "numeric(7,2)", nullable: true),
                    ID_BS_INDICADORES = table.Column<int>(type: "int", nullable: false),
                    ESTADO_AUTORIZACION = table.Column<string>(type: "nvarchar(7)", maxLength: 7, nullable: true),
                    CREAR_ALBARAN_VENTA = table.Column<bool>(type: "bit", nullable: false),
                    DIFERENCIA_KG_CALCULADO = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    REFERENCIA_TRANS_STOCK = table.Column<long>(type: "bigint", nullable: true),
                    MERMA_MANUAL_CALCULADA = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    TARIFA_PROMOCION_GASTOS = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    PLAZO = table.Column<int>(type: "int", nullable: false),
                    TEXTO_FACTURAS = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: true),
                    DOCUMENTO_DEVOLUCIONES = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_C_TIPO_VENTAS_NOMBRE", x => x.ID_C_TIPO_VENTAS_NOM);
                });

            migrationBuilder.CreateTable(
                name: "itfpago_aux",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<long>(type: "bigint", nullable: false),
                    terceroID = table.Column<long>(type: "bigint", nullable: false),
                    bancotransacbancariaID = table.Column<long>(type: "bigint", nullable: false),
                    fpagoID = table.Column<long>(type: "bigint", nullable: false),
                    condipagoID = table.Column<long>(type: "bigint", nullable: false),
                    areadatosID = table.Column<long>(type: "bigint", nullable: true),
                    ccostoID = table.Column<long>(type: "bigint", nullable: true),
                    chequeID = table.Column<long>(type: "bigint", nullable: true),
                    documentID = table.Column<long>(type: "bigint", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itfpago_aux", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_ccosto",
                        column: x => x.ccostoID,
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_cheque",
                        column: x => x.chequeID,
                        principalTable: "cheque",
                        principalColumn: "chequeID",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_condipago",
                        column: x => x.condipagoID,
                        principalTable: "condipago",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_document",
                        column: x => x.documentID,
                        principalTable: "documento_aux",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_fpago",
                        column: x => x.fpagoID,
                        principalTable: "fpago",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_tercero",
                        column: x => x.terceroID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_tercerobanco",
                        column: x => x.bancotransacbancariaID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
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

            /// <inheritdoc />
            migrationBuilder.EnsureSchema(
                name: "dbo");

            migrationBuilder.CreateTable(
                name: "itimptorete",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    documentoID = table.Column<int>(type: "int", nullable: false),
                    tareteID = table.Column<int>(type: "int", nullable: false),
                    codigo = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    base0 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    base10 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    base12 = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    itartID = table.Column<int>(type: "int", nullable: true),
                    itcontabID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itimptorete", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_itimptorete_documento",
                        column: x => x.documentoID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itimptorete_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itimptorete_itart",
                        column: x => x.itartID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itimptorete_itcontab",
                        column: x => x.itcontabID,
                        principalSchema: "dbo",
                        principalTable: "itcontab",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itimptorete_tarete",
                        column: x => x.tareteID,
                        principalSchema: "dbo",
                        principalTable: "tarete",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // Every one of the fifty columns is nullable, so a row with all fields NULL is
            // accepted and readers must handle NULL in each field, including NotUseFlag. No key or
            // index is declared for this table, so the schema itself does not stop duplicate rows.
            // The property names in this anonymous object become the column names, and entity
            // mappings must match them exactly. There are four int columns, twelve decimal(18,2)
            // columns and thirty-four nvarchar(max) columns. A decimal(18,2) value holds at most
            // sixteen digits before the point and two after, so the largest is
            // 9999999999999999.99, and a value needing a seventeenth integer digit does not fit.
            // The nvarchar(max) columns set no length limit on stored text, but SQL Server does
            // not allow them as index key columns. Changing a column's type here changes only how
            // a new database is created.
            migrationBuilder.CreateTable(
                name: "CompanyUser",
                columns: table => new
                {
                    NotUseFlag = table.Column<int>(type: "int", nullable: true),
                    Attribute0 = table.Column<int>(type: "int", nullable: true),
                    Attribute1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute3 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute4 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute5 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute6 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute7 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute8 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute9 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute10 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute11 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute12 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute13 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute14 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute15 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute16 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute17 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute18 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute19 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute20 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute21 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute22 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute23 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute24 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute25 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute26 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute27 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute28 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute29 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute30 = table.Column<int>(type: "int", nullable: true),
                    Attribute31 = table.Column<int>(type: "int", nullable: true),
                    Attribute32 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute33 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute34 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute35 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute36 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute37 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute38 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute39 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute40 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute41 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute42 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute43 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute44 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute45 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute46 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute47 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute48 = table.Column<string>(type: "nvarchar(max)", nullable: true)
                });

            /// <inheritdoc />


            /// <summary>
            /// EF Core runs Up once per database when this migration is applied and records it in
            /// __EFMigrationsHistory, so later schema changes belong in a new migration rather than in
            /// edits here.
            /// </summary>
        // Only ZBINDYCONFIGDETAIL_ISHIDDEN, ZBINDYCONFIGDETAIL_VALUETYPE and ZBINDYCONFIGDETAIL_FK
        // are non-nullable, and none has a default, so every insert must supply all three; all
        // other columns become NULL when omitted. Each decimal(18,2) column keeps only two decimal
        // places, so a latitude of 35.123456 is stored as 35.12. Table and column names must stay
        // exactly as written, since the model mapping and any stored queries refer to them by
        // these names.
        migrationBuilder.CreateTable(
            "BIN_ZBIN_DYCONFIG",
            table => new
            {
                ZBINDYCONFIG_DATABASENAME1 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIG_SERVERHOST1 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIG_SQLPASSWORD1 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIG_SQLUSER1 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIG_BACKUPDIRECTORY = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIG_RESTOREDIRECTORY = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIG_ORDERNO = table.Column<int>("int", nullable: true),
                ZBINDYCONFIG_LATITUDE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIG_LONGITUDE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIG_ACCURACY = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_DEFAULTVALUE = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_ENTITYCODE = table.Column<int>("int", nullable: true),
                ZBINDYCONFIGDETAIL_FIELDCODE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_FIELDNAME = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_FIELDTITLE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_HEIGHT = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_ISHIDDEN = table.Column<decimal>("decimal(18,2)", nullable: false),
                ZBINDYCONFIGDETAIL_ORDERNO = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_WIDTH = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_DATASOURCE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_ITEMCODE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_VALUEFROM = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_VALUETO = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_VALUETYPE = table.Column<bool>("bit", nullable: false),
                ZBINDYCONFIGDETAIL_DYCONFIGCODE = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_DYCONFIGTYPE = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_FONTSIZE = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_LOOKUPITEM1 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_LOOKUPITEM2 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_LOOKUPITEM3 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_LOOKUPITEM4 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_LOOKUPITEM5 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_MINUTES = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_NEXTAPPLYINHOURS = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_SOURCETABLENAME = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_FK = table.Column<int>("int", nullable: false),
                ZBINDYCONFIGDETAIL_LATITUDE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_LONGITUDE = table.Column<decimal>("decimal(18,2)", nullable: true)
            });

            /// <inheritdoc />
            // Each numeric(15,4) column keeps 4 decimal places and 11 digits before the point, so
            // the largest value is 99,999,999,999.9999. The identity "1, 1" starts Id at 1 and
            // adds 1 per row.
            migrationBuilder.CreateTable(
                name: "Accounting",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AccountNumber = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    VoucherLetter = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    VoucherNumber = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    SubscriptionNumber = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    CorrelationId = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    DebitAmount = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    CreditAmount = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    DebitQuantity = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    CreditQuantity = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    ExternalId = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ExternalLocation = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    EmployeeId = table.Column<int>(type: "int", nullable: true),
                    SyncVersion = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    SyncAction = table.Column<int>(type: "int", nullable: true),
                    SyncClient = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    SyncUser = table.Column<int>(type: "int", nullable: true),
                    SyncError = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    SyncServerDestController = table.Column<int>(type: "int", nullable: true),
                    SyncContent = table.Column<decimal>(type: "numeric(15,4)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Accounting", x => x.Id);
                });

            // The index is not unique, so one account number can appear on any number of postings.
            migrationBuilder.CreateIndex(
                name: "IX_Accounting_AccountNumber",
                table: "Accounting",
                column: "AccountNumber");

            // EmployeeId is nullable, so postings without an employee are indexed under null.
            migrationBuilder.CreateIndex(
                name: "IX_Accounting_EmployeeId",
                table: "Accounting",
                column: "EmployeeId");

            // Column order matters: this index serves lookups by VoucherLetter alone or by both
            // columns, but not by VoucherNumber alone.
            migrationBuilder.CreateIndex(
                name: "IX_Accounting_VoucherLetter_VoucherNumber",
                table: "Accounting",
                columns: new[] { "VoucherLetter", "VoucherNumber" });

            // Id is an IDENTITY(1,1) column, so SQL Server assigns 1, 2, 3 and so on. Inserts must
            // leave it out unless IDENTITY_INSERT is on. Codigo, ClienteDescuento5 and
            // ArchivoDescargado are NOT NULL and have no default, so every insert must supply
            // them. Every numeric(15,4) column keeps 11 integer digits and 4 decimals, up to
            // 99999999999.9999. SQL Server rounds extra decimals, so 1234.56789 is stored as
            // 1234.5679. A larger integer part fails with an overflow error. String values longer
            // than their maxLength are rejected on insert rather than cut short.
            migrationBuilder.CreateTable(
                name: "Gastos",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Codigo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    Descripcion = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ModificadoId = table.Column<long>(type: "bigint", nullable: true),
                    DispositivoId = table.Column<string>(type: "nvarchar(254)", maxLength: 254, nullable: true),
                    BodegaId = table.Column<string>(type: "nvarchar(254)", maxLength: 254, nullable: true),
                    AlmacenId = table.Column<string>(type: "nvarchar(254)", maxLength: 254, nullable: true),
                    ClienteDescuento5 = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    Meses6Ago = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                    CostoPromedio = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    CostoPromedioSinImp = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    Costo = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    CostoSinImp = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    CantidadRecibida = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    PrecioLista = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    PrecioLista1 = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    PrecioLista2 = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    PrecioLista3 = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    PrecioLista4 = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    MonedaId = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    TasaCambio = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    MargenUtilidad = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    TipoCodigoDevolucion = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    CodigoDevolucion = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    NuevoCosto = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    NuevoCostoSinImp = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    CostoEstandarSinImp = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    ServicioId = table.Column<string>(type: "nvarchar(254)", maxLength: 254, nullable: true),
                    Porcentaje = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    ReferenciaId = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    VariacionId = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    Serie6 = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    Campan1 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Campan2 = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    Campan3 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Campan4 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Campan5 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Campan6 = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    Campan7 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Campan8 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Campan9 = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    Campan10 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Ultimodescuentoid = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Ultimocupon = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    ArchivoDescargado = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    // Rows are identified only by Id. On SQL Server this primary key is clustered
                    // by default, so rows are stored in Id order.
                    table.PrimaryKey("PK_Gastos", x => x.Id);
                });

            /// <inheritdoc />
            // Columns marked nullable: false have no default here, so every insert must supply
            // them. The decimal(18,2) columns keep two decimal places, so 12.345 cannot be stored
            // exactly. idvariedad and idfinca have no foreign key constraint, so the database does
            // not check them against any other table.
            migrationBuilder.CreateTable(
                name: "tmptercero",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    fecha = table.Column<DateTime>(type: "datetime2", nullable: false),
                    fechamodificacion = table.Column<DateTime>(type: "datetime2", nullable: true),
                    usrcreacion = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    usrmodificacion = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    voblo1 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    voblo2 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    aceptado = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    ltempgener = table.Column<bool>(type: "bit", nullable: false),
                    llavetempgen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    idvariedad = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    idfinca = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // id has no database default, so each insert must supply its own Guid. Rows
                    // are stored in id order.
                    table.PrimaryKey("PK_tmptercero", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                });

            /// <inheritdoc />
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

            // The id column must be non-nullable because it is the primary key.
            migrationBuilder.CreateTable("VentappProgramacionSeguimientoRutaResultado",
                table => new
                {
                    id = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // Clustered, so SQL Server stores rows in id order; a table can have only one
                    // clustered index.
                    table.PrimaryKey("PK_VentappProgramacionSeguimientoRutaResultado", x => x.id).Annotation("SqlServer:Clustered", true);
                }
            );

            /// <summary>
            /// EF Core runs this once per database and then records the migration id in its history
            /// table. Edits here do not reach databases that have already applied it, so later schema
            /// changes need a new migration.
            /// </summary>
            // Only PaymentTypeID is required. Every other column accepts null, so readers must
            // handle a missing rate, total or count as null rather than zero. All money, rate and
            // denomination columns are decimal(18,2): 18 digits in total with 2 after the point,
            // so at most 16 digits before it. A rate such as 1.2345 keeps only two decimal places,
            // and a value of 10^16 or more does not fit. The LC_COIN_ and LC_BANKNOTE_ columns use
            // the same decimal type, so they accept fractional values as well as whole counts.
            // Text columns are nvarchar(max) and have no length limit.
            migrationBuilder.CreateTable(
                name: "tbl_ACC_CashierMenu",
                columns: table => new
                {
                    PaymentTypeID = table.Column<int>(type: "int", nullable: false),
                    CashierMenuID = table.Column<int>(type: "int", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    IsActive = table.Column<bool>(type: "bit", nullable: true),
                    Top_Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Password = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ComputerName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UserName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ValidationDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    OpenNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CloseNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    IsOpen = table.Column<bool>(type: "bit", nullable: true),
                    OpenedIp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ClosedIp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CompanyName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UsdTypeRate = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    EuroTypeRate = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    GoldTypeRate = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OtherCurrTypeRate = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    UsdAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    EuroAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    GoldAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OtherCurrAmounth = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalInFlow = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalOutFlow = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalLC = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalUSD = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalEuro = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalGold = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TotalOtherCurr = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OpeningCurrInFlowAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OpeningCurrOutFlowAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OpeningTotalUSD = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OpeningTotalEuro = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OpeningTotalGold = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    OpeningTotalOtherAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LcCurrInTotalAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ForeignCurrInTotalAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LocCurrOutTotalAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ForeignCurrOutTotalAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    CashierActualLCAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_COIN_1 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_COIN_5 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_COIN_10 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_COIN_25 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_COIN_50 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_COIN_100 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_100 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_200 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_500 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_1000 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_5000 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_10000 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    LC_BANKNOTE_20000 = table.Column<decimal>(type: "decimal(18,2)", nullable: true)
                });

            /// <summary>
            /// Creates the company table with all its columns, its primary key and its self-referencing
            /// parent key in one step. The key constraints are applied as part of creating the table.
            /// </summary>
            // The table name carries no schema, so it is created in the connection's default
            // schema. The non-nullable columns have no default value, so every insert must supply
            // all of them: basico, MostrarMensajeRetorno, EnvioPedido, debePasarCierre,
            // TieneCajas, nombreEmpresa, controlarArchivos and usocotizacion. The nchar(1) columns
            // hold a single fixed-length character each. TipoRegimen alone is varchar(1), so it
            // stores non-Unicode text. The date columns keep only the calendar day, so a DateTime
            // of 14:30 on some day is read back as midnight of that day. The decimal(18,2) columns
            // keep two fractional digits and at most sixteen integer digits.
            migrationBuilder.CreateTable(
                name: "empresa",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresapadreID = table.Column<int>(type: "int", nullable: true),
                    idImportacion = table.Column<int>(type: "int", nullable: true),
                    compania = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    cedula = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    ruc = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    nombreComercial = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    direccion = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    telefono = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: true),
                    celular = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    eMail = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    fechaInicio = table.Column<DateTime>(type: "date", nullable: true),
                    fechaEliminacion = table.Column<DateTime>(type: "date", nullable: true),
                    tipoEmpresa = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    basico = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    rimPrincipal = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    rimAgente = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empLlevaContabilidad = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    codigoContable = table.Column<string>(type: "nvarchar(17)", maxLength: 17, nullable: true),
                    empTieneRetenciones = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    codigoRetenciones = table.Column<string>(type: "nvarchar(17)", maxLength: 17, nullable: true),
                    empTieneIVA = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneACH = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneCompras = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneVentas = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneRoles = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneBancos = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneTarjetas = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneFormaPago = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneFacturas = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTienePuntosEmision = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneDescuentos = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneCrTc = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneRetQuincena = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneCanal = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneTransferencia = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    IngresoLectorTarjeta = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    MostrarMensajeRetorno = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    EjecutarParalizar = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    EnvioPedido = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    tipoAmbiente = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    tipoEmision = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    TieneSRI = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    codDocVentas = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    validadoSRI = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    TipoContribuyente = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    Regimenmicroempresa = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    contEspecial = table.Column<int>(type: "int", nullable: true),
                    tipoSociedad = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    genero = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    tipoNegocio = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    actividadEconomica = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    entCompartida = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    debePasarCierre = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    validarSaldoTarjeta = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    IngresaObservEnLote = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    TieneCajas = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    nombreEmpresa = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                    controlarArchivos = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    EstablecimientoActual = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    TipoIdentificacion = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    validaLogins = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    actualizarDatosPorLote = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    emaillnformacionAdic = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    ofertasHistory = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    seleccionaBodega = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    bloqueaPresupuestoProducto = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    bloqueaAutorizacionProducto = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    nivelDescuentoEmpresa = table.Column<int>(type: "int", nullable: true),
                    dialogoAutomaticoGrabarFactura = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    progrssEliminarTemporalesCompras = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    validarSecuencialPorImpresora = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    UsaGPS = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    CodigoBarraOnline = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    PermisoClaveActivarModuloInfVendedor = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    numeroAutorizacion = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: true),
                    regionPRUlanFarm = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    mostrarCuentasBloqueadas = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    mostrarResumenFactRapida = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    activarInfoPorCategorias = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    validarSoloStock = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    usarPanelVendedor = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    TipoRegimen = table.Column<string>(type: "varchar(1)", unicode: false, maxLength: 1, nullable: true),
                    usarPecioCategoria = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    codCliCero = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    codCliFinal = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    validapromociones = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    procImpuestoSoloEmpresa = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    impuestoImportacion = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    usocotizacion = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    excluoImpuestoVenta = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    excluyeImpuesto = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    j330 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    j331 = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    j332 = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    j333 = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    j334 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    j335 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    j336 = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    j337 = table.Column<int>(type: "int", nullable: true),
                    j338 = table.Column<int>(type: "int", nullable: true),
                    j339 = table.Column<int>(type: "int", nullable: true),
                    j340 = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    j341 = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true)
                },
                constraints: table =>
                {
                    // The constraint name is fixed, so any later migration that drops or changes
                    // this key must use "PK_Empresa_1" exactly. The key is clustered on the
                    // identity column, so new rows sort after existing ones by id. The identity
                    // starts at 1 and steps by 1, giving ids 1, 2, 3 and so on. Values used by
                    // rolled-back inserts are not reused, so gaps can appear. Inserts leave id to
                    // the server unless IDENTITY_INSERT is switched on.
                    table.PrimaryKey("PK_Empresa_1", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Links each company to an optional parent company in the same table. A null
                    // empresapadreID marks a top-level company; any other value must be an
                    // existing id. Restrict means a company cannot be deleted while another row
                    // still names it as its parent, so children must be re-pointed or removed
                    // first. A cascading action would not be a drop-in swap here, because SQL
                    // Server rejects cascading foreign keys that form a cycle, and a table
                    // pointing at itself is one. Because the key is declared inside this same
                    // CreateTable, the table can reference itself without a later ALTER.
                    table.ForeignKey(
                        name: "FK_empresa_empresapadre",
                        column: x => x.empresapadreID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // ID is an identity column seeded at 1 and stepping by 1, so inserts must leave it out
            // unless IDENTITY_INSERT is switched on.
            migrationBuilder.CreateTable(
                name: "R_TBS",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Ano = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    E = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: false),
                    historico = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    Marca = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    Mes = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Nivel = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Nivel_Pi = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    Nivel_Ap = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Nivel_SP = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    F_at = table.Column<DateTime>(type: "date", nullable: true),
                    By = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    By_Pi = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    By_Ap = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    By_SP = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    R_Finals = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    ID_R_DDT = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Tecnico = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    Unidade = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    VALOR_01_T = table.Column<decimal>(type: "numeric(6,2)", nullable: true),
                    VALOR_02_T = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    HE = table.Column<bool>(type: "bit", nullable: false),
                    ESTADO = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    ESTADO_Pi = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    ESTADO_Ap = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    ESTADO_SP = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    ESTADO_T = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    ESTADO_P = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    Nivel_T = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    Nivel_P = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    By_T = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    By_P = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    NO = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    NO_Pi = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    NO_Ap = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    NO_SP = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    NO_T = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    NO_P = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    Referencia = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    D_01_T = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CaracteristicaDados = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    Origem = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    Sequencia = table.Column<int>(type: "int", nullable: false)
                });

            /// <summary>
            /// Each database runs Up only once, so later schema changes belong in a new migration
            /// rather than in edits here.
            /// </summary>
            // RECVER is filled by SQL Server on every insert and update, and EF uses it as a
            // concurrency token. The datetime audit columns reject dates before 1753, so
            // DateTime.MinValue cannot be stored. The non-null bit and int columns have no
            // database default.
            migrationBuilder.CreateTable(
                name: "STOK",
                columns: table => new
                {
                    SUP_KOD = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    STOK_KOD2 = table.Column<string>(type: "nvarchar(12)", maxLength: 12, nullable: true),
                    BIRIM1 = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    TIP = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    AKTIF = table.Column<bool>(type: "bit", nullable: false),
                    MAMULMU = table.Column<bool>(type: "bit", nullable: false),
                    YARI_MAMULMU = table.Column<bool>(type: "bit", nullable: false),
                    KDV_DURUMU = table.Column<bool>(type: "bit", nullable: false),
                    KAPALIMI = table.Column<bool>(type: "bit", nullable: false),
                    YURTDISIMI = table.Column<bool>(type: "bit", nullable: false),
                    FASONMU = table.Column<bool>(type: "bit", nullable: false),
                    MMGIRDISI = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT1 = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT2 = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT3 = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT4 = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT5 = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT6 = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT7 = table.Column<bool>(type: "bit", nullable: false),
                    RECVER = table.Column<byte[]>(type: "rowversion", rowVersion: true, maxLength: 8, fixedLength: true, nullable: false),
                    CRE_USER = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    CRE_DATE = table.Column<DateTime>(type: "datetime", nullable: true),
                    LUPD_USER = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    LUPD_DATE = table.Column<DateTime>(type: "datetime", nullable: true),
                    SPECODE = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    CONFIRMED = table.Column<int>(type: "int", nullable: true),
                    SINIF = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    FULLTEST = table.Column<bool>(type: "bit", nullable: true),
                    LOTNOEXISTONLY = table.Column<bool>(type: "bit", nullable: true),
                    LOTNOFULLTRACK = table.Column<bool>(type: "bit", nullable: false),
                    LOTQUANTITY = table.Column<int>(type: "int", nullable: false),
                    TESTWITHGRADING = table.Column<bool>(type: "bit", nullable: false)
                });

            /// <inheritdoc />
            // The empresa table is not created in this step, so it must already exist in the dbo
            // schema, or the foreign keys below fail. Ids here carry no identity, so every insert
            // must supply its own id.
            migrationBuilder.CreateTable(
                name: "gsgrupoobjetoservicio",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint"),
                    empresaID = table.Column<int>(type: "int"),
                    servicioID = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    productoID = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: false),
                    FechaCreacion = table.Column<DateTime>(type: "datetime")
                },
                constraints: table =>
                {
                    // Clustered on id, so rows are stored in id order.
                    table.PrimaryKey("PK_gsgrupoobjetoservicio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a company fail while any row here still refers to
                    // it. empresaID is non-nullable, so every row must name a company.
                    table.ForeignKey(
                        name: "FK_gsgrupoobjetoservicio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "gsresolucion",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint"),
                    empresaID = table.Column<int>(type: "int"),
                    sucursalID = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    resolucionFacturacion = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: false)
                },
                constraints: table =>
                {
                    // Like the first table, id has no identity and must be supplied on insert.
                    table.PrimaryKey("PK_gsresolucion", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_gsresolucion_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            // Unlike the other two tables, id is generated by SQL Server, starting at 1 and rising
            // by 1.
            migrationBuilder.CreateTable(
                name: "gstareaservicio",
                columns: table => new
                {
                    id = table.Column<int>(type: "int")
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int"),
                    tareaServicioID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    tareaServicioDescrip = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false),
                    FechaCreacion = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_gstareaservicio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // A company with service tasks cannot be deleted until those tasks are
                    // removed.
                    table.ForeignKey(
                        name: "FK_gstareaservicio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // ChangeItem is a row version. The server sets it on every update, and EF Core uses it
            // to detect concurrent edits.
            migrationBuilder.CreateTable(
                name: "marca",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: false, defaultValue: null),
                    descripcion = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false, defaultValue: null),
                    descripcionweb = table.Column<string>(type: "ntext", nullable: true),
                    ChangeItem = table.Column<byte[]>(type: "rowversion", rowVersion: true, maxLength: 8, nullable: false, fixedLength: true),
                    descripcion2 = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    FhAlta = table.Column<DateTime>(type: "datetime", nullable: true),
                    FhModificacion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    FhUltimaSynchro = table.Column<DateTime>(type: "datetime", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    marcapadreID = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true)
                },
                constraints: table =>
                {
                    // Brand codes are unique and limited to 8 characters. Parent links match this
                    // key.
                    table.PrimaryKey("PK_marca", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // A company that still has brands cannot be deleted. The dbo.empresa table
                    // must already exist when this step runs.
                    table.ForeignKey(
                        name: "FK_marca_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Self-reference to this same table. The column is nullable, so a top-level
                    // brand has no parent. Restrict means a brand that is still a parent of other
                    // brands cannot be deleted until those child brands are removed or re-pointed.
                    table.ForeignKey(
                        name: "FK_marca_marcapadre",
                        column: x => x.marcapadreID,
                        principalSchema: "dbo",
                        principalTable: "marca",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });

            // SQL Server sets versionAsignada on every insert and update; EF Core treats it as a
            // concurrency token, so saving a row read before another write fails instead of
            // overwriting.
            migrationBuilder.CreateTable(
                name: "parametro",
                columns: table => new
                {
                    id = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    xml = table.Column<string>(type: "xml", nullable: true),
                    descripcion = table.Column<int>(type: "int", nullable: false),
                    versionAsignada = table.Column<byte[]>(type: "rowversion", rowVersion: true, maxLength: 8, nullable: false, fixedLength: true),
                    usuarioCreacion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    fechaCreacion = table.Column<DateTime>(type: "datetime", nullable: true),
                    empresaID = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    fechaModificacion = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_parametro", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Needs dbo.empresa with key id to exist first. Restrict blocks deleting a
                    // company that still owns parameters; rows with null empresaID are not
                    // checked.
                    table.ForeignKey(
                        name: "FK_paramconfig_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            migrationBuilder.CreateTable(
                name: "resulcomidet",
                columns: table => new
                {
                    id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // The identity starts at 1 and steps by 1, so the clustered key grows with
                    // each insert and new rows land at the end of the index.
                    table.PrimaryKey("PK_resulcomidet", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Deleting a company, or changing its id, fails while any row here references
                    // it. The dbo.empresa table must already exist when this runs.
                    table.ForeignKey(
                        name: "FK_resulcomidet_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // Every column is NOT NULL, so each insert must supply all of them, including every
            // name and every flag. The char(n) columns are fixed width in SQL Server, so shorter
            // names come back padded with trailing spaces. A value longer than n is rejected on
            // insert. The tinyint columns hold only 0 to 255, so a day or period counter must stay
            // within that range. The smallint columns hold up to 32767, and the percentage columns
            // are floating point.
            migrationBuilder.CreateTable(
                name: "Tiempo",
                columns: table => new
                {
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    PK_Fecha = table.Column<DateOnly>(type: "date", nullable: false),
                    PK_Anho = table.Column<short>(type: "smallint", nullable: false),
                    Anho = table.Column<short>(type: "smallint", nullable: false),
                    PK_Trimestre = table.Column<byte>(type: "tinyint", nullable: false),
                    Trimestre = table.Column<byte>(type: "tinyint", nullable: false),
                    TrimestreDeAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    NombreTrimestreDeAnho = table.Column<string>(type: "char(15)", fixedLength: true, maxLength: 15, nullable: false),
                    NombreTrimestre = table.Column<string>(type: "char(7)", fixedLength: true, maxLength: 7, nullable: false),
                    PK_Cuatrimestre = table.Column<byte>(type: "tinyint", nullable: false),
                    Cuatrimestre = table.Column<byte>(type: "tinyint", nullable: false),
                    CuatrimestreDeAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    NombreCuatrimestreDeAnho = table.Column<string>(type: "char(20)", fixedLength: true, maxLength: 20, nullable: false),
                    NombreCuatrimestre = table.Column<string>(type: "char(12)", fixedLength: true, maxLength: 12, nullable: false),
                    PK_Semestre = table.Column<byte>(type: "tinyint", nullable: false),
                    Semestre = table.Column<byte>(type: "tinyint", nullable: false),
                    SemestreDeAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    NombreSemestreDeAnho = table.Column<string>(type: "char(15)", fixedLength: true, maxLength: 15, nullable: false),
                    NombreSemestre = table.Column<string>(type: "char(9)", fixedLength: true, maxLength: 9, nullable: false),
                    PK_MesID = table.Column<short>(type: "smallint", nullable: false),
                    MesID = table.Column<short>(type: "smallint", nullable: false),
                    PK_Mes = table.Column<byte>(type: "tinyint", nullable: false),
                    Mes = table.Column<byte>(type: "tinyint", nullable: false),
                    MesesTranscurridos = table.Column<short>(type: "smallint", nullable: false),
                    MesesTranscurridosEnAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    NombreMesDeAnho = table.Column<string>(type: "char(10)", fixedLength: true, maxLength: 10, nullable: false),
                    NombreMes = table.Column<string>(type: "char(4)", fixedLength: true, maxLength: 4, nullable: false),
                    NombreMesAbrev = table.Column<string>(type: "char(3)", fixedLength: true, maxLength: 3, nullable: false),
                    PK_Semana = table.Column<byte>(type: "tinyint", nullable: false),
                    Semana = table.Column<byte>(type: "tinyint", nullable: false),
                    SemanaDeAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    SemanaDeMes = table.Column<byte>(type: "tinyint", nullable: false),
                    PorcentajeDiasPasadosDeSemana = table.Column<double>(type: "float", nullable: false),
                    PK_Quincena = table.Column<byte>(type: "tinyint", nullable: false),
                    Quincena = table.Column<byte>(type: "tinyint", nullable: false),
                    QuincenaDeAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    QuincenaDeMes = table.Column<byte>(type: "tinyint", nullable: false),
                    PorcentajeDiasPasadosDeQuincena = table.Column<double>(type: "float", nullable: false),
                    PK_Decada = table.Column<byte>(type: "tinyint", nullable: false),
                    Decada = table.Column<byte>(type: "tinyint", nullable: false),
                    DecadaDeAnho = table.Column<byte>(type: "tinyint", nullable: false),
                    DecadaDeMes = table.Column<byte>(type: "tinyint", nullable: false),
                    PorcentajeDiasPasadosDeDecada = table.Column<double>(type: "float", nullable: false),
                    NumeroDiaJuliano = table.Column<int>(type: "int", nullable: false),
                    PK_NumeroDiaEnMes = table.Column<byte>(type: "tinyint", nullable: false),
                    NumeroDiaEnMes = table.Column<byte>(type: "tinyint", nullable: false),
                    NumeroDiaEnAnho = table.Column<short>(type: "smallint", nullable: false),
                    NumeroDiaEnSemana = table.Column<byte>(type: "tinyint", nullable: false),
                    NumeroDiaEnSemanaLaboral = table.Column<byte>(type: "tinyint", nullable: false),
                    NumeroDiaEnQuincena = table.Column<byte>(type: "tinyint", nullable: false),
                    NumeroDiaEnDecada = table.Column<byte>(type: "tinyint", nullable: false),
                    NombreDiaDeLaSemana = table.Column<string>(type: "char(10)", fixedLength: true, maxLength: 10, nullable: false),
                    NombreDiaAbrev = table.Column<string>(type: "char(3)", maxLength: 3, nullable: false),
                    BaseDiaSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseSemanaSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseMesSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseTrimestreSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseAnhoSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseCuatrimestreSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseSemestreSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseQuincenaSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false),
                    BaseDecadaSN = table.Column<string>(type: "char(1)", fixedLength: true, maxLength: 1, nullable: false)
                },
                constraints: table =>
                {
                    // The key is PK_Fecha alone, so each date can appear only once in the table
                    // whatever its empresaID. Inserting the same date for a second company is
                    // rejected as a duplicate key. Because the key is clustered, rows are stored
                    // in date order, so range scans over dates read neighbouring rows.
                    table.PrimaryKey("PK_Tiempo", x => x.PK_Fecha)
                        .Annotation("SqlServer:Clustered", true);
                    // With Restrict, deleting an empresa row fails while any Tiempo row still
                    // points at it. Its Tiempo rows must be deleted or moved first. This migration
                    // adds no separate index on empresaID, so filtering by company alone has no
                    // index to use here.
                    table.ForeignKey(
                        name: "FK_Tiempo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// Tables are created in dependency order. categoriagasto comes last because its foreign
            /// keys need areadatos and empresa to exist first.
            /// </summary>
            // Identity "1, 1" starts at 1 and adds 1 per insert, so the first rows get ids 1, 2,
            // 3.
            migrationBuilder.CreateTable(
                name: "areadatos",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    abreviacion = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    codigo = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    contratista = table.Column<bool>(type: "bit", nullable: false),
                    desactivado = table.Column<bool>(type: "bit", nullable: false),
                    fechaalta = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // A clustered key on a growing identity stores rows in id order, so new rows
                    // are added at the end.
                    table.PrimaryKey("PK_areadatos", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                });

            // empresa must be created before categoriagasto, which references its id.
            migrationBuilder.CreateTable(
                name: "empresa",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    apellidofiscal2 = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    apellidofiscal3 = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    bajalegal = table.Column<int>(type: "int", nullable: false),
                    bajatemporal = table.Column<int>(type: "int", nullable: false),
                    bancoref1 = table.Column<int>(type: "int", nullable: false),
                    bancoref2 = table.Column<int>(type: "int", nullable: false),
                    bancoref3 = table.Column<int>(type: "int", nullable: false),
                    bancoref4 = table.Column<int>(type: "int", nullable: false),
                    bancoref5 = table.Column<int>(type: "int", nullable: false),
                    bancoref6 = table.Column<int>(type: "int", nullable: false),
                    bancoref7 = table.Column<int>(type: "int", nullable: false),
                    cargarretenciones = table.Column<bool>(type: "bit", nullable: false),
                    desactivado = table.Column<bool>(type: "bit", nullable: false),
                    fechaalta = table.Column<int>(type: "int", nullable: false),
                    mostrarminimoapertura = table.Column<bool>(type: "bit", nullable: false),
                    nombre2 = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    nombre3 = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    prealta = table.Column<int>(type: "int", nullable: false),
                    retenciones = table.Column<bool>(type: "bit", nullable: false),
                    usarcaladomuelle = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_empresa", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                });

            // empresaID and areadatosID are non-nullable, so every category must point to an
            // existing company and data area.
            migrationBuilder.CreateTable(
                name: "categoriagasto",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    cuenta = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: false),
                    habilitadodevengo = table.Column<bool>(type: "bit", nullable: false),
                    desglosado = table.Column<bool>(type: "bit", nullable: false),
                    desactivado = table.Column<bool>(type: "bit", nullable: false),
                    areadatosID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Later migrations that change or drop this key must use this exact name.
                    table.PrimaryKey("PK_categoriagastos", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // With Restrict, deleting an area that still has categories fails. Delete or
                    // reassign those categories first.
                    table.ForeignKey(
                        name: "FK_categoriagasto_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // The same rule applies to companies: a company with categories cannot be
                    // deleted until they are removed.
                    table.ForeignKey(
                        name: "FK_categoriagasto_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            // SQL Server does not index foreign key columns on its own. This index speeds up
            // lookups by area and the reference check when an area is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_categoriagasto_areadatosID",
                table: "categoriagasto",
                column: "areadatosID");

            // This index does the same for lookups by company and company deletes.
            migrationBuilder.CreateIndex(
                name: "IX_categoriagasto_empresaID",
                table: "categoriagasto",
                column: "empresaID");

            /// <inheritdoc />
            // CkSync is a SQL Server rowversion that the server sets on every insert and update.
            // EF Core checks it as a concurrency token, so saving a row whose value has changed
            // since it was read throws DbUpdateConcurrencyException. CodiceAffare,
            // CondizioniDiPagamento and both AppUserId columns are required, so inserts must
            // supply them. Longer strings than 6, 25 or 40 characters are rejected. The datetime
            // columns start at 1753 and round to about 3 ms.
            migrationBuilder.CreateTable(
                name: "LineeMercoOpportunita",
                columns: table => new
                {
                    CodiceAffare = table.Column<string>(
                        type: "nvarchar(6)",
                        maxLength: 6,
                        nullable: false),
                    CondizioniDiPagamento = table.Column<string>(
                        type: "nvarchar(40)",
                        maxLength: 40,
                        nullable: false),
                    CodiceAffareCollegato = table.Column<string>(
                        type: "nvarchar(6)",
                        maxLength: 6,
                        nullable: true),
                    CkSync = table.Column<byte[]>(
                        type: "rowversion",
                        maxLength: 8,
                        rowVersion: true,
                        nullable: false,
                        fixedLength: true),
                    IdUtenteInserimento = table.Column<string>(
                        type: "nvarchar(25)",
                        maxLength: 25,
                        nullable: true),
                    DataInserimento = table.Column<DateTime>(
                        type: "datetime",
                        nullable: true),
                    IdOrganizationUnitUtenteInserimento = table.Column<string>(
                        type: "nvarchar(25)",
                        maxLength: 25,
                        nullable: true),
                    DataModifica = table.Column<DateTime>(
                        type: "datetime",
                        nullable: true),
                    Idutentemodifica = table.Column<int>(
                        type: "int",
                        nullable: true),
                    NoteAperturaCliente = table.Column<string>(
                        type: "nvarchar(max)",
                        nullable: true),
                    NoteChiusuraCliente = table.Column<string>(
                        type: "nvarchar(max)",
                        nullable: true),
                    NoteAperturaOperatore = table.Column<string>(
                        type: "nvarchar(max)",
                        nullable: true),
                    AppUserIdInserimento = table.Column<int>(
                        type: "int",
                        nullable: false),
                    AppUserIdModifica = table.Column<int>(
                        type: "int",
                        nullable: false)
                });

            /// <inheritdoc />
            // The foreign keys name dbo.areadatos and dbo.empresa, which this method does not
            // create, so both tables must already exist before Up runs.
            migrationBuilder.CreateTable(
                name: "proyeccionvacacion",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    areadatosID = table.Column<int>(type: "int", nullable: true),
                    colaborador = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    nombreEmpleado = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    año = table.Column<int>(type: "int", nullable: true),
                    mes = table.Column<int>(type: "int", nullable: true),
                    diasPendientes = table.Column<int>(type: "int", nullable: true),
                    diasPerderse = table.Column<int>(type: "int", nullable: true),
                    diasTomarPeriodo = table.Column<int>(type: "int", nullable: true),
                    diasTomados = table.Column<int>(type: "int", nullable: true),
                    diasComprados = table.Column<int>(type: "int", nullable: true),
                    valePagoCop = table.Column<long>(type: "bigint", nullable: true),
                    fechaUltimoCorte = table.Column<DateTime>(type: "datetime", nullable: true),
                    fechaAvisoCorte = table.Column<DateTime>(type: "datetime", nullable: true),
                    diasTomarAviso = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_proyeccionvacacion", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting an areadatos row fail while any projection still
                    // points at it. Rows with a null areadatosID are not checked.
                    table.ForeignKey(
                        name: "FK_proyeccionvacacion_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // Same rule for companies: a company cannot be deleted while projections refer
                    // to it.
                    table.ForeignKey(
                        name: "FK_proyeccionvacacion_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            // Identity "1, 1" starts ids at 1 and steps by 1, so the first three projects get ids
            // 1, 2 and 3.
            migrationBuilder.CreateTable(
                name: "proyecto",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    nombre = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    cliente = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    areadatosID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_proyecto", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Unlike the projection table, both links here are required. Every project
                    // needs an existing area and company, and neither can be deleted while a
                    // project refers to it.
                    table.ForeignKey(
                        name: "FK_proyecto_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_proyecto_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            // Nothing here makes grupodimalmacenamientoID unique, so one group can hold several
            // config rows.
            migrationBuilder.CreateTable(
                name: "artgrupodimalmacenamientoconfig",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    grupodimalmacenamientoID = table.Column<long>(type: "bigint", nullable: false),
                    serialDefecto = table.Column<int>(type: "int", nullable: false),
                    codigoLote = table.Column<int>(type: "int", nullable: false),
                    preferenteVentaOV = table.Column<bool>(type: "bit", nullable: false),
                    preferenteVentaFPV = table.Column<bool>(type: "bit", nullable: false),
                    preferenteVentaD = table.Column<bool>(type: "bit", nullable: false),
                    ignorarLoteVentasOV = table.Column<bool>(type: "bit", nullable: false),
                    ignorarLoteVentasFPV = table.Column<bool>(type: "bit", nullable: false),
                    ignorarLoteVentasD = table.Column<bool>(type: "bit", nullable: false),
                    preferenteCompras = table.Column<bool>(type: "bit", nullable: false),
                    ignorarLoteCompras = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupodimalmacenamientoconfig", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting an artgrupodimalmacenamiento row fail while any
                    // config row still points at it, so config rows must be removed first. The dbo
                    // parent table must already exist when this migration runs.
                    table.ForeignKey(
                        name: "FK_artgrupodimalmacenamientoconfig_artgrupodimalmacenamiento",
                        column: x => x.grupodimalmacenamientoID,
                        principalTable: "artgrupodimalmacenamiento",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "artgrupodimarticuloconfig",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    grupodimarticuloID = table.Column<long>(type: "bigint", nullable: false),
                    updateUser = table.Column<int>(type: "int", nullable: false),
                    createUser = table.Column<int>(type: "int", nullable: false),
                    controlSerie = table.Column<bool>(type: "bit", nullable: false),
                    controlLote = table.Column<bool>(type: "bit", nullable: false),
                    controlCaducidad = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupodimarticuloconfig", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Same rule as the storage table: the dbo.artgrupodimarticulo row cannot be
                    // deleted while config rows reference it.
                    table.ForeignKey(
                        name: "FK_artgrupodimarticuloconfig_artgrupodimarticulo",
                        column: x => x.grupodimarticuloID,
                        principalTable: "artgrupodimarticulo",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // Only id is unique, so the same company, article and group may appear in several
            // rows. The referenced dbo tables must already exist when this runs, or creating the
            // foreign keys fails.
            migrationBuilder.CreateTable(
                name: "artgrupodimarticuloarticulo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    articulobaseID = table.Column<long>(type: "bigint", nullable: false),
                    grupodimarticuloID = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    // With identity seed 1 and step 1, the first row gets id 1 and the next gets
                    // 2. New rows therefore land at the end of the clustered key.
                    table.PrimaryKey("PK_artgrupodimarticuloarticulo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means deleting a group, article or company that these rows still
                    // reference fails. Nothing cascades, so remove the link rows first.
                    table.ForeignKey(
                        name: "FK_artgrupodimarticuloarticulo_artgrupodimarticulo",
                        column: x => x.grupodimarticuloID,
                        principalSchema: "dbo",
                        principalTable: "artgrupodimarticulo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artgrupodimarticuloarticulo_articulobase",
                        column: x => x.articulobaseID,
                        principalSchema: "dbo",
                        principalTable: "articulobase",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID is int while the other keys are bigint, because each column's type
                    // must match the key of its principal table.
                    table.ForeignKey(
                        name: "FK_artgrupodimarticuloarticulo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // This table has the same shape and the same Restrict rules as the dimension group
            // link, but for tracking dimension groups.
            migrationBuilder.CreateTable(
                name: "artgrupodimseguimientoarticulo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    articulobaseID = table.Column<long>(type: "bigint", nullable: false),
                    grupodimseguimientoID = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupodimseguimientoarticulo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoarticulo_artgrupodimseguimiento",
                        column: x => x.grupodimseguimientoID,
                        principalSchema: "dbo",
                        principalTable: "artgrupodimseguimiento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoarticulo_articulobase",
                        column: x => x.articulobaseID,
                        principalSchema: "dbo",
                        principalTable: "articulobase",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoarticulo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Tipo is a plain int with no check on its values. The four dimension IDs are
            // nullable, and SQL Server skips foreign key checks on nulls, so a row may point at
            // any subset of style, size, configuration and colour.
            migrationBuilder.CreateTable(
                name: "artdimvariantearticulo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    articulobaseID = table.Column<long>(type: "bigint", nullable: false),
                    tipo = table.Column<int>(type: "int", nullable: false),
                    estiloID = table.Column<long>(type: "bigint", nullable: true),
                    tamanoID = table.Column<long>(type: "bigint", nullable: true),
                    configuracionID = table.Column<long>(type: "bigint", nullable: true),
                    colorID = table.Column<long>(type: "bigint", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artdimvariantearticulo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // A null colorID skips this check. A non-null value must exist in artcolor,
                    // and that colour cannot be deleted while it is referenced here.
                    table.ForeignKey(
                        name: "FK_artdimvariantearticulo_artcolor",
                        column: x => x.colorID,
                        principalSchema: "dbo",
                        principalTable: "artcolor",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artdimvariantearticulo_artconfiguracion",
                        column: x => x.configuracionID,
                        principalSchema: "dbo",
                        principalTable: "artconfiguracion",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artdimvariantearticulo_artestilo",
                        column: x => x.estiloID,
                        principalSchema: "dbo",
                        principalTable: "artestilo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Unlike the dimension columns, articulobaseID is required, so every variant
                    // row belongs to exactly one base article.
                    table.ForeignKey(
                        name: "FK_artdimvariantearticulo_articulobase",
                        column: x => x.articulobaseID,
                        principalSchema: "dbo",
                        principalTable: "articulobase",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artdimvariantearticulo_arttamano",
                        column: x => x.tamanoID,
                        principalSchema: "dbo",
                        principalTable: "arttamano",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // The dbo tables empresa, artvalor, atffactorconsumo and atfgrupoactivo must already
            // exist, or creating these foreign keys fails.
            migrationBuilder.CreateTable(
                name: "artvalortexto",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    texto = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artvalortexto", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict here and below means a company cannot be deleted while any of these
                    // rows reference it.
                    table.ForeignKey(
                        name: "FK_artvalortexto_empresaID",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The id is both the primary key and a foreign key to artvalor, and it is not
                    // an identity. Each row must reuse an existing artvalor id, so a value has at
                    // most one text. The artvalor row cannot be deleted while its text exists.
                    table.ForeignKey(
                        name: "FK_artvalortexto_valorID",
                        column: x => x.id,
                        principalSchema: "dbo",
                        principalTable: "artvalor",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // fecha is a date column, so any time part is dropped. The numeric(15,4) columns keep
            // 4 decimals and 11 integer digits, so the largest value is 99999999999.9999.
            migrationBuilder.CreateTable(
                name: "atfitfactorconsumo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    factorconsumoID = table.Column<long>(type: "bigint", nullable: false),
                    fecha = table.Column<DateTime>(type: "date", nullable: false),
                    importe = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    vidautilfiscal = table.Column<decimal>(type: "numeric(15,4)", nullable: false)
                },
                constraints: table =>
                {
                    // With no clustered annotation, SQL Server still clusters this primary key by
                    // default when the table has no other clustered index.
                    table.PrimaryKey("PK_atfitfactorconsumo", x => x.id);
                    table.ForeignKey(
                        name: "FK_atfitfactorconsumo_atffactorconsumo",
                        column: x => x.factorconsumoID,
                        principalSchema: "dbo",
                        principalTable: "atffactorconsumo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_atfitfactorconsumo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "atfperfilcontab",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    cod_perfilconta = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    den = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    grupoactivoID = table.Column<long>(type: "bigint", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_atfperfilcontab", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_atfperfilcontab_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // grupoactivoID is nullable, so a profile may have no asset group. The key is
                    // checked only when a value is set.
                    table.ForeignKey(
                        name: "FK_atfperfilcontab_grupoactivo",
                        column: x => x.grupoactivoID,
                        principalSchema: "dbo",
                        principalTable: "atfgrupoactivo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

        // SQL Server sets timeStamp on every write, and EF compares it on update to detect
        // concurrent edits.
        _ = migrationBuilder.CreateTable(
            name: "ctaimpuesto",
            columns: table => new
            {
                empresaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                porcentajeImpuesto = table.Column<decimal>(type: "numeric(6,2)", nullable: false),
                material = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                alias = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                nombre = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: true),
                timeStamp = table.Column<byte[]>(type: "rowversion", maxLength: 8, rowVersion: true, nullable: false, fixedLength: true),
                codigo = table.Column<int>(type: "int", nullable: false)
            },
            constraints: table =>
            {
                // The key doubles as the foreign key to cuenta, so each account has at most one
                // row here, and only existing accounts can have one.
                table.PrimaryKey("PK_ctaimpuesto", x => x.codigo)
                    .Annotation("SqlServer:Clustered", true);
                // Restrict blocks deleting an account while a row here refers to it, so this row
                // must be deleted first. cuenta must already exist in dbo.
                table.ForeignKey(
                    name: "FK_ctaimpuesto_cuenta",
                    column: x => x.codigo,
                    principalTable: "cuenta",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                // The same rule applies to companies: an empresa row cannot be deleted while a row
                // here references it.
                table.ForeignKey(
                    name: "FK_ctaimpuesto_empresa",
                    column: x => x.empresaID,
                    principalTable: "empresa",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
            });

        // The database generates codigo from 1 in steps of 1, so inserts must not supply it.
        _ = migrationBuilder.CreateTable(
            name: "impuesto",
            columns: table => new
            {
                codigo = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                cuenta = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                empresaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                impuestoCompra = table.Column<bool>(type: "bit", nullable: true),
                obligaciones = table.Column<int>(type: "int", nullable: false),
                naturaleza = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                fechaInicial = table.Column<DateTime>(type: "datetime", nullable: true),
                descripcion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                fechaFinal = table.Column<DateTime>(type: "datetime", nullable: true)
            });

            /// <inheritdoc />
            // numeric(8,2) holds at most 999999.99, so a debit or credit of 1000000.00 overflows.
            // The referenced dbo tables must already exist when this step runs.
            migrationBuilder.CreateTable(
                name: "extractobx",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    estado = table.Column<string>(type: "nvarchar(20)", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    areadatosID = table.Column<int>(type: "int", nullable: true),
                    serial = table.Column<string>(type: "nvarchar(20)", nullable: true),
                    cuentaID = table.Column<int>(type: "int", nullable: true),
                    debitos = table.Column<decimal>(type: "numeric(8,2)", nullable: false),
                    automatica = table.Column<bool>(type: "bit", nullable: false),
                    creditos = table.Column<decimal>(type: "numeric(8,2)", nullable: false),
                    rowversion = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Identity "1, 1" starts ids at 1 and adds 1 per row, and the clustered index
                    // is on this key.
                    table.PrimaryKey("PK_extractobx", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict blocks deleting an areadatos row while any statement row points to
                    // it. Rows with a null areadatosID point to none.
                    table.ForeignKey(
                        name: "FK_extractob_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Points at cuenta.codigo rather than an id column, so codigo must be the
                    // primary key of cuenta or carry a unique constraint, or creating this key
                    // fails.
                    table.ForeignKey(
                        name: "FK_extractob_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_extractob_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });

            // Here empresaID and distriactividadID are not nullable, so every value row needs both
            // parents. valoru is required, but valort may be null.
            migrationBuilder.CreateTable(
                name: "distriseparavalor",
                columns: table => new
                {
                    distriactividadID = table.Column<int>(type: "int", nullable: false),
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    estado = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    valoru = table.Column<decimal>(type: "numeric(8,2)", nullable: false),
                    automatica = table.Column<bool>(type: "bit", nullable: false),
                    valort = table.Column<decimal>(type: "numeric(8,2)", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_distriseparavalor", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means a distriactividad row cannot be deleted while value rows
                    // still reference it.
                    table.ForeignKey(
                        name: "FK_distriseparavalor_distriactividad",
                        column: x => x.distriactividadID,
                        principalSchema: "dbo",
                        principalTable: "distriactividad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_distriseparavalor_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });

            /// <inheritdoc />
            // No schema is given, so the table lands in the connection's default schema.
            migrationBuilder.CreateTable(
                name: "clasifidoc",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    diastimerecordatorioobligatorio = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    tiempoenviocorreoporvencer = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    enviarecordatorioobligatorio = table.Column<int>(type: "int", nullable: false),
                    horarioenviorecordatorio = table.Column<string>(type: "nvarchar(2000)", maxLength: 2000, nullable: true),
                    repetirrecordatorioobligatorio = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    procenegocioID = table.Column<int>(type: "int", nullable: true),
                    definicion = table.Column<string>(type: "nvarchar(4000)", maxLength: 4000, nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_clasifidoc", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // empresa is not created by this migration, so dbo.empresa must already exist.
                    // Restrict makes deleting a company fail while any classification still points
                    // to it.
                    table.ForeignKey(
                        name: "FK_clasifidoc_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The principal table is in the gd schema, not dbo. procenegocioID is
                    // nullable, so rows without a process escape this check. Deleting a process
                    // fails while rows still reference it.
                    table.ForeignKey(
                        name: "FK_clasifidoc_procenegocio",
                        column: x => x.procenegocioID,
                        principalSchema: "gd",
                        principalTable: "procenegocio",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // numeric(15,2) holds up to 13 integer digits and 2 decimals, so the largest reference
            // amount is 9999999999999.99.
            migrationBuilder.CreateTable(
                name: "presupuesto",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    presupuestomID = table.Column<int>(type: "int", nullable: false),
                    periodo = table.Column<DateTime>(type: "date", nullable: false),
                    ctlg = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    presupuestomReferencia = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    indiceInflacion = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    cuentaID = table.Column<int>(type: "int", nullable: true),
                    ccostoID = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_presupuesto", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // ccostoID and cuentaID are nullable, so a line may have no cost centre or
                    // account. Null values are not checked against the referenced table.
                    table.ForeignKey(
                        name: "FK_presupuesto_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_presupuesto_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_presupuesto_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a budget header also deletes its lines here. The other three keys
                    // use Restrict, so a referenced company, account or cost centre cannot be
                    // deleted while lines point at it.
                    table.ForeignKey(
                        name: "FK_presupuesto_presupuestom",
                        column: x => x.presupuestomID,
                        principalSchema: "dbo",
                        principalTable: "presupuestom",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Cascade);
                });

            /// <summary>
            /// Creates both tables. Their foreign keys name dbo tables, so those tables must already
            /// exist when this runs or the constraint statements fail.
            /// </summary>
            migrationBuilder.CreateTable("zona", table => new
            {
                codigo = table.Column<string>(type: "nvarchar(3)", nullable: false, maxLength: 3),
                empresaID = table.Column<string>(type: "nvarchar(50)", nullable: true, maxLength: 50),
                ccostoID = table.Column<string>(type: "nvarchar(6)", nullable: true, maxLength: 6),
                ts = table.Column<byte[]>(type: "rowversion", maxLength: 8, rowVersion: true, nullable: false, fixedLength: true),
                descripcion = table.Column<string>(type: "nvarchar(25)", nullable: true, maxLength: 25),
                fechaa = table.Column<DateTime>(type: "datetime", nullable: true),
                usuarioa = table.Column<string>(type: "nvarchar(25)", nullable: true, maxLength: 25),
                fecham = table.Column<DateTime>(type: "datetime", nullable: true),
                ecommerce = table.Column<int>(type: "int", nullable: false)
            },
            constraints: table =>
            {
                // Zone codes are at most 3 characters. The clustered key stores rows in code
                // order.
                table.PrimaryKey("PK_zona", x => x.codigo)
                    .Annotation("SqlServer:Clustered", true);
                // Restrict makes deleting a cost centre fail while any zone still references it.
                // The column is nullable, so a zone may have no cost centre at all.
                table.ForeignKey(
                    name: "FK_zona_ccosto",
                    column: x => x.ccostoID,
                    principalTable: "ccosto",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                // Same Restrict rule for companies. A null empresaID is not checked.
                table.ForeignKey(
                    name: "FK_zona_empresa",
                    column: x => x.empresaID,
                    principalTable: "empresa",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
            });

            // Each row links one base article to one attribute value for one company.
            migrationBuilder.CreateTable("artvaloratributoarticulobase", table => new
            {
                id = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                articulobaseID = table.Column<int>(type: "int", nullable: false),
                atributoID = table.Column<long>(type: "bigint", nullable: false),
                empresaID = table.Column<int>(type: "int", nullable: false),
                valorID = table.Column<int>(type: "int", nullable: false)
            },
            constraints: table =>
            {
                // Identity "1, 1" means the server assigns ids starting at 1 and adding 1 per
                // insert, so inserts must not supply id.
                table.PrimaryKey("PK_artvaloratributoarticulobase", x => x.id)
                    .Annotation("SqlServer:Clustered", true);
                table.ForeignKey(
                    name: "FK_artvaloratributoarticulobase_articulobase",
                    column: x => x.articulobaseID,
                    principalTable: "articulobase",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                // Restrict here and on the following keys blocks deleting an attribute, company or
                // value that is still linked.
                table.ForeignKey(
                    name: "FK_artvaloratributoarticulobase_atributoID",
                    column: x => x.atributoID,
                    principalTable: "artatributo",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_artvaloratributoarticulobase_empresaID",
                    column: x => x.empresaID,
                    principalTable: "empresa",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_artvaloratributoarticulobase_valorID",
                    column: x => x.valorID,
                    principalTable: "artvalor",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
            });

            /// <inheritdoc />
            migrationBuilder.CreateTable(
                name: "atfctasperfilcontab",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    perfilcontabID = table.Column<long>(type: "bigint", nullable: false),
                    grupoactivoID = table.Column<int>(type: "int", nullable: false),
                    cuentaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    cuentacontrapartidaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    activoID = table.Column<long>(type: "bigint", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_atfctasperfilcontab", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_atfctasperfilcontab_atfgrupoactivo",
                        column: x => x.grupoactivoID,
                        principalSchema: "dbo",
                        principalTable: "atfgrupoactivo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_atfctasperfilcontab_atfperfilcontab",
                        column: x => x.perfilcontabID,
                        principalSchema: "dbo",
                        principalTable: "atfperfilcontab",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_atfctasperfilcontab_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_atfctasperfilcontab_cuentacontrap",
                        column: x => x.cuentacontrapartidaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_atfctasperfilcontab_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "itconcilia",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    extractoID = table.Column<int>(type: "int", nullable: false),
                    areadatosID = table.Column<int>(type: "int", nullable: false),
                    vendedorID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itconcilia", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_itconcilia_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itconcilia_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itconcilia_idextractoID",
                        column: x => x.extractoID,
                        principalSchema: "dbo",
                        principalTable: "extractob",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// The referenced dbo tables must already exist before this runs.
            /// </summary>
            // Text columns are varbinary, so limits count bytes, not characters: 128 for
            // descripcion, 16 per account field. _guid gets newid() when an insert omits it.
            migrationBuilder.CreateTable(
                name: "tarica",
                columns: table => new
                {
                    codigo = table.Column<int>(type: "int", nullable: false),
                    descripcion = table.Column<byte[]>(type: "varbinary(128)", maxLength: 128, nullable: false),
                    porcentaje = table.Column<decimal>(type: "decimal(5,3)", precision: 5, scale: 3, nullable: false),
                    ctareticaID = table.Column<int>(type: "int", nullable: true),
                    impuestoID = table.Column<int>(type: "int", nullable: true),
                    cuenta = table.Column<byte[]>(type: "varbinary(16)", maxLength: 16, nullable: true),
                    cuentaretica = table.Column<byte[]>(type: "varbinary(16)", maxLength: 16, nullable: true),
                    codigoAFIP = table.Column<int>(type: "int", nullable: false),
                    nrocuenta = table.Column<byte[]>(type: "varbinary(16)", maxLength: 16, nullable: false),
                    nrocuentaretica = table.Column<byte[]>(type: "varbinary(16)", maxLength: 16, nullable: false),
                    tarbombID = table.Column<int>(type: "int", nullable: false, comment: "Referencia a  combustible si la retencion es de combustible"),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    TStamp = table.Column<string>(type: "nvarchar(max)", maxLength: 4000, nullable: true),
                    USUARIO = table.Column<byte[]>(type: "varbinary(64)", maxLength: 64, nullable: true),
                    EstacionTrabajo = table.Column<byte[]>(type: "varbinary(64)", maxLength: 64, nullable: true),
                    _guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false, defaultValueSql: "(newid())")
                },
                constraints: table =>
                {
                    // codigo has no identity setting, so each code is supplied on insert and a
                    // duplicate is rejected. Rows are clustered by code.
                    table.PrimaryKey("PK_tarica", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // All four links use Restrict: deleting a referenced row fails while a rate
                    // points to it. A null ctareticaID is not checked.
                    table.ForeignKey(
                        name: "FK_tarica_ctareticaID",
                        column: x => x.ctareticaID,
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_tarica_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // A null impuestoID leaves the rate without a tax.
                    table.ForeignKey(
                        name: "FK_tarica_imptoimpuesto",
                        column: x => x.impuestoID,
                        principalTable: "imptoimpuesto",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // tarbombID is not nullable, so every rate must point to an existing tarbomb
                    // codigo; this delete rule then blocks removing that fuel entry while any rate
                    // still uses it.
                    table.ForeignKey(
                        name: "FK_tarica_tarbomb",
                        column: x => x.tarbombID,
                        principalTable: "tarbomb",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });

            // This table must be created before the detail table, because the detail table's
            // foreign key references it.
            migrationBuilder.CreateTable(
                name: "acta_acuerdo",
                columns: table => new
                {
                    id_sucursal = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    id_acta_acuerdo = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    id_numeracion = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: true),
                    id_estado_actual = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    neto = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    rowversion = table.Column<byte[]>(type: "rowversion", rowVersion: true, fixedLength: true, maxLength: 8, nullable: false),
                    fecha_registracion = table.Column<DateTime>(type: "datetime", nullable: true),
                    usuario_registracion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    fecha_modificacion = table.Column<DateTime>(type: "datetime", nullable: true),
                    usuario_modificacion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    id_tipo_acuerdo = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    importado = table.Column<bool>(type: "bit", nullable: false),
                    id_concepto_contable = table.Column<int>(type: "int", nullable: false),
                    id_vendedor = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true)
                },
                constraints: table =>
                {
                    // The key is branch plus agreement id, so the same agreement id may repeat
                    // across branches. SQL Server sets rowversion on every write, and EF Core
                    // compares it on update to reject stale concurrent edits.
                    table.PrimaryKey("PK_acta_acuerdo", x => new { x.id_sucursal, x.id_acta_acuerdo });
                });

            migrationBuilder.CreateTable(
                name: "acta_acuerdo_detalle",
                columns: table => new
                {
                    id_sucursal = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    id_acta_acuerdo = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    nro_item = table.Column<int>(type: "int", nullable: false),

                },
                constraints: table =>
                {
                    // nro_item only has to be unique within one agreement of one branch.
                    table.PrimaryKey("PK_acta_acuerdo_detalle", x => new { x.id_sucursal, x.id_acta_acuerdo, x.nro_item });
                    // Restrict means an agreement row that still has detail lines cannot be
                    // deleted, so its detail lines must be removed first.
                    table.ForeignKey(
                        name: "FK_acta_acuerdo_detalle_acta_acuerdo_id_sucursal_id_acta_acuerdo",
                        columns: x => new { x.id_sucursal, x.id_acta_acuerdo },
                        principalTable: "acta_acuerdo",
                        principalColumns: new[] { "id_sucursal", "id_acta_acuerdo" },
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// Up expects dbo.cuenta, dbo.empresa, dbo.tarete and dbo.niiftaxonomia to exist already,
            /// because SQL Server rejects a foreign key to a table that isn't there.
            /// </summary>
            // Every link in concepto is nullable, so a concept may stand alone; a null key is not
            // checked against its principal table.
            migrationBuilder.CreateTable(
                name: "concepto",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    codigo = table.Column<int>(type: "int", nullable: false),
                    codigo_texto = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    nombre = table.Column<string>(type: "int", nullable: false),
                    cuentaID = table.Column<int>(type: "int", nullable: true),
                    tareteID = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    cuenta2ID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // The clustered key is codigo, so codigo must be unique and non-null, and rows
                    // are stored in codigo order.
                    table.PrimaryKey("PK_concepto", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_concepto_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This is a second, separately named link to cuenta, so one concept can point
                    // at two accounts.
                    table.ForeignKey(
                        name: "FK_concepto_cuenta2",
                        column: x => x.cuenta2ID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_concepto_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_concepto_tarete",
                        column: x => x.tareteID,
                        principalSchema: "dbo",
                        principalTable: "tarete",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each mapping needs a company, an account and a taxonomy entry, since all three keys
            // are non-null.
            migrationBuilder.CreateTable(
                name: "niifcuentamapxbrl",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    cuentaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    taxonomiaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The identity seed and step of 1, 1 give row ids 1, 2, 3 and so on.
                    table.PrimaryKey("PK_niifcuentamapxbrl", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // With Restrict, deleting a cuenta row fails while any mapping still refers to
                    // it. The same holds for empresa and niiftaxonomia.
                    table.ForeignKey(
                        name: "FK_niifcuentamapxbrl_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_niifcuentamapxbrl_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_niifcuentamapxbrl_niiftaxonomia",
                        column: x => x.taxonomiaID,
                        principalSchema: "dbo",
                        principalTable: "niiftaxonomia",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // The filtro column is a rowversion. SQL Server sets it on every insert and update, so
            // the application never writes it. EF Core compares it on save to detect concurrent
            // edits.
            migrationBuilder.CreateTable(
                name: "ctl_filtros",
                columns: table => new
                {
                    estafiltro = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: false),
                    formulario = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    cia = table.Column<string>(type: "nvarchar(5)", maxLength: 5, nullable: true),
                    usu = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    fijo = table.Column<bool>(type: "bit", nullable: true),
                    lgttabla = table.Column<decimal>(type: "numeric(6,0)", nullable: true),
                    filtro = table.Column<byte[]>(type: "rowversion", rowVersion: true, fixedLength: true, maxLength: 8, nullable: false),
                    hcu = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    hfc = table.Column<DateTime>(type: "datetime", nullable: true),
                    hcm = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    hfm = table.Column<DateTime>(type: "datetime", nullable: true),
                    hcr = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    hoc = table.Column<int>(type: "int", nullable: false),
                    hoe = table.Column<int>(type: "int", nullable: false),
                    hom = table.Column<int>(type: "int", nullable: false),
                    ickey = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    // Only ickey is keyed. Nothing here stops two rows from sharing the same
                    // estafiltro, formulario, cia and usu.
                    table.PrimaryKey("PK_ctl_filtros", x => x.ickey);
                });

            migrationBuilder.CreateTable(
                name: "ciudad",
                columns: table => new
                {
                    codigo = table.Column<string>(nullable: false),
                    ciudadID = table.Column<string>(nullable: true),
                    dptoID = table.Column<string>(nullable: true),
                    empresaID = table.Column<int>(nullable: true)
                },
				constraints: table =>
				{
					// Rows are stored in codigo order.
					table.PrimaryKey("PK_ciudad", x => x.codigo)
						.Annotation("SqlServer:Clustered", true);
					// Self-reference: a null ciudadID means the row has no parent, and Restrict
					// blocks deleting a city while any row still points to it.
					table.ForeignKey(
						name: "FK_ciudad_corregim",
						column: x => x.ciudadID,
						principalTable: "ciudad",
						principalColumn: "codigo",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					// dbo.dpto and dbo.empresa must already exist when Up runs, or creating these
					// constraints fails.
					table.ForeignKey(
						name: "FK_ciudad_dpto",
						column: x => x.dptoID,
						principalTable: "dpto",
						principalColumn: "codigo",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					table.ForeignKey(
						name: "FK_ciudad_empresa",
						column: x => x.empresaID,
						principalTable: "empresa",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
				});

            /// <inheritdoc />
        // No schema is given, so the table goes into the connection's default schema. Both
        // principal tables must already exist. archivoID is a required text code of up to 10
        // characters, separate from the identity key.
        migrationBuilder.CreateTable(
            "archivo",
            table => new
            {
                id = table.Column<int>("int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                archivoID = table.Column<string>("nvarchar(10)", maxLength: 10,
                    nullable: false),
                nombre = table.Column<string>("nvarchar(2000)", maxLength: 2000,
                    nullable: false),
                tamano = table.Column<int>("int", nullable: false),
                clasifidocID = table.Column<int>("int", nullable: false),
                subclaveID = table.Column<string>("nvarchar(20)", maxLength: 20,
                    nullable: true),
                ref1 = table.Column<string>("nvarchar(20)", maxLength: 20,
                    nullable: true),
                ref2 = table.Column<string>("nvarchar(4000)", maxLength: 4000,
                    nullable: true),
                ref3 = table.Column<string>("nvarchar(4000)", maxLength: 4000,
                    nullable: true),
                enviadoMovil = table.Column<bool>("bit", nullable: false),
                fechaEnvioMovil = table.Column<DateTime>("datetime", nullable: true),
                usuarioEnvioMovil = table.Column<string>("nvarchar(25)",
                    maxLength: 25, nullable: true),
                fechaModMovil = table.Column<DateTime>("datetime", nullable: true),
                usuarioModMovil = table.Column<string>("nvarchar(25)",
                    maxLength: 25, nullable: true),
                empresaID = table.Column<int>("int", nullable: false)
            },
            constraints: table =>
            {
                // The clustered key is the identity id, so new rows are appended in insertion
                // order.
                table.PrimaryKey("PK_archivo", x => x.id)
                    .Annotation("SqlServer:Clustered", true);
                // Restrict blocks deleting a gd.clasifidoc row while any file still references it.
                // The column is non-nullable, so every file needs a classification.
                table.ForeignKey(
                    "FK_archivo_clasifidoc",
                    x => x.clasifidocID,
                    "clasifidoc",
                    "id",
                    principalSchema: "gd",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
                // Every file must belong to a dbo.empresa row, and that company cannot be deleted
                // while files point to it.
                table.ForeignKey(
                    "FK_archivo_empresa",
                    x => x.empresaID,
                    "empresa",
                    "id",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
            });

            /// <inheritdoc />
            // The new table takes the connection's default schema, but every foreign key below
            // names dbo, including the self-reference to articulo. The default schema must
            // therefore be dbo, and articulobase, arttipocaducidad, ccosto, cuenta, empresa,
            // grupo, grupoctas, linea, marca, tarete and tariva must already exist there.
            // Otherwise this step fails as a whole.
            migrationBuilder.CreateTable(
                name: "articulo",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: false),
                    descripcionalterna = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    archivado = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    bloqueado = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    lineaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    categoriaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    grupoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    subgrupoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    codigobarras1 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    codigobarras2 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    serie = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    unidadmedidaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    eq = table.Column<decimal>(type: "decimal(16,8)", nullable: false, defaultValueSql: "((1))"),
                    tariprecio = table.Column<string>(type: "nchar(4)", fixedLength: true, maxLength: 4, nullable: true, defaultValueSql: "((1))"),
                    tariva = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((1))"),
                    riva = table.Column<decimal>(type: "decimal(16,8)", nullable: false, defaultValueSql: "((0))"),
                    tasaiva = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    imp1 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    alic = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    imp2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    imp3 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    alic2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    imp5 = table.Column<decimal>(type: "decimal(16,8)", nullable: false, defaultValueSql: "((1))"),
                    unidadmedidaID2 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    unidadmedidaID3 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    eq2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((1))"),
                    eq3 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((1))"),
                    fecharegsistema = table.Column<DateTime>(type: "datetime", nullable: false, defaultValueSql: "(getdate())"),
                    id = table.Column<decimal>(type: "decimal(13,0)", nullable: false, defaultValueSql: "((0))"),
                    ts = table.Column<byte[]>(type: "rowversion", nullable: false)
                        .Annotation("SqlServer:IsRowVersion", true),
                    cantempaque = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((1))"),
                    metodo = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((1))"),
                    productoR = table.Column<decimal>(type: "decimal(18,8)", nullable: true),
                    productoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    marcaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    oitdescitemo = table.Column<decimal>(type: "decimal(18,8)", nullable: true, defaultValueSql: "((0))"),
                    precisiondecimal = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((4))"),
                    precisiondecimalcantidad = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((4))"),
                    imp6 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precisiondecimalprecio = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((2))"),
                    tipocaducidadID = table.Column<decimal>(type: "decimal(18,8)", nullable: true),
                    tareterentaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    requierealquiler = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    categoriaclaseID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    grupoctasID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    oitdescitemoo = table.Column<decimal>(type: "decimal(18,8)", nullable: true, defaultValueSql: "((0))"),
                    imp5o = table.Column<decimal>(type: "decimal(16,8)", nullable: false, defaultValueSql: "((1))"),
                    hispanosiefactura = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((1))"),
                    maximo = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    minimo = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    puntoreorden = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    leadtime = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    inventario = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((1))"),
                    PuntoVentaOpciones = table.Column<char>(type: "nchar(20)", fixedLength: true, maxLength: 20, nullable: true),
                    DescuentoPuntoVentaMaximo = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    DescuentoPuntoVentaEscritura = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    IoDepartamentoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    IoCategoriaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    PuntoVentaCantidades = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    preparableSICPOS = table.Column<bool>(type: "bit", nullable: false, defaultValueSql: "((0))"),
                    EstatusId = table.Column<int>(type: "int", nullable: false, defaultValueSql: "((0))"),
                    srcnvo = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    pulgadas = table.Column<decimal>(type: "decimal(18,8)", nullable: true, defaultValueSql: "((0))"),
                    imliegueneral = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    articulobaseID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    comision = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comision2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    ctahabientes = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctapasivos = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaingresos = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaingresos2 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaeventualidades = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctareintegros = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctadescuentos = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctapendientes = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaanotaciones = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctacostos = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctapor = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctainvInvent = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctainvDefectuoso = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctainvInventExento = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctainvDefectuosoExento = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctainvExenta = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaorden = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaajuste = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaentrada = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctasalida = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaarcada = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaarcCantidad = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaarcPrecio = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaarcDif = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaarcGasto = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaarcComision = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctarenta = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctarentaxcobrar = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ccostoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    costoactual = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    origendemanda = table.Column<char>(type: "nchar(2)", fixedLength: true, maxLength: 2, nullable: true),
                    TrabajaPorCorte = table.Column<bool>(type: "bit", nullable: false, defaultValueSql: "((0))"),
                    existencia = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    existenciapeps = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    existencia2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    promediopond = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    promediopondproveebase = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    ultcosprom = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio1 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio11 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi1 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio12 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio3 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio13 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi3 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio4 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio14 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi4 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio5 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio15 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi5 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio6 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio16 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi6 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio7 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio17 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi7 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio8 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio18 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi8 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio9 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio19 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi9 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio10 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio20 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi10 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    ArchivosAdjuntos = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    ctainvenID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    empresaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    tarivaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true)
                },
                constraints: table =>
                {
                    // codigo is the clustered key, so rows are stored in codigo order and each
                    // code must be unique and non-null. Codes inserted out of order split pages.
                    // Every column that references an item, such as productoID, must match
                    // nvarchar(20).
                    table.PrimaryKey("PK_articulo", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // articulobaseID refers to articulobase.id rather than a codigo column. The
                    // referenced id must be nvarchar(20) for this constraint to be created. A null
                    // leaves the item without a base.
                    table.ForeignKey(
                        name: "FK_articulo_articulobase",
                        column: x => x.articulobaseID,
                        principalSchema: "dbo",
                        principalTable: "articulobase",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // tipocaducidadID is declared decimal(18,8). SQL Server accepts this
                    // constraint only if arttipocaducidad.id has exactly that type. A null here
                    // skips the check.
                    table.ForeignKey(
                        name: "FK_articulo_arttipocaducidad",
                        column: x => x.tipocaducidadID,
                        principalSchema: "dbo",
                        principalTable: "arttipocaducidad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // ccostoID is optional. When it is set, it must match a ccosto.codigo, and
                    // that cost centre cannot be deleted while it is referenced here.
                    table.ForeignKey(
                        name: "FK_articulo_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Of all the cta* account columns, only ctainvenID is checked against
                    // cuenta.codigo. The others accept any text up to 20 characters. A cuenta row
                    // cannot be deleted while an item uses it in ctainvenID.
                    table.ForeignKey(
                        name: "FK_articulo_cuenta",
                        column: x => x.ctainvenID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID links to empresa.id, and a null is allowed. An empresa row cannot
                    // be deleted while any item still refers to it.
                    table.ForeignKey(
                        name: "FK_articulo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Of the grouping columns, only grupoID is constrained. categoriaID,
                    // subgrupoID and categoriaclaseID take any value. A grupo row in use by an
                    // item cannot be deleted.
                    table.ForeignKey(
                        name: "FK_articulo_grupo",
                        column: x => x.grupoID,
                        principalSchema: "dbo",
                        principalTable: "grupo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // grupoctasID links to grupoctas.id, and a null is allowed. With Restrict, the
                    // grupoctas row must first be detached from every item before it can be
                    // deleted.
                    table.ForeignKey(
                        name: "FK_articulo_grupoctas",
                        column: x => x.grupoctasID,
                        principalSchema: "dbo",
                        principalTable: "grupoctas",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // lineaID is the only required link, so every item needs an existing linea row
                    // when it is written. A linea row cannot be deleted while any item still uses
                    // it.
                    table.ForeignKey(
                        name: "FK_articulo_linea",
                        column: x => x.lineaID,
                        principalSchema: "dbo",
                        principalTable: "linea",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // marcaID is optional. When it is set, it must match marca.codigo, and a brand
                    // in use by any item cannot be deleted.
                    table.ForeignKey(
                        name: "FK_articulo_marca",
                        column: x => x.marcaID,
                        principalSchema: "dbo",
                        principalTable: "marca",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // The item table references itself: productoID must name an existing
                    // articulo.codigo or be null. Because the action is Restrict, an item cannot
                    // be deleted while another item points at it through productoID. Load a parent
                    // before its children, or insert children with a null productoID and fill it
                    // in afterwards.
                    table.ForeignKey(
                        name: "FK_articulo_producto",
                        column: x => x.productoID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // tareterentaID is checked against the codigo of the dbo.tarete table.
                    // Deleting that tarete row is refused while an item points at it.
                    table.ForeignKey(
                        name: "FK_articulo_tareterenta",
                        column: x => x.tareterentaID,
                        principalSchema: "dbo",
                        principalTable: "tarete",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This constraint checks only the text code in tarivaID against tariva.codigo.
                    // The numeric tariva and tasaiva columns are not linked to any table.
                    table.ForeignKey(
                        name: "FK_articulo_tariva",
                        column: x => x.tarivaID,
                        principalSchema: "dbo",
                        principalTable: "tariva",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });

            // The referenced dbo tables must already exist when this runs, or creating the foreign
            // keys fails.
            migrationBuilder.CreateTable(
               name: "ctasingredevIt",
               columns: table => new
               {
                   id = table.Column<int>(type: "int", nullable: false)
                       .Annotation("SqlServer:Identity", "1, 1"),
                   empresaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                   tarivaID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                   ctaingreID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                   ctadevvenID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                   grupoctasID = table.Column<int>(type: "int", nullable: false),
                   fechaalta = table.Column<DateTime>(type: "datetime", nullable: false)
               },
               constraints: table =>
               {
                   // Identity "1, 1" numbers rows from 1 in steps of 1.
                   table.PrimaryKey("PK_ctasingredevIt", x => x.id)
                       .Annotation("SqlServer:Clustered", true);
                   // empresaID is nullable, so a row may have no company and the key is checked
                   // only when a value is set; Restrict refuses to delete a company still
                   // referenced here.
                   table.ForeignKey(
                       name: "FK_ctasingredev_empresa",
                       column: x => x.empresaID,
                       principalSchema: "dbo",
                       principalTable: "empresa",
                       principalColumn: "id",
                       onDelete: ReferentialAction.Restrict);
                   table.ForeignKey(
                       name: "FK_ctasingredev_grupoctas",
                       column: x => x.grupoctasID,
                       principalSchema: "dbo",
                       principalTable: "grupoctas",
                       principalColumn: "id",
                       onDelete: ReferentialAction.Restrict);
                   // Both account columns point to cuenta.codigo and are required, so each row
                   // must name an existing returns account and an existing income account.
                   table.ForeignKey(
                       name: "FK_ctasingredevIt_ctadevvenID",
                       column: x => x.ctadevvenID,
                       principalSchema: "dbo",
                       principalTable: "cuenta",
                       principalColumn: "codigo",
                       onDelete: ReferentialAction.Restrict);
                   table.ForeignKey(
                       name: "FK_ctasingredevIt_ctaingreID",
                       column: x => x.ctaingreID,
                       principalSchema: "dbo",
                       principalTable: "cuenta",
                       principalColumn: "codigo",
                       onDelete: ReferentialAction.Restrict);
                   // tarivaID is also nullable, so a row may carry no tax rate.
                   table.ForeignKey(
                       name: "FK_ctasingredevIt_tarivaID",
                       column: x => x.tarivaID,
                       principalSchema: "dbo",
                       principalTable: "tariva",
                       principalColumn: "codigo",
                       onDelete: ReferentialAction.Restrict);
               });

            /// <inheritdoc />
            // dbo.articulo, dbo.grupoctas, dbo.arttag and dbo.empresa must already exist. This
            // migration creates only the two dependent tables, and each foreign key fails if its
            // principal table is absent.
            migrationBuilder.CreateTable(
                name: "artgrupoctasvigencia",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    monedaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: false),
                    fechaVigenciaDesde = table.Column<DateTime>(type: "datetime", nullable: false),
                    fechaVigenciaHasta = table.Column<DateTime>(type: "datetime", nullable: false),
                    grupoctasID = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    fechaGrabacion = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupoctasvigencia", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting an articulo fail while any validity row still refers
                    // to it, so these rows must be removed first.
                    table.ForeignKey(
                        name: "FK_artgrupoctasvigencia_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // grupoctasID is nullable, so a row may have no account group, and SQL Server
                    // checks this key only for rows where it is set.
                    table.ForeignKey(
                        name: "FK_artgrupoctasvigencia_grupoctas",
                        column: x => x.grupoctasID,
                        principalSchema: "dbo",
                        principalTable: "grupoctas",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "articuloarttag",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    arttagID = table.Column<int>(type: "int", nullable: false),
                    articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    fechaGrabacion = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_articuloarttag", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // SQL Server requires a foreign key column to match the type and length of the
                    // column it references. articuloID must therefore stay nvarchar(35) in both
                    // tables to match codigo.
                    table.ForeignKey(
                        name: "FK_articuloarttag_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_articuloarttag_arttag",
                        column: x => x.arttagID,
                        principalSchema: "dbo",
                        principalTable: "arttag",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict likewise blocks deleting a tag or company that still has links
                    // here.
                    table.ForeignKey(
                        name: "FK_articuloarttag_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// Creates both tables. The principal tables areadatos, articulo, empresa and
            /// favrecurrplantilla must already exist in dbo, or adding the foreign keys fails.
            /// </summary>
            // Identity(1,1) numbers rows 1, 2, 3 and so on. cantidad is numeric(15,4), so it holds
            // up to 11 whole and 4 decimal digits, as in 12345678901.2345. Costo is numeric(15,2),
            // which allows 13 whole digits and 2 decimals.
            migrationBuilder.CreateTable(
                name: "costoart",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    NroSuc = table.Column<int>(type: "int", nullable: false),
                    Articulo = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    cantidad = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    Costo = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    comentario = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    areadatosID = table.Column<int>(type: "int", nullable: false),
                    articuloID = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The clustered primary key keeps rows stored in id order.
                    table.PrimaryKey("PK_costoart", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict refuses to delete a data area while any costoart row still points
                    // to it. Cascade copies a changed area id into those rows.
                    table.ForeignKey(
                        name: "FK_costoart_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_costoart_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_costoart_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.Cascade);
                });

            // Each detail line belongs to one recurring template through favrecurrplantillaID.
            migrationBuilder.CreateTable(
                name: "favrecurrplantilladetalle",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    favrecurrplantillaID = table.Column<int>(type: "int", nullable: false),
                    articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    cantidad = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    precio = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    recursoID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_favrecurrplantilladetalle", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_favrecurrplantilladetalle_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.Cascade);
                    // A template that still has detail lines can't be deleted. Its lines must be
                    // removed first.
                    table.ForeignKey(
                        name: "FK_favrecurrplantilladetalle_favrecurrplantilla",
                        column: x => x.favrecurrplantillaID,
                        principalSchema: "dbo",
                        principalTable: "favrecurrplantilla",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.Cascade);
                    // recursoID also points at articulo.codigo. Because the column is nullable, a
                    // line with no resource skips this check.
                    table.ForeignKey(
                        name: "FK_favrecurrplantilladetalle_recurso",
                        column: x => x.recursoID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.Cascade);
                });

            /// <inheritdoc />
            // None of these three tables references another, so their order here does not matter.
            // Every principal table named in the foreign keys must already exist in dbo, or
            // creating the constraint fails.
            migrationBuilder.CreateTable(
                name: "gsobjetoservicio",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    nombre = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    imagen = table.Column<byte[]>(type: "image", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    grupoobjetoservicioID = table.Column<int>(type: "int", nullable: false),
                    articuloID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The identity "1, 1" starts ids at 1 and steps by 1, so the first row gets 1
                    // and the second gets 2.
                    table.PrimaryKey("PK_gsobjetoservicio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // This key points at articulo.codigo, not an id column, so codigo must be a
                    // primary or unique key of type int. The same holds for the articulo keys of
                    // the other two tables.
                    table.ForeignKey(
                        name: "FK_gsobjetoservicio_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict means deleting an empresa row that still has gsobjetoservicio rows
                    // fails instead of cascading. Dependent rows must be removed first, and the
                    // same rule applies to every foreign key here.
                    table.ForeignKey(
                        name: "FK_gsobjetoservicio_empresaID",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsobjetoservicio_gsgrupoobjetoservicio",
                        column: x => x.grupoobjetoservicioID,
                        principalSchema: "dbo",
                        principalTable: "gsgrupoobjetoservicio",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // imagen is required in this table but nullable in gsobjetoservicio, so every row
            // inserted here must carry image bytes.
            migrationBuilder.CreateTable(
                name: "imagenarticulo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    articuloID = table.Column<int>(type: "int", nullable: false),
                    color = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    imagen = table.Column<byte[]>(type: "image", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_imagenarticulo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_imagenarticulo_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_imagenarticulo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Unlike the other two tables, id here is bigint, so its identity can grow past the
            // int limit of 2147483647.
            migrationBuilder.CreateTable(
                name: "inventdimcombinacion",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    articuloID = table.Column<int>(type: "int", nullable: false),
                    codigo = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    inventdimID = table.Column<long>(type: "bigint", nullable: false),
                    articulobasevarianteID = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_inventdimcombinacion", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_inventdimcombinacion_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // articulobasevarianteID is bigint to match articulobase.id. If only one
                    // side's type changes, the constraint no longer matches.
                    table.ForeignKey(
                        name: "FK_inventdimcombinacion_articulobase",
                        column: x => x.articulobasevarianteID,
                        principalSchema: "dbo",
                        principalTable: "articulobase",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_inventdimcombinacion_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_inventdimcombinacion_inventdim",
                        column: x => x.inventdimID,
                        principalSchema: "dbo",
                        principalTable: "inventdim",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            #region Methods
            // The database assigns id_movimiento, starting at 1 and stepping by 1.
            // imp_retenido_ape is numeric(12,0), so it holds whole values of up to 12 digits with
            // no decimal places. SQL Server rejects strings longer than their nvarchar length on
            // insert.
            migrationBuilder.CreateTable(
                name: "_bletRecirosMedicos",
                columns: table => new
                {
                    id_movimiento = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    motivoref = table.Column<bool>(type: "bit", nullable: false),
                    imp_retenido_ape = table.Column<decimal>(type: "numeric(12,0)", nullable: false),
                    id_movimiento_operacion = table.Column<int>(type: "int", nullable: false),
                    cod_mov = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    fecha_mod = table.Column<DateTime>(type: "datetime", nullable: true),
                    fecha_alta = table.Column<DateTime>(type: "datetime", nullable: true),
                    cod_ope = table.Column<string>(type: "nvarchar(7)", maxLength: 7, nullable: true),
                    cod_suc = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    cod_suc_ope = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    cod_tmon = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    usuario_mod = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    id_tipo_aplicacion = table.Column<int>(type: "int", nullable: false)
                });

            // Non-unique index on the identity column. The table name here must match the one
            // created above.
            migrationBuilder.CreateIndex(
                name: "IX_Index1-_bletRecirosMedicos",
                table: "_bletRecirosMedicos",
                columns: new[] { "id_movimiento" });
            #endregion

            /// <inheritdoc />
            // dbo exists by default in SQL Server, so this only creates it when missing.
            migrationBuilder.EnsureSchema(
                name: "dbo");

            // Every reference column is nullable, and SQL Server skips the foreign-key check for a
            // null value, so a rule may leave any of these dimensions unset. Each principal table
            // must already exist in dbo when this runs, or creating the table fails. id is an
            // identity starting at 1 and stepping by 1, so inserts must leave its value to the
            // database.
            migrationBuilder.CreateTable(
                name: "reglapuntos",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    empresaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    grupoID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    grupoterID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    lineaID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    marcaID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    planfidelizaID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    fechaultmod = table.Column<DateTime>(type: "datetime", nullable: true),
                    usuarioultmod = table.Column<int>(type: "int", nullable: true),
                    estadoSincro = table.Column<int>(type: "int", nullable: true),
                    fechaultsincro = table.Column<DateTime>(type: "datetime", nullable: true),
                    registroPendiente = table.Column<bool>(type: "bit", nullable: true),
                    accion = table.Column<int>(type: "int", nullable: true),
                    companyId = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    version = table.Column<int>(type: "int", nullable: true),
                    fechahorasincro = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    // The clustered index is on the identity id, so new rows append in key order,
                    // and the table can hold no other clustered index.
                    table.PrimaryKey("PK_reglapuntos", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes SQL Server reject deleting an article whose codigo is still
                    // referenced here, so the rule row must be removed or repointed first. The
                    // same holds for every key below.
                    table.ForeignKey(
                        name: "FK_reglapuntos_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Unlike the other keys, this one targets empresa.id rather than a codigo
                    // column.
                    table.ForeignKey(
                        name: "FK_reglapuntos_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_reglapuntos_grupo",
                        column: x => x.grupoID,
                        principalSchema: "dbo",
                        principalTable: "grupo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_reglapuntos_grupoter",
                        column: x => x.grupoterID,
                        principalSchema: "dbo",
                        principalTable: "grupoter",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_reglapuntos_linea",
                        column: x => x.lineaID,
                        principalSchema: "dbo",
                        principalTable: "linea",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_reglapuntos_marca",
                        column: x => x.marcaID,
                        principalSchema: "dbo",
                        principalTable: "marca",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_reglapuntos_planfideliza",
                        column: x => x.planfidelizaID,
                        principalSchema: "dbo",
                        principalTable: "planfideliza",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // Inserts that omit serverID draw it from the sequence dbo.serverid_sequence, so that
            // sequence must already exist in the database before this table is created.
            migrationBuilder.CreateTable(
                name: "copropiedad",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    codigo = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    barrioID = table.Column<int>(type: "int", nullable: false),
                    ciudadID = table.Column<int>(type: "int", nullable: false),
                    ccostoID = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    serverID = table.Column<long>(type: "bigint", nullable: false, defaultValueSql: "NEXT VALUE FOR dbo.serverid_sequence")
                },
                constraints: table =>
                {
                    // The clustered key on the identity id means new rows are stored in insertion
                    // order.
                    table.PrimaryKey("PK_copropiedad", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // barrioID and ciudadID are int and point at a codigo column, so barrio.codigo
                    // and ciudad.codigo must be a primary or unique key of matching type. Restrict
                    // blocks deleting a barrio still in use, and NoAction blocks changing its
                    // codigo while referenced.
                    table.ForeignKey(
                        name: "FK_copropiedad_barrio",
                        column: x => x.barrioID,
                        principalSchema: "dbo",
                        principalTable: "barrio",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // ccostoID is nullable, so a row with no cost centre skips this check, while a
                    // non-null value must match an existing ccosto.codigo.
                    table.ForeignKey(
                        name: "FK_copropiedad_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_copropiedad_ciudad",
                        column: x => x.ciudadID,
                        principalSchema: "dbo",
                        principalTable: "ciudad",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Every property belongs to one company, and a company cannot be deleted while
                    // properties reference it.
                    table.ForeignKey(
                        name: "FK_copropiedad_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });

            // Unlike copropiedad, serverID here has no default and stays null unless the insert
            // sets it.
            migrationBuilder.CreateTable(
                name: "gsrelacionobjetoservicio",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    codigo = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    objetoservicioID = table.Column<long>(type: "bigint", nullable: false),
                    inventdimID = table.Column<int>(type: "int", nullable: false),
                    estado = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    serverID = table.Column<long>(type: "bigint", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_gsrelacionobjetoservicio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_gsrelacionobjetoservicio_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Restrict keeps a service object from being deleted while any relation row
                    // still links it to an inventory dimension.
                    table.ForeignKey(
                        name: "FK_gsrelacionobjetoservicio_gsobjetoservicio",
                        column: x => x.objetoservicioID,
                        principalSchema: "dbo",
                        principalTable: "gsobjetoservicio",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_gsrelacionobjetoservicio_inventdim",
                        column: x => x.inventdimID,
                        principalSchema: "dbo",
                        principalTable: "inventdim",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });

            /// <inheritdoc />
			// Cost columns use numeric(12,2), holding up to 9,999,999,999.99. Weight, conversion
			// unit and cost_promDLR use numeric(15,2), holding up to 9,999,999,999,999.99.
			migrationBuilder.CreateTable(
				name: "codbar",
				columns: table => new
				{
					id = table.Column<int>(type: "int", nullable: false)
						.Annotation("SqlServer:Identity", "1, 1"),
					codigo = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
					articuloID = table.Column<int>(type: "int", nullable: true),
					cod_presentacion = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
					peso = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
					unidad_convertir = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
					principal = table.Column<bool>(type: "bit", nullable: false),
					empresaID = table.Column<int>(type: "int", nullable: false),
					presentacionID = table.Column<int>(type: "int", nullable: false),
					creado_el = table.Column<DateTime>(type: "datetime", nullable: true),
					creado_por = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
					actualizado_por = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
					actualizado_el = table.Column<DateTime>(type: "datetime", nullable: true),
					cost_last = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
					cost_ave = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
					cost_promBD = table.Column<bool>(type: "bit", nullable: false),
					cost_promDLR = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
					margen = table.Column<int>(type: "int", nullable: false)
				},
				constraints: table =>
				{
					table.PrimaryKey("PK_codbar", x => x.id).Annotation("SqlServer:Clustered", true);
					// articuloID references articulo.codigo, not an id column. It is nullable, so
					// a barcode can exist without a product. Restrict blocks deleting a product
					// that is still referenced.
					table.ForeignKey(
						name: "FK_codbar_articulo",
						column: x => x.articuloID,
						principalSchema: "dbo",
						principalTable: "articulo",
						principalColumn: "codigo",
						onDelete: ReferentialAction.Restrict);
					// The company and packaging links are required. With Restrict, deleting a
					// company or packaging row fails while any barcode points to it.
					table.ForeignKey(
						name: "FK_codbar_empresa",
						column: x => x.empresaID,
						principalSchema: "dbo",
						principalTable: "empresa",
						principalColumn: "id",
						onDelete: ReferentialAction.Restrict);
					table.ForeignKey(
						name: "FK_codbar_presentacion",
						column: x => x.presentacionID,
						principalSchema: "dbo",
						principalTable: "presentacion",
						principalColumn: "id",
						onDelete: ReferentialAction.Restrict);
				});

            /// <inheritdoc />
            // Each row is one price for an item in one unit, price list and company. id is an
            // identity seeded at 1 and stepping by 1, so inserts must leave it unset. precio,
            // precioOriginal, costo and urefmonto are approximate real values, while margen and
            // the averages are decimal(18,2) and keep two places.
            migrationBuilder.CreateTable(
                name: "precio",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    articuloID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    presentacionID = table.Column<int>(type: "int", nullable: true),
                    listprecioID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    precio = table.Column<float>(type: "real", nullable: true),
                    precioOriginal = table.Column<float>(type: "real", nullable: true),
                    moneda = table.Column<short>(type: "smallint", nullable: false),
                    rebimonto = table.Column<byte>(type: "tinyint", nullable: false),
                    margen = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    costo = table.Column<float>(type: "real", nullable: true),
                    monedaOriginal = table.Column<short>(type: "smallint", nullable: false),
                    urefmonto = table.Column<float>(type: "real", nullable: true),
                    generarLista = table.Column<byte>(type: "tinyint", nullable: false),
                    promedioPrecio = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promedioCosto = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    userPromedio = table.Column<string>(type: "varchar(254)", unicode: false, maxLength: 254, nullable: true),
                    promedioCostoxECI = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    margenMostrado = table.Column<bool>(type: "bit", nullable: false),
                    desdeCompra = table.Column<bool>(type: "bit", nullable: false),
                    rgl = table.Column<byte>(type: "tinyint", nullable: false),
                    rebi = table.Column<byte>(type: "tinyint", nullable: false),
                    state = table.Column<byte>(type: "tinyint", nullable: false)
                },
                constraints: table =>
                {
                    // Later migrations that drop or rebuild this key must use the name
                    // PK_precio_1.
                    table.PrimaryKey("PK_precio_1", x => x.id);
                    // Deleting an item also deletes all of its prices. All four link columns are
                    // nullable, and SQL Server skips the check for a row whose value is null.
                    table.ForeignKey(
                        name: "FK_precio_articulo",
                        column: x => x.articuloID,
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Cascade);
                    // A company that still has prices cannot be deleted until they are removed or
                    // moved to another company.
                    table.ForeignKey(
                        name: "FK_precio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // A price list in use by any price cannot be deleted.
                    table.ForeignKey(
                        name: "FK_precio_listprecio",
                        column: x => x.listprecioID,
                        principalTable: "listprecio",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // A unit in use by any price cannot be deleted.
                    table.ForeignKey(
                        name: "FK_precio_presentacion",
                        column: x => x.presentacionID,
                        principalTable: "presentacion",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            // The referenced dbo tables must already exist, or creating the foreign keys fails.
            // estado becomes 1 when an insert leaves it out.
            migrationBuilder.CreateTable(
                name: "amordif",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    creadopor = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    creado = table.Column<DateTime>(type: "datetime", nullable: false),
                    modificadopor = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    modificado = table.Column<DateTime>(type: "datetime", nullable: false),
                    pccreacion = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    pcmodificacion = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    modulo = table.Column<byte>(type: "tinyint", nullable: false),
                    descripcion = table.Column<string>(type: "varchar(50)", maxLength: 50, nullable: false),
                    codigoint = table.Column<string>(type: "varchar(50)", maxLength: 50, nullable: true),
                    codigoext = table.Column<string>(type: "varchar(50)", maxLength: 50, nullable: true),
                    estado = table.Column<int>(type: "int", nullable: false, defaultValue: 1),
                    empresaID = table.Column<byte>(type: "tinyint", nullable: true),
                    ccostoID = table.Column<long>(type: "bigint", nullable: true),
                    unidad = table.Column<int>(type: "int", nullable: false),
                    areadatosID = table.Column<long>(type: "bigint", nullable: true),
                    areadatosdestID = table.Column<long>(type: "bigint", nullable: true),
                    ctaorigen = table.Column<long>(type: "bigint", nullable: true),
                    ctadestino = table.Column<long>(type: "bigint", nullable: true),
                    terceroID = table.Column<long>(type: "bigint", nullable: true),
                    terceroID2 = table.Column<long>(type: "bigint", nullable: true),
                },
                constraints: table =>
                {
                    // Clustered on the identity id, which starts at 1 and steps by 1, so new rows
                    // land at the end of the key order.
                    table.PrimaryKey("PK_amordif", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Every key column here is nullable, and a null skips the check. With
                    // Restrict, deleting an areadatos row fails while any amordif row still points
                    // at it.
                    table.ForeignKey(
                        name: "FK_amordif_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Follows the same rules as the source data area link.
                    table.ForeignKey(
                        name: "FK_amordif_areadatosdest",
                        column: x => x.areadatosdestID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Points at ccosto.codigo rather than an id column, so codigo must stay a
                    // primary or unique key there, and ccostoID holds a codigo value.
                    table.ForeignKey(
                        name: "FK_amordif_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Both account links use cuenta.codigo, not an id, so ctaorigen and ctadestino
                    // hold codigo values; either may be null on its own.
                    table.ForeignKey(
                        name: "FK_amordif_cuenta",
                        column: x => x.ctaorigen,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_amordif_cuenta1",
                        column: x => x.ctadestino,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // empresaID must keep the same type as empresa.id, or the constraint cannot be
                    // created.
                    table.ForeignKey(
                        name: "FK_amordif_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_amordif_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // A second link to tercero. Its own constraint name lets both references
                    // coexist, and each one is checked separately.
                    table.ForeignKey(
                        name: "FK_amordif_tercero1",
                        column: x => x.terceroID2,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });

            /// <inheritdoc />
            // ID_PedMob_Op is generated by SQL Server, starting at 1 and rising by 1, so inserts
            // must not supply it. Only Estado and Observaciones accept null. The date columns keep
            // no time of day. Scale-2 columns allow at most 13 integer digits, up to
            // 9999999999999.99, and store 1.23456 as 1.23. The scale-4 columns keep 1.2346.
            migrationBuilder.CreateTable(
                name: "ACA_Txt_item_PedMob_Op",
                columns: table => new
                {
                    ID_PedMob_Op = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    ID_PedMob = table.Column<int>(type: "int", nullable: false),
                    IDArticulo = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    Orden = table.Column<DateTime>(type: "date", nullable: false),
                    Operario = table.Column<DateTime>(type: "date", nullable: false),
                    Estado = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Observaciones = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    cantidadPend = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    PrecioVenta = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    TotalImporte = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    TotalDto = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ENViado = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    VendidoUltimoMes = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Consumos_Anual = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Consumos_ENero = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    Consumos_Febrero = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    Consumos_Marzo = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Consumos_Abril = table.Column<decimal>(type: "numeric(15,2)", nullable: false)
                },
                constraints: table =>
                    {
                    });

            /// <inheritdoc />
            // TimeCreated is a SQL Server rowversion. The server fills it and changes it on every
            // update, so it tracks row changes, not a clock time. Char columns are fixed length
            // and pad shorter values with spaces.
            migrationBuilder.CreateTable(
                name: "bodega",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "char(4)", nullable: false),
                    areadatosID = table.Column<string>(type: "char(4)", nullable: false),
                    nombre = table.Column<string>(type: "char(50)", nullable: true),
                    direccion = table.Column<string>(type: "char(30)", nullable: true),
                    ciudad = table.Column<string>(type: "char(30)", nullable: true),
                    responsa = table.Column<long>(type: "bigint", nullable: true),
                    resclave = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    dirippublica = table.Column<string>(type: "varchar(15)", unicode: false, maxLength: 15, nullable: true),
                    dptoID = table.Column<string>(type: "char(4)", nullable: false),
                    bodegapadre = table.Column<string>(type: "char(4)", nullable: true),
                    empresaID = table.Column<long>(type: "bigint", nullable: true),
                    JsonData = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    JsonDataInfo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UserName = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    DateCreated = table.Column<DateTime>(type: "datetime2(7)", nullable: true),
                    TimeCreated = table.Column<byte[]>(type: "timestamp", rowVersion: true, nullable: true),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: true)
                },
                constraints: table =>
                {
                    // Clustered, so rows are stored in code order.
                    table.PrimaryKey("PK_bodega", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // dbo.areadatos must already exist when this runs. An areadatos row cannot be
                    // deleted while any warehouse references it.
                    table.ForeignKey(
                        name: "FK_bodega_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Self-reference that builds the warehouse hierarchy. A null parent marks a
                    // top-level warehouse. A warehouse that still has child warehouses cannot be
                    // deleted, so its children must be removed or repointed first.
                    table.ForeignKey(
                        name: "FK_bodega_bodega",
                        column: x => x.bodegapadre,
                        principalSchema: "dbo",
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This column is not nullable, so every warehouse needs a department.
                    table.ForeignKey(
                        name: "FK_bodega_dpto",
                        column: x => x.dptoID,
                        principalSchema: "dbo",
                        principalTable: "dpto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This column is nullable, so a warehouse may have no company.
                    table.ForeignKey(
                        name: "FK_bodega_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The responsible person is a tercero id, and a null value leaves the
                    // warehouse unassigned.
                    table.ForeignKey(
                        name: "FK_bodega_tercero",
                        column: x => x.responsa,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // The four principal tables in dbo must already exist when this runs, or adding the
            // foreign keys fails. valor holds at most 9,999,999,999.99. fecha keeps no time of
            // day, while fechaOrigen does.
            migrationBuilder.CreateTable(
                name: "cajamenor",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    codigoVal = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                    fecha = table.Column<DateTime>(type: "date", nullable: false),
                    modoPago = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    referencia = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    numero = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    cuentaContable = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    valor = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    notas = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: true),
                    seccion = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    estado = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    fechaOrigen = table.Column<DateTime>(type: "datetime", nullable: true),
                    areadatosID = table.Column<int>(type: "int", nullable: false),
                    responsableID = table.Column<int>(type: "int", nullable: true),
                    ctacontrapID = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_cajamenor", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // areadatosID is required, so every row needs an existing areadatos row.
                    // Restrict makes deleting a referenced areadatos row fail.
                    table.ForeignKey(
                        name: "FK_cajamenor_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // This key targets cuenta.codigo rather than an id column, so codigo must be a
                    // primary or unique key of int type.
                    table.ForeignKey(
                        name: "FK_cajamenor_cuenta",
                        column: x => x.ctacontrapID,
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // A null empresaID is not checked. Restrict blocks deleting a referenced
                    // company.
                    table.ForeignKey(
                        name: "FK_cajamenor_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // A null responsableID is not checked. Restrict blocks deleting a referenced
                    // tercero row.
                    table.ForeignKey(
                        name: "FK_cajamenor_tercero",
                        column: x => x.responsableID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // Every column is non-nullable, so a cheque can only be saved once a bank,
            // beneficiary, holder and guarantor (all rows in tercero) and a company exist. One
            // tercero may fill several of these roles.
            migrationBuilder.CreateTable(
                name: "cheque",
                columns: table => new
                {
                    chequeID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    bancoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    beneficiarioID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    avalistaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    titularID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false)
                },
                constraints: table =>
                {
                    // Identity seed 1, step 1, so the first cheque gets chequeID 1. Rows are
                    // stored in chequeID order.
                    table.PrimaryKey("PK_cheque_1", x => x.chequeID)
                        .Annotation("SqlServer:Clustered", true);
                    // The four keys into tercero must stay Restrict. SQL Server rejects a table
                    // with several cascading paths to the same parent, so switching two of them to
                    // Cascade would make CreateTable fail.
                    table.ForeignKey(
                        name: "FK_cheque_banco",
                        column: x => x.bancoID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_cheque_beneficiario",
                        column: x => x.beneficiarioID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The referenced tables must already exist in dbo when this runs, or the
                    // foreign keys cannot be created.
                    table.ForeignKey(
                        name: "FK_cheque_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_cheque_terceroaval",
                        column: x => x.avalistaID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_cheque_titular",
                        column: x => x.titularID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
            
            // Each row links one client and one salesperson (both tercero ids) to a brand within a
            // company.
            migrationBuilder.CreateTable(
                name: "clientemarcavend",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    clienteID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    vendedorID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    marcaID = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_clientemarcavend", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_clientemarcavend_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // marcaID must keep the same type and length as marca.codigo, and clienteID
                    // and vendedorID must match tercero.id. SQL Server refuses a foreign key whose
                    // column type differs from the key it references.
                    table.ForeignKey(
                        name: "FK_clientemarcavend_marca",
                        column: x => x.marcaID,
                        principalSchema: "dbo",
                        principalTable: "marca",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_clientemarcavend_tercerocliente",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict here means a tercero still assigned as a client or salesperson
                    // cannot be deleted.
                    table.ForeignKey(
                        name: "FK_clientemarcavend_tercerovendedor",
                        column: x => x.vendedorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // The copropiedad, empresa and tercero tables must exist before this runs, or creating
            // the foreign keys fails. The fee is stored as text of at most 20 characters, not as a
            // number; the end date may be null, and both dates keep no time of day.
            migrationBuilder.CreateTable(
                name: "contratocop",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    valorcanon = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    fechaadmon = table.Column<DateTime>(type: "date", nullable: false),
                    fechaadmonfin = table.Column<DateTime>(type: "date", nullable: true),
                    copropiedadID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_contratocop", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a property, company or third party fail while a
                    // contract still points at it. Only the property table is in the "ph" schema.
                    table.ForeignKey(
                        name: "FK_contratocop_copropiedad",
                        column: x => x.copropiedadID,
                        principalTable: "copropiedad",
                        principalColumn: "id",
                        principalSchema: "ph",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_contratocop_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_contratocop_tercero",
                        column: x => x.terceroID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// Applying this migration requires every referenced table to already exist in dbo with its
            /// key column, or creating the foreign keys fails.
            /// </summary>
            // Every link column is a non-nullable int, so each row must point at an existing
            // record for each checked link, and no link can be left empty. Grupo, Origen and Clase
            // reject null but accept an empty string, up to 50 characters.
            migrationBuilder.CreateTable(
                name: "deprecia",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    ctaactivofijoID = table.Column<int>(type: "int", nullable: false),
                    ccostoID = table.Column<int>(type: "int", nullable: false),
                    librodepreciaID = table.Column<int>(type: "int", nullable: false),
                    factorconsumoID = table.Column<int>(type: "int", nullable: false),
                    areadatosID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    ctagastoID = table.Column<int>(type: "int", nullable: false),
                    ctagasto2ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto3ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto4ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto5ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto6ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto7ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto8ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto9ID = table.Column<int>(type: "int", nullable: false),
                    ctagasto10ID = table.Column<int>(type: "int", nullable: false),
                    ctaajuID = table.Column<int>(type: "int", nullable: false),
                    ctaajudepID = table.Column<int>(type: "int", nullable: false),
                    ctadepID = table.Column<int>(type: "int", nullable: false),
                    Grupo = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    Origen = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    Clase = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false)
                },
                constraints: table =>
                {
                    // The id column has no identity annotation, so each insert must supply the key
                    // value itself. The primary key rejects a duplicate id.
                    table.PrimaryKey("PK_deprecia", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes the database refuse to delete an areadatos row while any
                    // deprecia row still points to it. The same holds for each foreign key below.
                    table.ForeignKey(
                        name: "FK_deprecia_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_atffactorconsumo",
                        column: x => x.factorconsumoID,
                        principalSchema: "dbo",
                        principalTable: "atffactorconsumo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_atflibrodeprecia",
                        column: x => x.librodepreciaID,
                        principalSchema: "dbo",
                        principalTable: "atflibrodeprecia",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This link targets ccosto.codigo rather than id, so ccostoID holds the codigo
                    // value. SQL Server requires codigo to be a primary or unique key in ccosto.
                    table.ForeignKey(
                        name: "FK_deprecia_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // The account links point at cuenta.codigo. Only ctaactivofijoID, ctaajudepID,
                    // ctaajuID, ctadepID, ctagasto2ID and ctagastoID get a foreign key.
                    // ctagasto3ID through ctagasto10ID are not checked against cuenta, so any int
                    // is accepted there.
                    table.ForeignKey(
                        name: "FK_deprecia_ctaactivofijoID",
                        column: x => x.ctaactivofijoID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_ctaajudepID",
                        column: x => x.ctaajudepID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_ctaajuID",
                        column: x => x.ctaajuID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_ctadepID",
                        column: x => x.ctadepID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_ctagasto2ID",
                        column: x => x.ctagasto2ID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_ctagastoID",
                        column: x => x.ctagastoID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_deprecia_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // The empty constraints block adds no key, so the unique index below is the only
            // uniqueness rule on this table. The bit columns and IndicatorProject are not
            // nullable, so every insert must supply them. The date columns keep no time of day.
            // Reference as numeric(12,2) holds at most 10 digits before the point, up to
            // 9999999999.99. Phone1 and Phone2 are smallint, which caps them at 32767.
            migrationBuilder.CreateTable(
                name: "ENTERPRISE",
                columns: table => new
                {
                    EnterpriseCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    CIF = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    BusinessName = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    ShortName = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    CommercialName = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    AddressId = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    EnterpriseNumberId = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    ContactPhone = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    DateCreated = table.Column<DateTime>(type: "date", nullable: true),
                    UserId = table.Column<int>(type: "int", nullable: true),
                    Phone1 = table.Column<short>(type: "smallint", nullable: true),
                    Phone2 = table.Column<short>(type: "smallint", nullable: true),
                    PhoneCountry1 = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    PhoneCountry2 = table.Column<string>(type: "nvarchar(16)", maxLength: 16, nullable: true),
                    ContactPerson = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Reference = table.Column<decimal>(type: "numeric(12,2)", nullable: true),
                    Garage = table.Column<bool>(type: "bit", nullable: false),
                    OfSoftware = table.Column<bool>(type: "bit", nullable: false),
                    OfConstruction = table.Column<bool>(type: "bit", nullable: false),
                    OfCrm = table.Column<bool>(type: "bit", nullable: false),
                    TbidFrontSidePath = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    TbidRearSidePath = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    ForeignBankSwift = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    VatCodeId = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    ExportYear = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    SystemVersion = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Language = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    CompnayTypeId = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    PrimaryCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    DateModified = table.Column<DateTime>(type: "date", nullable: true),
                    AccountantCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    AccountingStartDate = table.Column<DateTime>(type: "date", nullable: true),
                    AccountingEndDate = table.Column<DateTime>(type: "date", nullable: true),
                    WorkModel = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    EmailDelegate = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    EmailAdministration = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    EmailContact = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    IndicatorProject = table.Column<int>(type: "int", nullable: false),
                    IndicatorFollowPurchases = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true)
                },
                constraints: table =>
                {
                });

            // This runs after CreateTable because the index needs the table. Both columns are
            // non-nullable, so every row is covered, and inserting a second row with the same
            // EnterpriseCode and CIF pair fails. The same code with a different CIF is still
            // allowed.
            migrationBuilder.CreateIndex(
                name: "EMPRESA_PK",
                table: "ENTERPRISE",
                columns: new[] { "EnterpriseCode", "CIF" },
                unique: true);

            /// <summary>
            /// The foreign keys below require ccosto, empresa and tercero to already exist in dbo with
            /// the referenced key columns.
            /// </summary>
            // id is an identity starting at 1 and stepping by 1, so inserts must not supply it.
            migrationBuilder.CreateTable(
                name: "fideprograma",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    ccostoID = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    clienteID = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    descripcion = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    libXRef = table.Column<bool>(type: "bit", nullable: false),
                    libXRefNIT = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    libXRefOrign = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    libXRefCM = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    libXRefFac = table.Column<DateTime>(type: "datetime", nullable: true),
                    libXRefFactura = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    libXRefVenc = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_fideprograma", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // NoAction rejects deleting a cost centre that a programme still uses, while
                    // Cascade rewrites ccostoID here when that codigo changes.
                    table.ForeignKey(
                        name: "FK_fideprograma_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                    // Companies follow the same rule: no delete while referenced, and key changes
                    // propagate.
                    table.ForeignKey(
                        name: "FK_fideprograma_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                    // A null clienteID skips this check, so only programmes with a client must
                    // match a tercero id.
                    table.ForeignKey(
                        name: "FK_fideprograma_tercerocliente",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                });

            /// <inheritdoc />
            // The id column carries no identity annotation, so every insert must supply its own
            // id. The dbo tables named in the foreign keys below must already exist when this
            // runs, because the keys are created together with the table.
            migrationBuilder.CreateTable(
                name: "formdiandet",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    coddianID = table.Column<int>(type: "int", nullable: false),
                    cuentaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    columnaID = table.Column<int>(type: "int", nullable: false),
                    naturalezaID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_formdiandet", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a coddian, cuenta, empresa, parammedios or tercero
                    // row fail while a formdiandet row still points at it, so those child rows
                    // must be deleted first.
                    table.ForeignKey(
                        name: "FK_formdiandet_coddian",
                        column: x => x.coddianID,
                        principalSchema: "dbo",
                        principalTable: "coddian",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This key points at cuenta.codigo, not at an id column, so cuentaID has to
                    // stay nvarchar(20) to match it.
                    table.ForeignKey(
                        name: "FK_formdiandet_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_formdiandet_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_formdiandet_parammediosCol",
                        column: x => x.columnaID,
                        principalSchema: "dbo",
                        principalTable: "parammedios",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Both columnaID and naturalezaID reference parammedios. Keep these two keys
                    // Restrict, because SQL Server rejects a table that has two cascading paths to
                    // the same parent.
                    table.ForeignKey(
                        name: "FK_formdiandet_parammediosNat",
                        column: x => x.naturalezaID,
                        principalSchema: "dbo",
                        principalTable: "parammedios",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_formdiandet_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // The image type holds up to 2147483647 bytes, which is 2^31 − 1.
            migrationBuilder.CreateTable(
                name: "fototercero",
                schema: "dbo",
                columns: table => new
                {
                    terceroID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    foto = table.Column<byte[]>(type: "image", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // terceroID is the whole key, so each third party has at most one photo.
                    // Storing another photo means updating the existing row.
                    table.PrimaryKey("PK_fototercero_1", x => x.terceroID)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_fototercero_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_fototercero_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// The foreign keys below need dbo.cuenta, dbo.empresa and dbo.tercero to exist already, so
            /// their tables must be created before this table.
            /// </summary>
            migrationBuilder.CreateTable(
                name: "fpago",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    nombre = table.Column<string>(type: "varchar(100)", unicode: false, maxLength: 100, nullable: false),
                    tercero = table.Column<bool>(type: "bit", nullable: true),
                    contrapartida = table.Column<bool>(type: "bit", nullable: true),
                    cuenta = table.Column<bool>(type: "bit", nullable: true),
                    cuentaID = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: true),
                    redondefectifpago = table.Column<bool>(type: "bit", nullable: true),
                    redondefectifpagoID = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: true),
                    efectivosinRedondeo = table.Column<bool>(type: "bit", nullable: true),
                    redondefectictagasto = table.Column<bool>(type: "bit", nullable: true),
                    redondefectictagastoID = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: true),
                    redondeocentimoscaja = table.Column<bool>(type: "bit", nullable: true),
                    aplicaciondiscrimina = table.Column<bool>(type: "bit", nullable: true),
                    discriminatotaldto = table.Column<bool>(type: "bit", nullable: true),
                    aplicaciondocumnventa = table.Column<bool>(type: "bit", nullable: true),
                    gtoscomplementarios = table.Column<bool>(type: "bit", nullable: true),
                    contabilizaunalinea = table.Column<bool>(type: "bit", nullable: true),
                    descuentodparar = table.Column<bool>(type: "bit", nullable: true),
                    porcentajedto = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    mayorimporte = table.Column<bool>(type: "bit", nullable: true),
                    dtointerprontopago = table.Column<bool>(type: "bit", nullable: true),
                    porcentajeinterprontopago = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    mostrarcambio = table.Column<bool>(type: "bit", nullable: true),
                    noafectanada = table.Column<bool>(type: "bit", nullable: true),
                    requiereefectivofijo = table.Column<bool>(type: "bit", nullable: true),
                    requiereclientefijo = table.Column<bool>(type: "bit", nullable: true),
                    nopertenece = table.Column<bool>(type: "bit", nullable: true),
                    efectivo = table.Column<bool>(type: "bit", nullable: true),
                    tarjeta = table.Column<bool>(type: "bit", nullable: true),
                    cheque = table.Column<bool>(type: "bit", nullable: true),
                    pagare = table.Column<bool>(type: "bit", nullable: true),
                    pinpad = table.Column<bool>(type: "bit", nullable: true),
                    aplicarPorcentajePago = table.Column<bool>(type: "bit", nullable: true),
                    bussinesid = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    ts = table.Column<DateTime>(type: "datetime", nullable: true),
                    xmin = table.Column<int>(type: "int", rowVersion: true, nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: true)
                },
                constraints: table =>
                {
                    // Clustered on codigo, so rows are stored in codigo order. Keys are
                    // non-Unicode varchar and at most 50 characters, which also bounds every
                    // column that references them.
                    table.PrimaryKey("PK_fpago", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // cuentaID is nullable, so a method may have no ledger account. Deleting an
                    // account still referenced here fails rather than cascading.
                    table.ForeignKey(
                        name: "FK_fpago_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID is not nullable, so every payment method must belong to an
                    // existing company. A company that still has methods cannot be deleted.
                    table.ForeignKey(
                        name: "FK_fpago_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This is a second, independent link to dbo.cuenta. It may name a different
                    // account from cuentaID, or be null.
                    table.ForeignKey(
                        name: "FK_fpago_redondefectictagasto",
                        column: x => x.redondefectictagastoID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Self-reference: this column names another payment method in this same table,
                    // so its value must be an existing codigo, or the row's own. With Restrict, a
                    // method that others point to here cannot be deleted until those rows are
                    // cleared or changed.
                    table.ForeignKey(
                        name: "FK_fpago_redondefectifpago",
                        column: x => x.redondefectifpagoID,
                        principalSchema: "dbo",
                        principalTable: "fpago",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // terceroID is optional. A third party referenced here cannot be deleted while
                    // the link remains.
                    table.ForeignKey(
                        name: "FK_fpago_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // The referenced dbo tables must already exist when this runs, or creating the foreign
            // keys fails.
            migrationBuilder.CreateTable(
                name: "gspedidoservicio",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    num = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    direccionpostalservID = table.Column<long>(type: "bigint", nullable: true),
                    hora = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    referencia = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: false),
                    clienteID = table.Column<long>(type: "bigint", nullable: false),
                    noserv = table.Column<bool>(type: "bit", nullable: false),
                    serv = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_gspedidoservicio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Nullable, so an order may have no service address, and a null value is not
                    // checked against direccionpostal. Restrict blocks deleting an address still
                    // in use.
                    table.ForeignKey(
                        name: "FK_gspedidoservicio_direccionpostal",
                        column: x => x.direccionpostalservID,
                        principalTable: "direccionpostal",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // SQL Server needs matching key types, so empresa.id must be int, unlike the
                    // bigint keys used elsewhere here.
                    table.ForeignKey(
                        name: "FK_gspedidoservicio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // clienteID must hold an existing tercero id. That tercero cannot be deleted
                    // while orders still reference it.
                    table.ForeignKey(
                        name: "FK_gspedidoservicio_tercerocliente",
                        column: x => x.clienteID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// Up runs when the migration is applied and creates the Absence table. Running it again on
            /// a database that already has the table fails, because the table name is taken.
            /// </summary>
            // Every column except Absence_Id and Payroll_Period_Setup_Id is nullable, so a row can
            // be saved with only a payroll period set. Payroll_Period_Setup_Id is a non-null int
            // with no foreign key here, so the database accepts any int, and an entity that never
            // sets it is saved with 0. The "date" columns (Leave_Date_Time, CreatedAt, Is_Holiday
            // and the others) drop the time of day, so 14:30 on a leave date reads back as
            // midnight. Each numeric(15,2) column keeps two decimal places and at most 13 digits
            // before the point: 7.5 hours is stored as 7.50. SQL Server rejects any string longer
            // than its nvarchar length, for example a fifth character in Emp_Code.
            migrationBuilder.CreateTable(
                name: "Absence",
                columns: table => new
                {
                    Absence_Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Active = table.Column<int>(type: "int", nullable: true),
                    Processed = table.Column<bool>(type: "bit", nullable: true),
                    Emp_CardID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Emp_Code = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    Doc_Code = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    Doc_No = table.Column<string>(type: "nvarchar(14)", maxLength: 14, nullable: true),
                    Leave_Date = table.Column<DateTime>(type: "date", nullable: true),
                    Expected_Return_Date = table.Column<DateTime>(type: "date", nullable: true),
                    Total_Hours = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    Total_Minutes = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    Total_Days = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    Actual_Work_Hours = table.Column<int>(type: "int", nullable: true),
                    Leave_Permission_Hours = table.Column<int>(type: "int", nullable: true),
                    Actual_Leave_In_Mintues = table.Column<int>(type: "int", nullable: true),
                    Leave_Hours = table.Column<int>(type: "int", nullable: true),
                    Leave_Mintues = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    Location_Code = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Leave_From = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Leave_To = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    Document_Type = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Leave_Date_TMP = table.Column<DateTime>(type: "date", nullable: true),
                    Exp_Return_Date_TMP = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Start_Time = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Total_Hours_In_Day = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    Is_Holiday = table.Column<DateTime>(type: "date", nullable: true),
                    Total_Hours_In_HOliday = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Department_Id = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Section_Id = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Job_Id = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    synced = table.Column<bool>(type: "bit", nullable: true),
                    TransactionID = table.Column<int>(type: "int", nullable: true),
                    CreatedBy = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    CreatedIP = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    CreatedMAC = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ModifiedBy = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ModifiedIP = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ModifiedMAC = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Approval_Status = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Branch_Id = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    synced_By = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Period_Code = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "date", nullable: true),
                    Ref_Emp_Code = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    Ref_Doc_No = table.Column<string>(type: "nvarchar(14)", maxLength: 14, nullable: true),
                    Company_Code = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Division_Code = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Grade_Code = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Category_Code = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    Nationality_Code = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    Religion_Code = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    Shift_Code = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Group_Code = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    Reference_No = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    Leave_From_Time_In_Minutes = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    Sync_Error = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    Leave_From_Time = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    Approved_By = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Leave_To_Time = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: true),
                    Leave_Date_Time = table.Column<DateTime>(type: "date", nullable: true),
                    Payroll_Period_Setup_Id = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // SQL Server fills Absence_Id from the identity defined above, starting at 1
                    // and stepping by 1. An insert that supplies its own value fails unless
                    // IDENTITY_INSERT is on. SQL Server makes this key clustered by default, so
                    // rows are stored in Absence_Id order.
                    table.PrimaryKey("PK_Absence", x => x.Absence_Id);
                });

            /// <inheritdoc />
            // Amounts use decimal(18,2), which allows up to 16 digits before the point and two
            // after it. SQL Server rounds 1234.567 to 1234.57.
            migrationBuilder.CreateTable(
                name: "inforiesgo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    fecha = table.Column<DateTime>(type: "datetime2", nullable: false),
                    valorAvaluoCom = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    valorAvaluoTec = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    anulado = table.Column<bool>(type: "bit", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // With a clustered key, rows are stored in id order. The identity (1, 1) makes
                    // each new row land at the end.
                    table.PrimaryKey("PK_inforiesgo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Deleting an empresa row cascades to its reports. That delete still fails
                    // while any report has detail lines, because those lines restrict deletes.
                    table.ForeignKey(
                        name: "FK_inforiesgodet_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Create this table after inforiesgo, because its foreign keys need inforiesgo,
            // empresa and tercero to exist already.
            migrationBuilder.CreateTable(
                name: "itinforiesgo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    inforiesgoID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    fechaAvaluo = table.Column<DateTime>(type: "datetime2", nullable: false),
                    edif = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    fechaAprobacion = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ptm = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    pmjp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ingEgr = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    vinanec = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    seguridad = table.Column<decimal>(type: "decimal(18,2)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itinforiesgo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_inforiesgodet_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict means a report cannot be deleted while it has detail lines, so
                    // delete the lines first.
                    table.ForeignKey(
                        name: "FK_itinforiesgo_inforiesgo",
                        column: x => x.inforiesgoID,
                        principalSchema: "dbo",
                        principalTable: "inforiesgo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // A tercero cannot be deleted while any detail line refers to it.
                    table.ForeignKey(
                        name: "FK_itinforiesgo_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // These indexes cover the foreign key columns, so joins and the checks on parent
            // deletes use an index.
            migrationBuilder.CreateIndex(
                name: "IX_inforiesgo_empresaID",
                table: "inforiesgo",
                column: "empresaID");

            migrationBuilder.CreateIndex(
                name: "IX_itinforiesgo_inforiesgoID",
                table: "itinforiesgo",
                column: "inforiesgoID");

            migrationBuilder.CreateIndex(
                name: "IX_itinforiesgo_terceroID",
                table: "itinforiesgo",
                column: "terceroID");

        // cantidad is decimal(12,3): up to nine digits before the point and three after, so
        // 999999999.999 is the largest value it can hold. observacion holds at most 50 non-Unicode
        // characters.
        migrationBuilder.CreateTable(
            name: "metaitem",
            columns: table => new
            {
                id = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                articuloID = table.Column<int>(type: "int", nullable: false),
                grupoID = table.Column<int>(type: "int", nullable: false),
                marcaID = table.Column<int>(type: "int", nullable: false),
                metaID = table.Column<int>(type: "int", nullable: false),
                cantidad = table.Column<decimal>(type: "decimal(12,3)", nullable: false),
                empresaID = table.Column<int>(type: "int", nullable: false),
                vendedorID = table.Column<int>(type: "int", nullable: true),
                observacion = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: true)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_metaitem", x => x.id)
                    .Annotation("SqlServer:Clustered", true);
                // articulo, grupo and marca are referenced through their codigo column rather than
                // id, so codigo must stay the primary key or a unique column in those tables.
                table.ForeignKey(
                    name: "FK_metaitem_articulo",
                    column: x => x.articuloID,
                    principalSchema: "dbo",
                    principalTable: "articulo",
                    principalColumn: "codigo",
                    onDelete: ReferentialAction.Restrict);
                // Every key uses Restrict, so a referenced row can only be deleted once no lines
                // point to it.
                table.ForeignKey(
                    name: "FK_metaitem_empresa",
                    column: x => x.empresaID,
                    principalSchema: "dbo",
                    principalTable: "empresa",
                    principalColumn: "id",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_metaitem_grupo",
                    column: x => x.grupoID,
                    principalSchema: "dbo",
                    principalTable: "grupo",
                    principalColumn: "codigo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_metaitem_marca",
                    column: x => x.marcaID,
                    principalSchema: "dbo",
                    principalTable: "marca",
                    principalColumn: "codigo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_metaitem_metanombre",
                    column: x => x.metaID,
                    principalSchema: "dbo",
                    principalTable: "meta",
                    principalColumn: "id",
                    onDelete: ReferentialAction.Restrict);
                // vendedorID is nullable, so a line may have no salesperson. The key is checked
                // only when a value is set, and a tercero that lines refer to cannot be deleted.
                table.ForeignKey(
                    name: "FK_metaitem_tercero",
                    column: x => x.vendedorID,
                    principalSchema: "dbo",
                    principalTable: "tercero",
                    principalColumn: "id",
                    onDelete: ReferentialAction.Restrict);
            });

            // Each principal table named below must already exist when this runs, or SQL Server
            // rejects the foreign keys. No schema is given for nomina itself, so it goes into the
            // default schema in effect.
            migrationBuilder.CreateTable(
                name: "nomina",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    nombre = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    areacostoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    numeroletras = table.Column<int>(type: "int", nullable: false),
                    ccostoID = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    grupoctasID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    periocidadnominaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    patronalID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    empresaID = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    agrupar = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key is codigo, at most three characters. Because it is clustered, rows
                    // are stored in codigo order.
                    table.PrimaryKey("PK_nomina", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // Every link uses Restrict, so deleting a referenced row fails while a nomina
                    // row still points to it.
                    table.ForeignKey(
                        name: "FK_nomina_areacosto",
                        column: x => x.areacostoID,
                        principalSchema: "dbo",
                        principalTable: "areacosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_nomina_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Only areacostoID and ccostoID are required. A null in the four nullable link
                    // columns leaves that link unset.
                    table.ForeignKey(
                        name: "FK_nomina_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_nomina_grupoctas",
                        column: x => x.grupoctasID,
                        principalSchema: "dbo",
                        principalTable: "grupoctas",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This principal is in the th schema, unlike the others in dbo.
                    table.ForeignKey(
                        name: "FK_nomina_periocidadnomina",
                        column: x => x.periocidadnominaID,
                        principalSchema: "th",
                        principalTable: "periocidadnomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // patronalID refers to tercero.id, which the constraint name follows.
                    table.ForeignKey(
                        name: "FK_nomina_tercero",
                        column: x => x.patronalID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // Nullable, so existing vendedor rows need no default value. numeric(15,4) keeps 11
            // integer and 4 decimal digits, e.g. 12345678901.2345.
            migrationBuilder.AddColumn<Decimal>(
                name: "montoComisionGenerada",
                table: "vendedor",
                type: "numeric(15,4)",
                nullable: true);

            migrationBuilder.AddColumn<Decimal>(
                name: "porcientoComisionGenerada",
                table: "vendedor",
                type: "numeric(15,4)",
                nullable: true);

            // The same pair of columns is added to tercero with the same type, so both tables hold
            // the same precision.
            migrationBuilder.AddColumn<Decimal>(
                name: "montoComisionGenerada",
                table: "tercero",
                type: "numeric(15,4)",
                nullable: true);

            migrationBuilder.AddColumn<Decimal>(
                name: "porcientoComisionGenerada",
                table: "tercero",
                type: "numeric(15,4)",
                nullable: true);

            // Every column but id is nullable, so a collection result may lack a company or
            // collector, and foreign keys are checked only when a value is present.
            // fechaHoraMostrar is a date column, so any time of day is dropped.
            migrationBuilder.CreateTable(
                name: "objrecresultado",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    cobradorID = table.Column<int>(type: "int", nullable: true),
                    nombreEmpresa = table.Column<string>(type: "nvarchar(20)", nullable: true),
                    nombreCobrador = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    fechaHoraMostrar = table.Column<DateTime>(type: "date", nullable: true),
                    numeroPoliza = table.Column<string>(type: "nvarchar(250)", nullable: true),
                    prestamoPoliza = table.Column<string>(type: "nvarchar(250)", nullable: true),
                    montoPrincipalCobrado = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    montoPolizaCobrada = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    montoCargosCobrados = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    montoMoraCobrada = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    montoOtrosCobrados = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    montoAbonoSatendoBalance = table.Column<decimal>(type: "numeric(15,4)", nullable: true)
                },
                constraints: table =>
                {
                    // Clustered on the identity id, which starts at 1 and steps by 1.
                    table.PrimaryKey("PK_objrecresultado", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a company fail while any collection result still
                    // references it.
                    table.ForeignKey(
                        name: "FK_objrecresultado_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The collector is a row of tercero. Restrict makes deleting a third party
                    // fail while collection results still point at it.
                    table.ForeignKey(
                        name: "FK_objrecresultado_vendedor",
                        column: x => x.cobradorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Unlike objrecresultado, every column here is NOT NULL with no default, so each
            // insert must give the company, seller, date, policy, loan and all four amounts.
            migrationBuilder.CreateTable(
                name: "objvenresultado",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    vendedorID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    nombreVendedor = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    fechaTransaccion = table.Column<DateTime>(type: "date", nullable: false),
                    numeroPoliza = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: false),
                    prestamoPoliza = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: false),
                    montoTotalPrestamo = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    montoOtrosCargos = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    montoActual = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    montoMoraRegistrada = table.Column<decimal>(type: "numeric(15,4)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_objvenresultado", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a company fail while sales results still reference
                    // it.
                    table.ForeignKey(
                        name: "FK_objvenresultado_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Sellers are rows of tercero; Restrict makes deleting a third party fail
                    // while sales results still point at it.
                    table.ForeignKey(
                        name: "FK_objvenresultado_vendedor",
                        column: x => x.vendedorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // Nothing here makes company, salesperson and date unique together, so repeated
            // inserts for one day are not rejected. The base_* columns have no default and store
            // NULL when omitted, while the order, delivery note, invoice and other counters fall
            // back to 0. decimal(16,4) holds up to 999,999,999,999.9999, and decimal(10,2) up to
            // 99,999,999.99.
            migrationBuilder.CreateTable(
                name: "resucomi",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false, defaultValueSql: "NEWSEQUENTIALID()", comment: "Identificador único"),
                    empresaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false, comment: "Referencia empresa"),
                    tervendID = table.Column<Guid>(type: "uniqueidentifier", nullable: false, comment: "Referencia tercero"),
                    fecha = table.Column<DateOnly>(type: "date", nullable: false, comment: "Fecha resumen"),
                    base_saldo = table.Column<decimal>(type: "decimal(16,4)", nullable: true, comment: "Saldo clientes"),
                    base_vencida = table.Column<decimal>(type: "decimal(17,4)", nullable: true, comment: "Cuentas vencidas"),
                    base_prom_pago = table.Column<decimal>(type: "decimal(10,2)", nullable: true, comment: "Promedio vida de pago"),
                    pedido_saldo = table.Column<decimal>(type: "decimal(16,4)", nullable: false, defaultValue: 0m, comment: "Pedidos (valor saldo)"),
                    pedido_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Pedidos (cantidad)"),
                    remision_saldo = table.Column<decimal>(type: "decimal(16,4)", nullable: false, defaultValue: 0m, comment: "Remisiones (valor saldo)"),
                    remision_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Remisiones (cantidad)"),
                    factura_saldo = table.Column<decimal>(type: "decimal(16,4)", nullable: false, defaultValue: 0m, comment: "Facturas (valor saldo)"),
                    factura_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Facturas (cantidad)"),
                    libroventa_valor = table.Column<decimal>(type: "decimal(16,4)", nullable: false, defaultValue: 0m, comment: "Libro de venta (valor)"),
                    libroventa_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Libro de venta (cantidad)"),
                    libroventabase_valor = table.Column<decimal>(type: "decimal(16,4)", nullable: false, defaultValue: 0m, comment: "Libro de venta (valor - sin impuestos)"),
                    libroventabase_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Libro de venta (cantidad - sin impuestos)"),
                    agenda_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Agendamiento (Cantidad)"),
                    agenda_valor_hasta_hoy = table.Column<decimal>(type: "decimal(16,4)", nullable: false, defaultValue: 0m, comment: "Agenda (Hasta Hoy)"),
                    estcta_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Estado de cuenta (cantidad)"),
                    cart_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Cartera (cantidad)")
                },
                constraints: table =>
                {
                    // The default NEWSEQUENTIALID() fills id only when an insert leaves it out.
                    // Its ascending values let new rows append at the end of this clustered index
                    // instead of landing at random pages.
                    table.PrimaryKey("PK_resucomi", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict blocks deleting a company while any summary row still points to it,
                    // so those rows must be removed first.
                    table.ForeignKey(
                        name: "FK_resulcomi_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // tervendID must match an existing tercero id, and that tercero cannot be
                    // deleted while summary rows reference it.
                    table.ForeignKey(
                        name: "FK_resulcomi_tercerovend",
                        column: x => x.tervendID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "rutaven",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    prefijo = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    numero = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    vendedorID = table.Column<short>(type: "smallint", nullable: false),
                    rutavenprincipalID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_rutaven", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict blocks deleting a company while any route still points to it.
                    table.ForeignKey(
                        name: "FK_rutaven_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Self-reference to the parent route. A top-level route leaves it null, and
                    // Restrict makes deleting a route fail while another route names it as parent.
                    table.ForeignKey(
                        name: "FK_rutaven_rutavenprincipal",
                        column: x => x.rutavenprincipalID,
                        principalSchema: "dbo",
                        principalTable: "rutaven",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // With Restrict, a tercero row cannot be deleted while it is still a route's
                    // salesperson.
                    table.ForeignKey(
                        name: "FK_rutaven_tercero",
                        column: x => x.vendedorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Amounts are numeric(15,2): up to 13 digits before the point and 2 after, so
            // 9999999999999.99 is the largest. All are nullable, so an unset total reads as NULL,
            // not zero.
            migrationBuilder.CreateTable(
                name: "rutaven_token",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    periodo = table.Column<int>(type: "int", nullable: true),
                    prefijo_token = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    numero_token = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    peso = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    volumen = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    total_venta = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    total_cantidad_facturar = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    _base = table.Column<decimal>(name: "base", type: "numeric(15,2)", nullable: true),
                    cuenta_flete = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    facturacion_con_tota1 = table.Column<bool>(type: "bit", nullable: true),
                    inprocess = table.Column<bool>(type: "bit", nullable: true),
                    clinea = table.Column<int>(type: "int", nullable: true)
                });

            /// <inheritdoc />
            // The id column has no identity setting, so every insert must supply its own key;
            // duplicates fail on the primary key.
            migrationBuilder.CreateTable(
                name: "saldos",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    estado = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    modo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    options = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    coddianbaseID = table.Column<int>(type: "int", nullable: true),
                    cuentaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // The clustered key stores rows in id order.
                    table.PrimaryKey("PK_saldos", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // The column is nullable, so rows without a tax code skip this check; a
                    // non-null value must exist in coddian.
                    table.ForeignKey(
                        name: "FK_saldos_coddian",
                        column: x => x.coddianbaseID,
                        principalSchema: "dbo",
                        principalTable: "coddian",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The link is to cuenta.codigo rather than an id, so codigo must be unique in
                    // cuenta and values are capped at 20 characters.
                    table.ForeignKey(
                        name: "FK_saldos_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict means a company cannot be deleted while balances refer to it.
                    table.ForeignKey(
                        name: "FK_saldos_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // A null terceroID leaves a balance with no third party; otherwise deleting
                    // the referenced tercero is refused.
                    table.ForeignKey(
                        name: "FK_saldos_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "supervision",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    supervidorID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    trabajadorID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    options = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_supervision", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means a company cannot be deleted while supervision rows refer to
                    // it.
                    table.ForeignKey(
                        name: "FK_supervision_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Both people columns point at tercero with Restrict, so a third party cannot
                    // be deleted while it is either a supervisor or a worker in any row.
                    table.ForeignKey(
                        name: "FK_supervision_tercerosupervisor",
                        column: x => x.supervidorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_supervision_tercerotrabajador",
                        column: x => x.trabajadorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // dbo.empresa, dbo.grupoter and dbo.tercero must already exist before this runs, since
            // the foreign keys below reference them.
            migrationBuilder.CreateTable(
                name: "tergrupo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    terceroID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    Recibos = table.Column<bool>(type: "bit", nullable: false),
                    FechaHoraModifico = table.Column<DateTime>(type: "datetime", nullable: true),
                    Usuario = table.Column<string>(type: "nvarchar(12)", maxLength: 12, nullable: true),
                    grupoterID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_tergrupo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means a company cannot be deleted while any tergrupo row still
                    // points at it.
                    table.ForeignKey(
                        name: "FK_tergrupo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // This key targets grupoter.codigo rather than an id column; a group with
                    // assigned customers cannot be deleted.
                    table.ForeignKey(
                        name: "FK_tergrupo_grupoter",
                        column: x => x.grupoterID,
                        principalSchema: "dbo",
                        principalTable: "grupoter",
                        principalColumn: "codigo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_tergrupo_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });

            // Both clienteID and vendedorID reference tercero, so customers and salespeople come
            // from the same table and are told apart only by column.
            migrationBuilder.CreateTable(
                name: "tervend",
                columns: table => new
                {
                    empresaID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    clienteID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    vendedorID = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    comision = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    id = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // id has no identity annotation here, unlike tergrupo, so every insert must
                    // supply its own unique id value.
                    table.PrimaryKey("PK_tervend", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // clienteID is nullable, so a row may name a salesperson with no customer; SQL
                    // Server checks this key only when a value is present.
                    table.ForeignKey(
                        name: "FK_tervend_cliente",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_tervend_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // A tercero used as salesperson cannot be deleted while referenced here.
                    table.ForeignKey(
                        name: "FK_tervend_tercero",
                        column: x => x.vendedorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // dbo.empresa and dbo.tercero must already exist when this runs. The GETDATE() and
            // false/0 defaults apply only when an insert omits the column; sincronizado has no
            // default and must always be supplied.
            migrationBuilder.CreateTable(
                name: "usuario",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    alias = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    rowVersion = table.Column<int>(type: "int", nullable: false),
                    usuarioCreacionID = table.Column<int>(type: "int", nullable: false),
                    usuarioModificacionID = table.Column<int>(type: "int", nullable: false),
                    fechaCreacion = table.Column<DateTime>(type: "datetime", nullable: false, defaultValueSql: "GETDATE()"),
                    fechaModificacion = table.Column<DateTime>(type: "datetime", nullable: false, defaultValueSql: "GETDATE()"),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    borrado = table.Column<bool>(type: "bit", nullable: false, defaultValue: false),
                    sistema = table.Column<int>(type: "int", nullable: false, defaultValue: 0),
                    sincronizado = table.Column<bool>(type: "bit", nullable: false),
                    usupadreID = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_usuario", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // empresaID is nullable, so rows without a company skip this check, and a
                    // company cannot be deleted while users reference it.
                    table.ForeignKey(
                        name: "FK_usuario_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // terceroID is required, so every user must point to an existing tercero.
                    table.ForeignKey(
                        name: "FK_usuario_terceroID",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Self-reference: usupadreID is nullable, so top-level users have no parent,
                    // and Restrict blocks deleting any user that another user still names as its
                    // parent.
                    table.ForeignKey(
                        name: "FK_usuario_usupadre",
                        column: x => x.usupadreID,
                        principalSchema: "dbo",
                        principalTable: "usuario",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // numeric(12,2) keeps two decimals and at most 10 integer digits, so 9999999999.99 is
            // the largest value and larger ones overflow. The date columns store no time of day.
            migrationBuilder.CreateTable(
                name: "vehiculo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    transportaID = table.Column<long>(type: "bigint", nullable: false),
                    placa = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    activo = table.Column<bool>(type: "bit", nullable: false),
                    tipovehiculoID = table.Column<int>(type: "int", nullable: true),
                    numEje = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    capacidadPeso = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    capacidadVolumen = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    marca = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                    modelo = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    fechaSOAT = table.Column<DateTime>(type: "date", nullable: true),
                    numeroSOAT = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    fechaTecnoMecanica = table.Column<DateTime>(type: "date", nullable: true),
                    claseVehiculo = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // Identity starts at 1 and steps by 1.
                    table.PrimaryKey("PK_vehiculo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting an empresa row fail while any vehicle still
                    // references it, so vehicles must be deleted or reassigned first. The same
                    // applies to the two keys below.
                    table.ForeignKey(
                        name: "FK_vehiculo_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // The carrier is a row of the general tercero table, not a separate carrier
                    // table.
                    table.ForeignKey(
                        name: "FK_vehiculo_tercerotransporta",
                        column: x => x.transportaID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // tipovehiculoID is nullable, so a vehicle may have no type; SQL Server skips
                    // this foreign-key check on null.
                    table.ForeignKey(
                        name: "FK_vehiculo_tipovehiculo",
                        column: x => x.tipovehiculoID,
                        principalTable: "tipovehiculo",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // costo and valor are bigint and hold whole numbers only. numeric(12,2) columns hold
            // at most 9,999,999,999.99. porcentajeDepreciado keeps four decimals, so 12.3456 is
            // stored exactly. The date columns drop the time of day. Only the three dates marked
            // nullable and uuid may be left empty.
            migrationBuilder.CreateTable(
                name: "atfaccesorioactivo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    activoID = table.Column<int>(type: "int", nullable: false),
                    accesorioID = table.Column<int>(type: "int", nullable: false),
                    costo = table.Column<long>(type: "bigint", nullable: false),
                    valor = table.Column<long>(type: "bigint", nullable: false),
                    enDemostracion = table.Column<bool>(type: "bit", nullable: false),
                    compania = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    fechaModificacion = table.Column<DateTime>(type: "date", nullable: false),
                    serial = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    cantidadAccesorios = table.Column<int>(type: "int", nullable: false),
                    fechaInicioDepreciacion = table.Column<DateTime>(type: "date", nullable: false),
                    puntajeCalculado = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    cantidadMaximaAsignar = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    fechaRegistro = table.Column<DateTime>(type: "date", nullable: false),
                    valorDepreciado = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    valorEnLibros = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    fechaFabricacion = table.Column<DateTime>(type: "date", nullable: true),
                    fechaRecepcion = table.Column<DateTime>(type: "date", nullable: true),
                    valorResidual = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    fechaFinalDepreciacion = table.Column<DateTime>(type: "date", nullable: true),
                    aosUtiles = table.Column<int>(type: "int", nullable: false),
                    porcentajeDepreciado = table.Column<decimal>(type: "numeric(12,4)", nullable: false),
                    consumo = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    faltante = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    totalActualConsumo = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    porcentajeConsumo = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    uuid = table.Column<long>(type: "bigint", nullable: true),
                    valorDolar = table.Column<decimal>(type: "numeric(15,4)", nullable: false)
                },
                constraints: table =>
                {
                    // id is an identity starting at 1 and rising by 1, so the clustered order
                    // follows insertion order.
                    table.PrimaryKey("PK_atfaccesorioactivo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means deleting an asset still linked from this table fails, so its
                    // accessory rows must be removed first. activoID is not nullable, so every row
                    // needs an existing asset.
                    table.ForeignKey(
                        name: "FK_atfaccesorioactivo_atfactivo",
                        column: x => x.activoID,
                        principalTable: "atfactivo",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // The company link runs through empresaID only. compania has no foreign key
                    // here. Restrict blocks deleting a company that still has rows in this table.
                    table.ForeignKey(
                        name: "FK_atfaccesorioactivo_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // Money columns are decimal(18,2), so values are kept to two decimal places with at
            // most 16 digits before the point. The id starts at 1 and rises by 1 per row.
            migrationBuilder.CreateTable(
                name: "atflibrodepreciaactivo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    activoID = table.Column<int>(type: "int", nullable: false),
                    librodepreciaID = table.Column<int>(type: "int", nullable: false),
                    vidautil = table.Column<int>(type: "int", nullable: false),
                    factorconsumoID = table.Column<int>(type: "int", nullable: false),
                    vcompra = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    vmejoras = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    vlibros = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    deprecactualizada = table.Column<bool>(type: "bit", nullable: false),
                    valorresidual = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    vrevaluacion = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    VDepAcumulada = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    VDepRevaluacion = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    diascalculoperiodoactual = table.Column<int>(type: "int", nullable: false),
                    diascalculoperiodoanterior = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key is clustered, so rows are stored in id order.
                    table.PrimaryKey("PK_atflibrodepreciaactivo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // All four foreign keys are created along with the table, so the dbo tables
                    // they point to must already exist when this step runs. With Restrict,
                    // deleting an asset that rows here still reference fails, so those rows must
                    // be removed first.
                    table.ForeignKey(
                        name: "FK_atflibrodepreciaactivo_activo",
                        column: x => x.activoID,
                        principalSchema: "dbo",
                        principalTable: "atfactivo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a consumption factor that rows here still reference fails.
                    table.ForeignKey(
                        name: "FK_atflibrodepreciaactivo_atffactorconsumo",
                        column: x => x.factorconsumoID,
                        principalSchema: "dbo",
                        principalTable: "atffactorconsumo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a depreciation book that rows here still reference fails.
                    table.ForeignKey(
                        name: "FK_atflibrodepreciaactivo_atflibrodeprecia",
                        column: x => x.librodepreciaID,
                        principalSchema: "dbo",
                        principalTable: "atflibrodeprecia",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a company that rows here still reference fails.
                    table.ForeignKey(
                        name: "FK_atflibrodepreciaactivo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// All eight referenced dbo tables must already exist when this runs, or creating the
            /// foreign keys fails.
            /// </summary>
            // The decimal columns have no explicit store type, so the SQL Server provider's
            // default precision and scale apply.
            migrationBuilder.CreateTable(
                name: "artsmodelopre",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<long>(nullable: false),
                    margen = table.Column<decimal>(nullable: false),
                    precio = table.Column<decimal>(nullable: false),
                    articuloID = table.Column<long>(nullable: false),
                    pcosto = table.Column<decimal>(nullable: false),
                    ppromedio = table.Column<decimal>(nullable: false),
                    bodegaID = table.Column<long>(nullable: false),
                    lineaID = table.Column<long>(nullable: false),
                    grupoID = table.Column<long>(nullable: false),
                    marcaID = table.Column<long>(nullable: false),
                    listprecioID = table.Column<long>(nullable: false),
                    areadatosID = table.Column<long>(nullable: true),
                    modelopreID = table.Column<long>(nullable: false)
                },
                constraints: table =>
                {
                    // The id column has no identity annotation, so every insert must supply its
                    // own id value.
                    table.PrimaryKey("PK_artsmodelopre", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // areadatosID is the only nullable reference. Rows without a data area skip
                    // this check, and a referenced data area cannot be deleted while rows point to
                    // it.
                    table.ForeignKey(
                        name: "FK_artsmodelopre_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The product, warehouse, group, line, price list and brand keys point at each
                    // table's codigo column. The data area and pricing model keys point at id.
                    // With Restrict, deleting any referenced row fails while rows here still use
                    // it.
                    table.ForeignKey(
                        name: "FK_artsmodelopre_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artsmodelopre_bodega",
                        column: x => x.bodegaID,
                        principalSchema: "dbo",
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artsmodelopre_grupo",
                        column: x => x.grupoID,
                        principalSchema: "dbo",
                        principalTable: "grupo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artsmodelopre_linea",
                        column: x => x.lineaID,
                        principalSchema: "dbo",
                        principalTable: "linea",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artsmodelopre_listprecio",
                        column: x => x.listprecioID,
                        principalSchema: "dbo",
                        principalTable: "listprecio",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artsmodelopre_marca",
                        column: x => x.marcaID,
                        principalSchema: "dbo",
                        principalTable: "marca",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Only this key cascades. Deleting a pricing model also deletes all its rows
                    // here, so nothing else needs to clear them first.
                    table.ForeignKey(
                        name: "FK_artsmodelopre_modeloprecio",
                        column: x => x.modelopreID,
                        principalSchema: "dbo",
                        principalTable: "modeloprecio",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });

            /// <inheritdoc />
    // Only empresaID and promocionID are required. The eight target columns are all nullable, and
    // a NULL key is not checked against its parent. The schema itself does not require any target
    // to be set. The decimal(25,15) columns hold 10 digits before the point and 15 after, so the
    // largest value is 9999999999.999999999999999. puntajeIN/puntajeFN allow 2 decimals. The
    // datetime columns start at 1753 and round to about 3 ms. The varchar columns are non-Unicode.
    migrationBuilder.CreateTable(
              name: "artspromo",
              columns: table => new
              {
                id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                empresaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                promocionID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                articulobasevarianteID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                articuloID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                listprecioID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                bodegaID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                marcaID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                lineaID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                grupoID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                proveedorID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                codigo = table.Column<int>(type: "int", nullable: false),
                titulo = table.Column<string>(type: "varchar(100)", unicode: false, maxLength: 100, nullable: true),
                descrip1 = table.Column<string>(type: "varchar(100)", unicode: false, maxLength: 100, nullable: true),
                descrip2 = table.Column<string>(type: "varchar(100)", unicode: false, maxLength: 100, nullable: true),
                descuento = table.Column<decimal>(type: "decimal(25,15)", nullable: false),
                regalo = table.Column<decimal>(type: "decimal(25,15)", nullable: false),
                den = table.Column<decimal>(type: "decimal(25,15)", nullable: false),
                num = table.Column<decimal>(type: "decimal(25,15)", nullable: false),
                fechaIN = table.Column<DateTime>(type: "datetime", nullable: false),
                fechaFN = table.Column<DateTime>(type: "datetime", nullable: false),
                nitVendedor = table.Column<string>(type: "varchar(35)", unicode: false, maxLength: 35, nullable: true),
                nitUsuario = table.Column<string>(type: "varchar(35)", unicode: false, maxLength: 35, nullable: true),
                nitCliente = table.Column<string>(type: "varchar(35)", unicode: false, maxLength: 35, nullable: true),
                puntajeIN = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                puntajeFN = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                activo = table.Column<bool>(type: "bit", nullable: false),
                addDate = table.Column<DateTime>(type: "datetime", nullable: false),
                updateDate = table.Column<DateTime>(type: "datetime", nullable: false)
              },
              constraints: table =>
              {
                // The table is physically ordered by the Guid id.
                table.PrimaryKey("PK_artspromo", x => x.id)
                      .Annotation("SqlServer:Clustered", true);
                // Six keys here (articulo, bodega, grupo, linea, listprecio, marca) point at the
                // parent's codigo column, not its id. SQL Server requires that column to be a
                // primary key or to have a unique constraint, and it must be uniqueidentifier to
                // match.
                table.ForeignKey(
                          name: "FK_artspromo_articulo",
                          column: x => x.articuloID,
                          principalSchema: "dbo",
                          principalTable: "articulo",
                          principalColumn: "codigo",
                          onDelete: ReferentialAction.Restrict);
                // The variant key references the articulobase table by id.
                table.ForeignKey(
                          name: "FK_artspromo_articulobasevariante",
                          column: x => x.articulobasevarianteID,
                          principalSchema: "dbo",
                          principalTable: "articulobase",
                          principalColumn: "id",
                          onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                          name: "FK_artspromo_bodega",
                          column: x => x.bodegaID,
                          principalSchema: "dbo",
                          principalTable: "bodega",
                          principalColumn: "codigo",
                          onDelete: ReferentialAction.Restrict);
                // Every row belongs to one empresa, and that empresa cannot be deleted while rows
                // here refer to it.
                table.ForeignKey(
                          name: "FK_artspromo_empresa",
                          column: x => x.empresaID,
                          principalSchema: "dbo",
                          principalTable: "empresa",
                          principalColumn: "id",
                          onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                          name: "FK_artspromo_grupo",
                          column: x => x.grupoID,
                          principalSchema: "dbo",
                          principalTable: "grupo",
                          principalColumn: "codigo",
                          onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                          name: "FK_artspromo_linea",
                          column: x => x.lineaID,
                          principalSchema: "dbo",
                          principalTable: "linea",
                          principalColumn: "codigo",
                          onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                          name: "FK_artspromo_listprecio",
                          column: x => x.listprecioID,
                          principalSchema: "dbo",
                          principalTable: "listprecio",
                          principalColumn: "codigo",
                          onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                          name: "FK_artspromo_marca",
                          column: x => x.marcaID,
                          principalSchema: "dbo",
                          principalTable: "marca",
                          principalColumn: "codigo",
                          onDelete: ReferentialAction.Restrict);
                // Restrict means a promocion row cannot be deleted until its artspromo rows are
                // removed first.
                table.ForeignKey(
                          name: "FK_artspromo_promocion",
                          column: x => x.promocionID,
                          principalSchema: "dbo",
                          principalTable: "promocion",
                          principalColumn: "id",
                          onDelete: ReferentialAction.Restrict);
                // The supplier target is stored in the tercero table under its id, so deleting
                // that tercero row is blocked while a promotion row references it.
                table.ForeignKey(
                          name: "FK_artspromo_terceroProveedor",
                          column: x => x.proveedorID,
                          principalSchema: "dbo",
                          principalTable: "tercero",
                          principalColumn: "id",
                          onDelete: ReferentialAction.Restrict);
              });

            /// <inheritdoc />
            // The tables bodega, empresa and grupoinvenfis in dbo must already exist, because they
            // are not created here and the foreign keys below would fail. Every column is
            // required, and estado defaults to true in the database, so an insert that leaves it
            // out gives an active row.
            migrationBuilder.CreateTable(
                name: "invenfis",
                columns: table => new
                {
                    id = table.Column<string>(type: "nvarchar(4)", nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(50)", nullable: false),
                    acronimo = table.Column<string>(type: "nvarchar(20)", nullable: false),
                    estado = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    empresaID = table.Column<string>(type: "nvarchar(6)", nullable: false),
                    bodegaID = table.Column<int>(type: "int", nullable: false),
                    grupoinvenfisID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_invenfis", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict blocks deleting a bodega while any count still points at it. The
                    // same holds for the other two keys.
                    table.ForeignKey(
                        name: "FK_invenfis_bodega",
                        column: x => x.bodegaID,
                        principalSchema: "dbo",
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_invenfis_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_invenfis_grupoinvenfis",
                        column: x => x.grupoinvenfisID,
                        principalSchema: "dbo",
                        principalTable: "grupoinvenfis",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });

            // Unlike invenfis, estado has no database default here, so every insert must supply
            // it.
            migrationBuilder.CreateTable(
                name: "pda",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    vendedorID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    estado = table.Column<bool>(type: "bit", nullable: false),
                    empresaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    bodegaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_pda", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_pda_bodega",
                        column: x => x.bodegaID,
                        principalSchema: "dbo",
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID is nullable, and SQL Server checks this key only when a value is
                    // present. A device with no company passes.
                    table.ForeignKey(
                        name: "FK_pda_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // vendedorID is optional in the same way, and when set it must match a tercero
                    // id.
                    table.ForeignKey(
                        name: "FK_pda_tercerovendedor",
                        column: x => x.vendedorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // ColumnSync is a rowversion that SQL Server rewrites on every insert and update. EF
            // Core checks it on save, so saving a stale copy fails rather than overwriting. mode
            // holds up to eleven integer digits and four decimals, e.g. 12345678901.2345.
            migrationBuilder.CreateTable(
                name: "separado",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    bodegaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: false),
                    mode = table.Column<decimal>(type: "decimal(15,4)", nullable: false),
                    ColumnSync = table.Column<byte[]>(type: "rowversion", rowVersion: true, fixedLength: true, maxLength: 8, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_separado", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Cascade: deleting an articulo also deletes its separado rows.
                    table.ForeignKey(
                        name: "FK_separado_articulo",
                        column: x => x.articuloID,
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict: a bodega still referenced here cannot be deleted until its
                    // separado rows are gone.
                    table.ForeignKey(
                        name: "FK_separado_bodega",
                        column: x => x.bodegaID,
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // The same rule applies to empresa.
                    table.ForeignKey(
                        name: "FK_separado_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// The referenced tables (th.conceptonomina and dbo areacosto, cuenta and empresa) must
            /// already exist, or creating the foreign keys fails.
            /// </summary>
            migrationBuilder.CreateTable(
                name: "conceptosporausentismo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    conceptoID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    conceptoausentismoID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_conceptosporausentismo", x => x.id).Annotation("SqlServer:Clustered", true);
                    // Both columns point at th.conceptonomina.codigo, so each row pairs one
                    // payroll concept with another. Restrict makes deleting either concept fail
                    // while a row still references it.
                    table.ForeignKey("FK_conceptosporausentismo_concepto", x => x.conceptoID, "conceptonomina", "codigo", "th", onDelete: ReferentialAction.Restrict);
                    table.ForeignKey("FK_conceptosporausentismo_conceptoausentismo", x => x.conceptoausentismoID, "conceptonomina", "codigo", "th", onDelete: ReferentialAction.Restrict);
                });

            // Only the payroll concept is required. Null area, company or account columns are not
            // checked against their foreign keys.
            migrationBuilder.CreateTable(
                name: "ctasconceptonomi",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    conceptonominaID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    areacostoID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    empresaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    ctadebitoID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    ctacreditoID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    totalizado = table.Column<bool>(type: "bit", nullable: true),
                    renglon = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ctasconceptonomi", x => x.id).Annotation("SqlServer:Clustered", true);
                    table.ForeignKey("FK_ctasconceptonomi_areacosto", x => x.areacostoID, "areacosto", "codigo", "dbo", onDelete: ReferentialAction.Restrict);
                    table.ForeignKey("FK_ctasconceptonomi_conceptonomina", x => x.conceptonominaID, "conceptonomina", "codigo", "th", onDelete: ReferentialAction.Restrict);
                    table.ForeignKey("FK_ctasconceptonomi_cuentacr", x => x.ctacreditoID, "cuenta", "codigo", "dbo", onDelete: ReferentialAction.Restrict);
                    table.ForeignKey("FK_ctasconceptonomi_cuentadb", x => x.ctadebitoID, "cuenta", "codigo", "dbo", onDelete: ReferentialAction.Restrict);
                    // Company is matched on empresa.id, not on a codigo column like the other
                    // references.
                    table.ForeignKey("FK_ctasconceptonomi_empresa", x => x.empresaID, "empresa", "id", "dbo", onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
			// Creates dbo.CR with every column NOT NULL except the four audit columns, so inserts
			// must supply all the sales values. The discount and surcharge columns are
			// numeric(5,2), holding at most 999.99, and ImporteLocal is numeric(12,2), holding at
			// most 9999999999.99. SQL Server rejects larger values with an overflow error.
			migrationBuilder.CreateTable(
				name: "CR",
				schema: "dbo",
				columns: table => new
				{
					Signo = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
					CodigoUsuario = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: false),
					CodigoUsuarioAuxiliar = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
					CodigoFormaPago = table.Column<int>(type: "int", nullable: false),
					CodigoDelegacionPago = table.Column<int>(type: "int", nullable: false),
					CodigoCaja = table.Column<int>(type: "int", nullable: false),
					Descuento = table.Column<decimal>(type: "numeric(5,2)", nullable: false),
					Recargo = table.Column<decimal>(type: "numeric(5,2)", nullable: false),
					DescuentoLinea = table.Column<decimal>(type: "numeric(5,2)", nullable: false),
					SistemaVentaLinea = table.Column<int>(type: "int", nullable: false),
					ImporteLocal = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
					CodigoFormaEnvio = table.Column<int>(type: "int", nullable: false),
					EsGratuita = table.Column<bool>(type: "bit", nullable: false),
					UsuarioAlta = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
					FechaHoraAlta = table.Column<DateTime>(type: "datetime", nullable: true),
					UsuarioUltimaModificacion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
					FechaHoraUltimaModificacion = table.Column<DateTime>(type: "datetime", nullable: true)
				});

            /// <inheritdoc />
            migrationBuilder.CreateTable(
                name: "condipago",
                columns: table => new
                {
                    codigo = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    nombre = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    vencimiento = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    porcen = table.Column<int>(type: "int", nullable: false),
                    fpagoID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    condventaID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    empresaID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true)
                },
                constraints: table =>
                {
                    // codigo is generated from 1 upward, so inserts must omit it.
                    table.PrimaryKey("PK_condipago", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict refuses deleting a company still referenced here, and NoAction
                    // likewise refuses changing its id. A null empresaID is not checked against
                    // the company table.
                    table.ForeignKey(
                        name: "FK_condipago_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Payment methods follow the same rules. A null fpagoID leaves a term without
                    // a payment method.
                    table.ForeignKey(
                        name: "FK_condipago_fpago",
                        column: x => x.fpagoID,
                        principalSchema: "dbo",
                        principalTable: "fpago",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });

            /// <inheritdoc />
            // decimal(12,2) holds at most 9,999,999,999.99. fechaCierre may be null, but
            // importeCierre always needs a value.
            migrationBuilder.CreateTable(
                name: "turnocaja",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    fechaApertura = table.Column<DateTime>(type: "datetime", nullable: false),
                    fechaCierre = table.Column<DateTime>(type: "datetime", nullable: true),
                    codigo = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: false),
                    nombre = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    importeApertura = table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                    importeCierre = table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                    importeVentas = table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                    abierta = table.Column<bool>(type: "bit", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    modoRestaurante = table.Column<bool>(type: "bit", nullable: false),
                    importeMovCaja = table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                    fpagoID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_turnocaja", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a company fail while it still has shifts, so its
                    // shifts must be removed first. dbo.empresa must already exist when this runs.
                    table.ForeignKey(
                        name: "FK_turnocaja_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // A null fpagoID skips this check. SQL Server needs fpago.codigo to be a
                    // primary or unique key. Restrict makes deleting a payment method fail while
                    // any shift references it.
                    table.ForeignKey(
                        name: "FK_turnocaja_fpago",
                        column: x => x.fpagoID,
                        principalTable: "fpago",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

			// Identity "1, 1" numbers rows from 1 in steps of 1, and numeroMarca is the only
			// nullable column.
			migrationBuilder.CreateTable(
					name: "licrecurso",
					columns: table => new
					{
						id = table.Column<int>(type: "int", nullable: false)
							.Annotation("SqlServer:Identity", "1, 1"),
						cuentausuarioID = table.Column<int>(type: "int", nullable: false),
						articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
						letra = table.Column<byte>(type: "tinyint", nullable: false),
						numeroMarca = table.Column<string>(type: "nvarchar(max)", nullable: true)
					},
					constraints: table =>
			{
				table.PrimaryKey("PK_licrecurso", x => x.id)
							.Annotation("SqlServer:Clustered", true);
				// Restrict blocks deleting an articulo or liccuentausuario row while any
				// licrecurso row still points to it, so dependent rows must be removed first.
				table.ForeignKey(
									name: "FK_licrecurso_articulo",
									column: x => x.articuloID,
									principalSchema: "dbo",
									principalTable: "articulo",
									principalColumn: "codigo",
									onDelete: ReferentialAction.Restrict);
				table.ForeignKey(
									name: "FK_licrecurso_liccuentausuario",
									column: x => x.cuentausuarioID,
									principalSchema: "dbo",
									principalTable: "liccuentausuario",
									principalColumn: "id",
									onDelete: ReferentialAction.Restrict);
			});

            /// <inheritdoc />
            // Up creates only this table, so dbo.empresa, th.nomina and th.periocidadnomina must
            // already exist or the keys fail. Both timestamps are SQL date, so time of day is
            // dropped.
            migrationBuilder.CreateTable(
                name: "periodicidadesnomina",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    nominaID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    periocidadnominaID = table.Column<int>(type: "int", nullable: false),
                    updatedAt = table.Column<DateTime>(type: "date", nullable: false),
                    createdAt = table.Column<DateTime>(type: "date", nullable: true)
                },
                constraints: table =>
                {
                    // Identity "1, 1": ids start at 1, step 1.
                    table.PrimaryKey("PK_periodicidadesnomina", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // With Restrict, a referenced company, payroll or frequency row can't be
                    // deleted while rows here point at it.
                    table.ForeignKey(
                        name: "FK_periodicidadesnomina_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // nominaID is nvarchar(3) to match th.nomina.codigo in the other schema; SQL
                    // Server rejects a foreign key whose column type or length differs.
                    table.ForeignKey(
                        name: "FK_periodicidadesnomina_nomina",
                        column: x => x.nominaID,
                        principalSchema: "th",
                        principalTable: "nomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_periodicidadesnomina_periocidadnomina",
                        column: x => x.periocidadnominaID,
                        principalSchema: "th",
                        principalTable: "periocidadnomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });

            /// <inheritdoc />
            // Every column is NOT NULL except Nombre and TipoDocumentoAFIP, so inserts must supply
            // all amounts, the flag and both dates. The numeric(15,2) columns keep two decimals
            // and 13 integer digits, so 9999999999999.99 is the largest storable amount.
            migrationBuilder.CreateTable(
                name: "TiposDocumento",
                columns: table => new
                {
                    id_TipoDocumento = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    id_Empresa = table.Column<int>(type: "int", nullable: false),
                    Activa = table.Column<bool>(type: "bit", nullable: false),
                    FechaAlta = table.Column<DateTime>(type: "date", nullable: false),
                    FechaModificacion = table.Column<DateTime>(type: "date", nullable: false),
                    IVAComprasSobretasa = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoBase = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoExcento = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoExento = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoIVA = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoIVASobretasa = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoNeto = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoNoGravado = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Nombre = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    PorcentajeSobretasa = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    TipoDocumentoAFIP = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true)
                },
                constraints: table =>
                {
                    // The identity column is the only key, and no other index or uniqueness rule
                    // is declared on this table.
                    table.PrimaryKey("PK_TiposDocumento", x => x.id_TipoDocumento);
                });

            #region Methods
            /// <summary>
            /// ciudad, provart and tariva must already exist in dbo, or the foreign keys fail and the
            /// table is not created.
            /// </summary>
            // No column is an identity, so every insert must supply id itself. precio and
            // fleteminimociudad keep two decimals, so 12.345 is stored as 12.35.
            migrationBuilder.CreateTable(
                name: "provartdetalle",
                columns: table => new
                {
                    id = table.Column<int>(nullable: false),
                    provartID = table.Column<int>(nullable: false),
                    ordinal = table.Column<int>(nullable: false),
                    dia = table.Column<int>(nullable: false),
                    plazo = table.Column<int>(nullable: false),
                    puntoID = table.Column<int>(nullable: false),
                    majoristaID = table.Column<int>(nullable: false),
                    posicion = table.Column<int>(nullable: false),
                    tarivafleteID = table.Column<int>(nullable: false),
                    tiposeg = table.Column<int>(nullable: false),
                    ciudadID = table.Column<int>(nullable: false),
                    precio = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    fleteminimociudad = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    tipoenvio = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // Rows are stored in id order.
                    table.PrimaryKey("PK_provartdetalle", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // A referenced city code cannot be deleted or changed.
                    table.ForeignKey(
                        name: "FK_provartdetalle_ciudad",
                        column: x => x.ciudadID,
                        principalTable: "ciudad",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Restrict);
                    // Deleting a provart row that still has detail rows is rejected, but a changed
                    // provart id is carried over into provartID here.
                    table.ForeignKey(
                        name: "FK_provartdetalle_provart",
                        column: x => x.provartID,
                        principalTable: "provart",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                    // A referenced tax rate code cannot be deleted or changed.
                    table.ForeignKey(
                        name: "FK_provartdetalle_tarivaID",
                        column: x => x.tarivafleteID,
                        principalTable: "tariva",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Restrict);
                });
            #endregion

            // Creates the table with no schema argument, so it lands in the connection's default
            // schema, while every foreign key below points at dbo. The dbo.empresa and dbo.usuario
            // tables must already exist when this runs. Inserts need non-null host names of at
            // most 25 characters.
            migrationBuilder.CreateTable(
                name: "crmentidad",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    logid = table.Column<int>(type: "int", nullable: false),
                    codigo = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    nombre = table.Column<string>(type: "nvarchar(4000)", maxLength: 4000, nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    habilitado = table.Column<bool>(type: "bit", nullable: false),
                    borradoLogico = table.Column<bool>(type: "bit", nullable: false),
                    logPCCreoNombre = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: false),
                    logFechaCreo = table.Column<DateTime>(type: "datetime", nullable: false),
                    logPCModificoNombre = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: false),
                    logFechaModifico = table.Column<DateTime>(type: "datetime", nullable: false),
                    logusucreoID = table.Column<int>(type: "int", nullable: true),
                    logusumodificoID = table.Column<int>(type: "int", nullable: true),
                    responsableID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // Identity seed 1, step 1: ids start at 1, 2, 3, and the clustered key keeps
                    // rows in that order.
                    table.PrimaryKey("PK_crmentidad", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // The foreign key columns are nullable, so a row may have no company or user.
                    table.ForeignKey(
                        name: "FK_crmentidad_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_crmentidad_usuariocreo",
                        column: x => x.logusucreoID,
                        principalSchema: "dbo",
                        principalTable: "usuario",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_crmentidad_usuariomodi",
                        column: x => x.logusumodificoID,
                        principalSchema: "dbo",
                        principalTable: "usuario",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict makes deleting a user fail while any row still names them in any of
                    // these three columns. SQL Server would reject cascading actions here because
                    // several paths lead to usuario.
                    table.ForeignKey(
                        name: "FK_crmentidad_usuariorespon",
                        column: x => x.responsableID,
                        principalSchema: "dbo",
                        principalTable: "usuario",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // Only id is unique, so the same company, device and group can appear in several rows;
            // id counts up from 1 by 1.
            migrationBuilder.CreateTable(
                name: "pdatipodocgrupo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    pdaID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    tipodocgrupoID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_pdatipodocgrupo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a company, device or document group fail while rows
                    // here still reference it, so remove the linking rows first.
                    table.ForeignKey(
                        name: "FK_pdatipodocgrupo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_pdatipodocgrupo_pda",
                        column: x => x.pdaID,
                        principalSchema: "dbo",
                        principalTable: "pda",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // tipodocgrupoID is nullable, so a row may have no group and skip this check;
                    // any non-null value must match an existing tipodocgrupo.codigo.
                    table.ForeignKey(
                        name: "FK_pdatipodocgrupo_tipodocgrupo",
                        column: x => x.tipodocgrupoID,
                        principalSchema: "dbo",
                        principalTable: "tipodocgrupo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // Every link column is non-nullable, so each insert must name an existing row in all
            // six principal tables or it fails.
            migrationBuilder.CreateTable(
                name: "favrecurrconfigprogramacion",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    clienteID = table.Column<int>(type: "int", nullable: false),
                    condipagoID = table.Column<int>(type: "int", nullable: false),
                    favrecurrplantillaID = table.Column<int>(type: "int", nullable: false),
                    fideprogramaID = table.Column<int>(type: "int", nullable: false),
                    tareteID = table.Column<int>(type: "int", nullable: false),
                    tareteivaID = table.Column<int>(type: "int", nullable: false),
                    taricaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The identity starts at 1 and steps by 1, and this clustered key orders the
                    // rows by id.
                    table.PrimaryKey("PK_favrecurrconfigprogramacion", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // The customer column references tercero, so any tercero row used here cannot
                    // be deleted until the referencing rows are removed or repointed.
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_cliente",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // condipago, tarete and tarica are joined on their codigo column, not id, so
                    // that column must stay a primary or unique key in each of them.
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_condipago",
                        column: x => x.condipagoID,
                        principalSchema: "dbo",
                        principalTable: "condipago",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_favrecurrplantilla",
                        column: x => x.favrecurrplantillaID,
                        principalSchema: "dbo",
                        principalTable: "favrecurrplantilla",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_fideprograma",
                        column: x => x.fideprogramaID,
                        principalSchema: "dbo",
                        principalTable: "fideprograma",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_tarete",
                        column: x => x.tareteID,
                        principalSchema: "dbo",
                        principalTable: "tarete",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Both this key and the one above point at tarete.codigo, so a row may name
                    // the same or two different tarete rows, and deleting a tarete row fails while
                    // either column still refers to it.
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_tareteiva",
                        column: x => x.tareteivaID,
                        principalSchema: "dbo",
                        principalTable: "tarete",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_tarica",
                        column: x => x.taricaID,
                        principalSchema: "dbo",
                        principalTable: "tarica",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// Needs dbo.empresa and dbo.tipodoc to exist already, because the foreign keys below refer
            /// to them; without them the table creation fails.
            /// </summary>
            // tasacambiovta is decimal(12,2), so it holds at most 9,999,999,999.99 and keeps a
            // rate to two decimal places only. id starts at 1 and rises by 1.
            migrationBuilder.CreateTable(
                name: "cajapos",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    nombre = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    nombrecajapos = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    nombreimpresora = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: true),
                    descargarinventario = table.Column<bool>(type: "bit", nullable: false),
                    tipodoc1ID = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    tipodoc2ID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    abrirgaveta = table.Column<bool>(type: "bit", nullable: false),
                    monedaID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    monedaID2 = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    almacenID = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    tasacambiovta = table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Clustered on id, so rows are stored in id order.
                    table.PrimaryKey("PK_cajapos", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means a company that still has tills cannot be deleted. empresaID
                    // is not nullable, so every till needs an existing company.
                    table.ForeignKey(
                        name: "FK_cajapos_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // A null tipodoc1ID skips this check. Any other value must match a tipodoc
                    // codigo, and a referenced tipodoc cannot be deleted.
                    table.ForeignKey(
                        name: "FK_cajapos_tipodoc1",
                        column: x => x.tipodoc1ID,
                        principalSchema: "dbo",
                        principalTable: "tipodoc",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This uses the same rule as tipodoc1ID but is checked on its own, so both may
                    // name the same tipodoc.
                    table.ForeignKey(
                        name: "FK_cajapos_tipodoc2",
                        column: x => x.tipodoc2ID,
                        principalSchema: "dbo",
                        principalTable: "tipodoc",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
        // FractionID is an identity seeded at 1 with step 1, so SQL Server assigns it and inserts
        // must leave it out. FROM_DATE, ORG_LEVEL, JOB_LEVEL, MOKHATARAT_COEFFICIENT and every bit
        // column are NOT NULL, so each row needs values for them. Decimal limits follow precision:
        // numeric(8,2) tops out at 999999.99, numeric(12,2) at 9999999999.99 and numeric(15,2) at
        // 9999999999999.99. The short nvarchar coefficient columns reject longer text on insert or
        // update. FROM_TIME_1 and TO_TIME_1 are date, so any time of day is dropped. FROM_TIME_2
        // and TO_TIME_2 are time only.
        migrationBuilder.CreateTable(
                name: "TBL_FractionInfo",
                columns: table => new
                {
                FractionID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                FROM_DATE = table.Column<int>(type: "int", nullable: false),
                DESCRIPTION = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                SALARY_PART = table.Column<decimal>(type: "numeric(8,2)", nullable: true),
                CALCULATION_FORMULA = table.Column<string>(type: "nvarchar(max)", nullable: true),
                PRIORITY = table.Column<int>(type: "int", nullable: true),
                DAY_MARRIED_ALLOWANCE = table.Column<bool>(type: "bit", nullable: false),
                DAY_CHILD_OLDER_ALLOWANCE = table.Column<bool>(type: "bit", nullable: false),
                DAY_CHILD_YOUNGER_ALLOWANCE = table.Column<bool>(type: "bit", nullable: false),
                YEARLY_STEP_POINT_RANKING_COEFFICIENT = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                KEY_POINT_RANKING_COEFFICIENT = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                PART_ORG_JOB_LEVEL_RANK_COEFFICIENT = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                SALARY_CLASSIFICATION_COEFFICIENT = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                APPLICABILITY_TYPE = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                INFORM_ALLOWANCE_COEFFICIENT = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                WORK_PLACE_COEFFICIENT = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                WEEKLY_COEFFICIENT = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                FROM_TIME_1 = table.Column<DateTime>(type: "date", nullable: true),
                TO_TIME_1 = table.Column<DateTime>(type: "date", nullable: true),
                FROM_TIME_2 = table.Column<TimeSpan>(type: "time", nullable: true),
                TO_TIME_2 = table.Column<TimeSpan>(type: "time", nullable: true),
                EQUALIZATION_TYPE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                FMONTH_MIN_CASH_PAY = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                TMONTH_MIN_CASH_PAY = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                SALARY_KIND = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                FARZAND_HAFEZ = table.Column<bool>(type: "bit", nullable: false),
                FARZAND_TAHSILI = table.Column<bool>(type: "bit", nullable: false),
                FARZAND_HAFEZ_E = table.Column<bool>(type: "bit", nullable: false),
                SICKNESS = table.Column<bool>(type: "bit", nullable: false),
                MARRIED_EMPLOYEE = table.Column<bool>(type: "bit", nullable: false),
                MARRIED_ASSURED = table.Column<bool>(type: "bit", nullable: false),
                HAWFEH6 = table.Column<bool>(type: "bit", nullable: false),
                SALARY_TYPE = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                HEYAT_ELMI_SABET = table.Column<bool>(type: "bit", nullable: false),
                MOKHATARAT_COEFFICIENT = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                ORG_LEVEL = table.Column<int>(type: "int", nullable: false),
                PART_CODE = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                JOB_LEVEL = table.Column<int>(type: "int", nullable: false),
                PART_LEVEL_RANK_ID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
        {
                // By SQL Server default this key is clustered on FractionID. Renaming the
                // constraint takes a new migration.
                table.PrimaryKey("PK_TBL_FractionInfo", x => x.FractionID);
                });

        // TaskID is an identity seeded at 1 with step 1. Every other column is nullable, so a log
        // row can be written with any subset of fields. Most text is nvarchar(max). The bounded
        // columns are USERIP (30), LOG_DATE (10), LOG_TIME (8) and LOG_LEVEL (2); a time written
        // as 12:34:56 just fits the 8-character limit. PERSONNEL_NO is numeric(15,2), so stored
        // numbers carry two decimal places.
        migrationBuilder.CreateTable(
                name: "TBL_TASKLOG",
                columns: table => new
                {
                TaskID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                DESCRIPTION = table.Column<string>(type: "nvarchar(max)", nullable: true),
                DESCRIPTION_MAIN = table.Column<string>(type: "nvarchar(max)", nullable: true),
                MESSAGE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                STATUS_TYPE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                REPORT_CODE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                HIT_ATTRIBUTES = table.Column<string>(type: "nvarchar(max)", nullable: true),
                ERROR_LOG_ID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                FRONTENDMETHODNAME = table.Column<string>(type: "nvarchar(max)", nullable: true),
                ERROR_MESSAGE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                JSON_ERROR = table.Column<string>(type: "nvarchar(max)", nullable: true),
                STACK_MESSAGE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                DATA = table.Column<string>(type: "nvarchar(max)", nullable: true),
                DATA_OLD = table.Column<string>(type: "nvarchar(max)", nullable: true),
                PERSONNEL_NO = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                APP_ID = table.Column<int>(type: "int", nullable: true),
                SERVICE_ID = table.Column<int>(type: "int", nullable: true),
                WORK_FLOW_ID = table.Column<int>(type: "int", nullable: true),
                REFID = table.Column<int>(type: "int", nullable: true),
                USERIP = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                LOG_DATE = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                LOG_TIME = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                RESULT_COUNT = table.Column<int>(type: "int", nullable: true),
                LANG_ID = table.Column<int>(type: "int", nullable: true),
                LOG_LEVEL = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                TASK_TYPE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                MODULE_CODE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                SEARCH_VALUE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                CLASS_NAME = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
        {
                // By default this key is clustered on TaskID, so rows are kept in identity order.
                table.PrimaryKey("PK_TBL_TASKLOG", x => x.TaskID);
                });

            /// <inheritdoc />
            // Columns with defaultValueSql get 0 when an insert omits them. The int columns such
            // as cantdcto1, cantmin and proteccion1 have no default, so every insert must supply
            // them. decimal(18,4) keeps four decimals, so 12.34567 is stored as 12.3457. The
            // decimal(18,2) columns keep two, so 12.345 becomes 12.35. datetime values are rounded
            // to steps of about 3 ms.
            migrationBuilder.CreateTable(
               name: "regla",
               columns: table => new
               {       
                   id = table.Column<int>(type: "int", nullable: false)
                       .Annotation("SqlServer:Identity", "1, 1"),
                   codigo = table.Column<string>(type: "varchar(10)", maxLength: 10, nullable: false),
                   nombre = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                   monto2 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                   porcentaje = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   monto = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   fechad = table.Column<DateTime>(type: "datetime", nullable: true),
                   fechah = table.Column<DateTime>(type: "datetime", nullable: true),
                   cantdcto1 = table.Column<int>(type: "int", nullable: false),
                   cantdcto2 = table.Column<int>(type: "int", nullable: false),
                   dcto3 = table.Column<decimal>(type: "decimal(18,2)", nullable: false, defaultValueSql: "((0))"),
                   aumento = table.Column<decimal>(type: "decimal(18,2)", nullable: false, defaultValueSql: "((0))"),
                   cantmin = table.Column<int>(type: "int", nullable: false),
                   cantmax = table.Column<int>(type: "int", nullable: false),
                   montodesc2 = table.Column<decimal>(type: "decimal(18,2)", nullable: false, defaultValueSql: "((0))"),
                   proteccion1 = table.Column<int>(type: "int", nullable: false),
                   proteccion2 = table.Column<int>(type: "int", nullable: false),
                   porcentajefactura = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   montofactura = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   porcen = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   porspref = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   porspcli1 = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   porspcli2 = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   porspcli3 = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   porspres1 = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspres2 = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspres3 = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspvolCli = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspvolRes = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspvolD = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspvolH = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspvolP = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                cantmincombo = table.Column<int>(type: "int", nullable: false),
                                id_ext = table.Column<int>(type: "int", nullable: false),
                                versionControl = table.Column<long>(type: "bigint", nullable: false),
                                estado = table.Column<int>(type: "int", nullable: false),
                                creadoPor = table.Column<int>(type: "int", nullable: false),
                                modificadoPor = table.Column<int>(type: "int", nullable: false),
                                creado = table.Column<DateTime>(type: "datetime", nullable: false),
                                modificado = table.Column<DateTime>(type: "datetime", nullable: false),
                                bodegaID = table.Column<int>(type: "int", nullable: true),
                                empresaID = table.Column<int>(type: "int", nullable: true),
                                gruporeglaID = table.Column<int>(type: "int", nullable: true),
                                grupoterID = table.Column<int>(type: "int", nullable: true),
                                grupovendID = table.Column<int>(type: "int", nullable: true),
                                tipodocID = table.Column<int>(type: "int", nullable: true),
                                tipodocgrupoID = table.Column<int>(type: "int", nullable: true),
                                clienteID = table.Column<int>(type: "int", nullable: true),
                                proveedorID = table.Column<int>(type: "int", nullable: true),
                                vendedorID = table.Column<int>(type: "int", nullable: true),
                                zonaID = table.Column<int>(type: "int", nullable: true),
                                fpagoID = table.Column<int>(type: "int", nullable: true)
               },
               constraints: table =>
               {
                   // A clustered key stores rows in id order. The identity seed and step of 1 give
                   // the first rule id 1, then 2, 3 and so on.
                   table.PrimaryKey("PK_regla", x => x.id)
                      .Annotation("SqlServer:Clustered", true);
                   // This key and the other rule keys below use Restrict, so deleting a referenced
                   // row fails while any rule still points at it. A null key column is not
                   // checked, so a rule may be tied to none of these tables. The principal tables
                   // live in dbo and must already exist when this migration runs, or creating the
                   // constraint fails.
                   table.ForeignKey(
                            name: "FK_regla_bodega",
                            column: x => x.bodegaID,
                            principalTable: "bodega",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        // The customer, supplier and seller keys all reference tercero.id, so one
                        // tercero row can fill any of the three roles on the same or different
                        // rules.
                        table.ForeignKey(
                            name: "FK_regla_cliente",
                            column: x => x.clienteID,
                            principalTable: "tercero",
                            principalColumn: "id",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_empresa",
                            column: x => x.empresaID,
                            principalTable: "empresa",
                            principalColumn: "id",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_fpago",
                            column: x => x.fpagoID,
                            principalTable: "fpago",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_gruporegla",
                            column: x => x.gruporeglaID,
                            principalTable: "gruporegla",
                            principalColumn: "id",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_grupoter",
                            column: x => x.grupoterID,
                            principalTable: "grupoter",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_grupovendedor",
                            column: x => x.grupovendID,
                            principalTable: "grupoter",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_proveedor",
                            column: x => x.proveedorID,
                            principalTable: "tercero",
                            principalColumn: "id",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_tipodoc",
                            column: x => x.tipodocID,
                            principalTable: "tipodoc",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_tipodocgrupo",
                            column: x => x.tipodocgrupoID,
                            principalTable: "tipodocgrupo",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_vendedor",
                            column: x => x.vendedorID,
                            principalTable: "tercero",
                            principalColumn: "id",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_zona",
                            column: x => x.zonaID,
                            principalTable: "zona",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                    });

                // The call runs once for each listed name, after the table has been created;
                // adding a name to the array applies the same call to that table.
                foreach (var tableName in new[] { "regla" })
                {
                    migrationBuilder.EnableVersionControl(tableName);
                }

                // id here is not an identity column, so each insert must supply it. min and max
                // are text up to varchar(max), and neither accepts null.
                migrationBuilder.CreateTable(
                  name: "reglacondicion",
                  columns: table => new
                  {
                      id = table.Column<int>(type: "int", nullable: false),
                      categoria = table.Column<int>(type: "int", nullable: false),
                      tipo = table.Column<int>(type: "int", nullable: false),
                      hijoIndex = table.Column<int>(type: "int", nullable: true),
                      min = table.Column<string>(type: "varchar(max)", nullable: false),
                      max = table.Column<string>(type: "varchar(max)", nullable: false),
                      reglaID = table.Column<int>(type: "int", nullable: false)
                  },
                  constraints: table =>
                  {
                      // Cascade means deleting a rule also deletes all of its conditions. reglaID
                      // is not nullable, so every condition must belong to an existing rule.
                      table.ForeignKey(
                            name: "FK_regla_rangoMonto",
                            column: x => x.reglaID,
                            principalTable: "regla",
                            principalColumn: "id",
                            onDelete: ReferentialAction.Cascade);
                  });

                // This call follows the same pattern as for regla and runs only after
                // reglacondicion has been created.
                foreach (var tableName in new[] { "reglacondicion" })
                {
                    migrationBuilder.EnableVersionControl(tableName);
                }

            /// <inheritdoc />
            // Only contrato is created here, so all nine principal tables in dbo and th must
            // already exist or adding the foreign keys fails.
            migrationBuilder.CreateTable(
                name: "contrato",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    areadatosID = table.Column<int>(type: "int", nullable: true),
                    bancoID = table.Column<int>(type: "int", nullable: true),
                    cargoID = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    ccostoID = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    ciudadID = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    nominaID = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    riesgoID = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    terceroID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // The identity column numbers contracts from 1 in steps of 1, and the
                    // clustered key stores rows in that order.
                    table.PrimaryKey("PK_contrato", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict stops a referenced row from being deleted while a contract points
                    // at it, and NoAction rejects changing its key. Every link is nullable, so a
                    // contract may leave any reference empty.
                    table.ForeignKey(
                        name: "FK_contrato_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // The bank link also points at dbo.tercero, so bancoID and terceroID both
                    // reference tercero rows. A tercero row stays undeletable while any contract
                    // uses it in either role.
                    table.ForeignKey(
                        name: "FK_contrato_banco",
                        column: x => x.bancoID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Position, payroll and risk class live in the th schema and are keyed by
                    // codigo, not id. Their foreign key columns are nvarchar(450) so their type
                    // matches a string key that fits SQL Server's index key size limit.
                    table.ForeignKey(
                        name: "FK_contrato_cargo",
                        column: x => x.cargoID,
                        principalSchema: "th",
                        principalTable: "cargo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_contrato_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_contrato_ciudad",
                        column: x => x.ciudadID,
                        principalSchema: "dbo",
                        principalTable: "ciudad",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_contrato_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_contrato_nomina",
                        column: x => x.nominaID,
                        principalSchema: "th",
                        principalTable: "nomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_contrato_riesgo",
                        column: x => x.riesgoID,
                        principalSchema: "th",
                        principalTable: "riesgo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_contrato_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });

            /// <summary>
            /// Creates tables in the default schema. crm.crmentidad must already exist when this runs,
            /// because both foreign keys below reference it.
            /// </summary>
            // No identity annotation on id, so the database generates no value and every insert
            // must supply one.
            migrationBuilder.CreateTable(
                name: "actividad",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    iniciofecha = table.Column<DateTime>(type: "datetime", nullable: false),
                    realestado = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    finalfecha = table.Column<DateTime>(type: "datetime", nullable: true),
                    tipoactividad = table.Column<int>(type: "int", nullable: true),
                    requerimientoid = table.Column<int>(type: "int", nullable: false),
                    actividadpadreid = table.Column<int>(type: "int", nullable: true),
                    niveltarea = table.Column<int>(type: "int", nullable: true),
                    fecha = table.Column<DateTime>(type: "datetime", nullable: false),
                    duracion = table.Column<int>(type: "int", nullable: false),
                    userratingguid = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                    userrating = table.Column<int>(type: "int", nullable: true),
                    ratingdate = table.Column<DateTime>(type: "datetime", nullable: true),
                    ratingcomment = table.Column<string>(type: "varchar(512)", unicode: false, maxLength: 512, nullable: true),
                    requestorguid = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                    workerguid = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: false),
                    userguid = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                },
                constraints: table =>
                {
                    // id is both the primary key and the foreign key, so each actividad row shares
                    // its id with exactly one crmentidad row.
                    table.PrimaryKey("PK_actividad", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Cascade means deleting the crmentidad row also deletes its actividad row,
                    // with no check from the application.
                    table.ForeignKey(
                        name: "FK_actividad_crmentidad",
                        column: x => x.id,
                        principalSchema: "crm",
                        principalTable: "crmentidad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });

            // campana uses the same shared-key layout as actividad: its id must already exist in
            // crm.crmentidad.
            migrationBuilder.CreateTable(
                name: "campana",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    nombre = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_campana", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes SQL Server reject deleting a crmentidad row while a campana
                    // row still uses its id, so the campana must be deleted first.
                    table.ForeignKey(
                        name: "FK_campana_crmentidad",
                        column: x => x.id,
                        principalSchema: "crm",
                        principalTable: "crmentidad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // suscripcion declares no key or foreign key here, so its id is neither unique-checked
            // nor tied to crmentidad by this migration. ratingcomment in actividad is varchar, so
            // text outside the column's code page is not stored as entered.
            migrationBuilder.CreateTable(
                name: "suscripcion",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    modelo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    bateria = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    periodounidades = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    periodo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    tipoperiodo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    estadoperiodo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    precio4 = table.Column<string>(type: "nvarchar(83)", maxLength: 83, nullable: true),
                    tipoiva4 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    transaccion4 = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                    version = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    contratoguid = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    numerocontrato = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    actualizada = table.Column<bool>(type: "bit", nullable: false),
                });

            /// <summary>
            /// Creates the weekly schedule table with one position column per weekday and an optional
            /// active flag.
            /// </summary>
            migrationBuilder.CreateTable(
                name: "favrecurrprogramacion",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    favrecurrconfigprogramacionID = table.Column<int>(type: "int", nullable: false),
                    lunesposicion = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    martesposicion = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    miercolesposicion = table.Column<string>(type: "nvarchar(7)", maxLength: 7, nullable: true),
                    juevesposicion = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    viernesposicion = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    sabadoposicion = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    domingoposicion = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    activo = table.Column<bool>(type: "bit", nullable: true)
                },
                constraints: table =>
                {
                    // Clustered on the identity id, which starts at 1 and steps by 1, so new rows
                    // append at the end of the index.
                    table.PrimaryKey("PK_favrecurrprogramacion", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Deleting a favrecurrconfigprogramacion row fails while any entry still
                    // points to it, so entries must be removed first. That table is not created
                    // here and must already exist in dbo before this runs.
                    table.ForeignKey(
                        name: "FK_favrecurrprogramacion_favrecurrconfigprogramacion",
                        column: x => x.favrecurrconfigprogramacionID,
                        principalSchema: "dbo",
                        principalTable: "favrecurrconfigprogramacion",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// The referenced tables in dbo must already exist when this runs, because each foreign key
            /// is created together with its table.
            /// </summary>
           // Every column is non-nullable and each reference has a foreign key, so a row can only
           // be inserted once the article, warehouse, company, group, line, brand, supplier and
           // rule all exist; no dimension can be left empty.
           migrationBuilder.CreateTable(
            name: "reglaart",
            columns: table => new
            {
                id = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                empresaID = table.Column<int>(type: "int", nullable: false),
                articuloID = table.Column<int>(type: "int", nullable: false),
                grupoID = table.Column<int>(type: "int", nullable: false),
                bodegaID = table.Column<int>(type: "int", nullable: false),
                lineaID = table.Column<int>(type: "int", nullable: false),
                marcaID = table.Column<int>(type: "int", nullable: false),
                proveedorID = table.Column<int>(type: "int", nullable: false),
                reglaID = table.Column<int>(type: "int", nullable: false)
            },
            constraints: table =>
            {
                // Identity "1, 1" seeds at 1 and steps by 1, so ids run 1, 2, 3 and so on.
                table.PrimaryKey("PK_reglaart", x => x.id)
                    .Annotation("SqlServer:Clustered", true);
                // Restrict makes deleting a referenced row fail rather than cascade, so dependent
                // reglaart rows must be removed first. The same holds for every key below.
                table.ForeignKey(
                    name: "FK_reglaart_articulo",
                    column: x => x.articuloID,
                    principalTable: "articulo",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_reglaart_bodega",
                    column: x => x.bodegaID,
                    principalTable: "bodega",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_reglaart_empresa",
                    column: x => x.empresaID,
                    principalTable: "empresa",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_reglaart_grupo",
                    column: x => x.grupoID,
                    principalTable: "grupo",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_reglaart_linea",
                    column: x => x.lineaID,
                    principalTable: "linea",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_reglaart_marca",
                    column: x => x.marcaID,
                    principalTable: "marca",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_reglaart_promocion",
                    column: x => x.reglaID,
                    principalTable: "regla",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                // proveedorID references tercero.id, so any tercero row satisfies this key.
                table.ForeignKey(
                    name: "FK_reglaart_terceroProveedor",
                    column: x => x.proveedorID,
                    principalTable: "tercero",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
            });

            // tipo is smallint, so stored values must lie between -32768 and 32767.
            migrationBuilder.CreateTable(
                name: "licmoduloempresa",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    recursoempresaID = table.Column<int>(type: "int", nullable: false),
                    tipo = table.Column<short>(type: "smallint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_licmoduloempresa", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // A licrecursoempresa row cannot be deleted while module licences still
                    // reference it.
                    table.ForeignKey(
                        name: "FK_licmoduloempresa_licrecursoempresa",
                        column: x => x.recursoempresaID,
                        principalTable: "licrecursoempresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // SQL Server fills intIUDTransactionID as an identity that starts at 1 and steps by 1,
            // so inserts must leave it out unless IDENTITY_INSERT is on. numeric(12,2) keeps two
            // decimals and tops out at 9,999,999,999.99; numeric(15,2) allows 13 integer digits.
            // Columns typed date drop any time of day, and chrSAPManualRefNo holds one character.
            migrationBuilder.CreateTable(
                name: "ECommercMasterOrder",
                columns: table => new
                {
                    intIUDTransactionID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    IsNullable = table.Column<bool>(type: "bit", nullable: false),
                    RequiredJunctionTable = table.Column<bool>(type: "bit", nullable: false),
                    chrSAPManualRefNo = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    chrCurrency = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    mnyLocalCurrecyValue = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    intWHStatusID = table.Column<int>(type: "int", nullable: false),
                    chrOrderCurrency = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    intHasDiscount = table.Column<int>(type: "int", nullable: true),
                    intPromotionCode = table.Column<int>(type: "int", nullable: true),
                    dtmCancelDate = table.Column<DateTime>(type: "date", nullable: true),
                    dtmInvDate = table.Column<DateTime>(type: "date", nullable: true),
                    intGrandTotal = table.Column<int>(type: "int", nullable: false),
                    intInvoiceNo = table.Column<int>(type: "int", nullable: false),
                    monDiscountValue = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    chrOrderStatus = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: true)
                });

            // No schema is given, so the table goes into the model's default schema, while its
            // principal tables live in "th" and "dbo"; all five must already exist when this runs.
            // The numeric(15,4) columns hold 11 integer and 4 decimal digits, up to
            // 99999999999.9999.
            migrationBuilder.CreateTable(
                name: "conceptofijo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    nominaID = table.Column<int>(type: "int", nullable: true),
                    contratoID = table.Column<int>(type: "int", nullable: false),
                    conceptonominaID = table.Column<int>(type: "int", nullable: false),
                    periodonomiID = table.Column<int>(type: "int", nullable: true),
                    fechaalta = table.Column<DateTime>(type: "date", nullable: false),
                    fechabaja = table.Column<DateTime>(type: "date", nullable: true),
                    importe = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    part = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    emp = table.Column<decimal>(type: "numeric(15,4)", nullable: false)
                },
                constraints: table =>
                {
                    // The clustered key is the identity id, which starts at 1 and steps by 1.
                    table.PrimaryKey("PK_conceptofijo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // This key references conceptonomina.codigo, not id, so codigo must be a
                    // primary or unique key there.
                    table.ForeignKey(
                        name: "FK_conceptofijo_conceptonomina",
                        column: x => x.conceptonominaID,
                        principalSchema: "th",
                        principalTable: "conceptonomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_conceptofijo_contrato",
                        column: x => x.contratoID,
                        principalSchema: "th",
                        principalTable: "contrato",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // With Restrict, deleting a company fails while any row here still references
                    // it. Every foreign key in this table does the same.
                    table.ForeignKey(
                        name: "FK_conceptofijo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // nominaID is nullable, and a null value skips this check; periodonomiID below
                    // works the same way.
                    table.ForeignKey(
                        name: "FK_conceptofijo_nomina",
                        column: x => x.nominaID,
                        principalSchema: "th",
                        principalTable: "nomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_conceptofijo_periodonomi",
                        column: x => x.periodonomiID,
                        principalSchema: "th",
                        principalTable: "periodonomi",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // Valor decimal(15,6) holds at most nine integer digits (999,999,999.999999). Hora and
            // cantidad keep two decimals. tipo holds at most two non-Unicode characters. The date
            // column stores no time of day.
            migrationBuilder.CreateTable(
                name: "novedad",
                schema: "th",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    date = table.Column<DateTime>(type: "date", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    conceptonominaID = table.Column<int>(type: "int", nullable: false),
                    conceptonominaID2 = table.Column<int>(type: "int", nullable: false),
                    contratoID = table.Column<int>(type: "int", nullable: false),
                    tipo = table.Column<string>(type: "varchar(2)", unicode: false, maxLength: 2, nullable: false),
                    Valor = table.Column<decimal>(type: "decimal(15,6)", nullable: false),
                    Hora = table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                    cantidad = table.Column<decimal>(type: "decimal(12,2)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_novedad", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict blocks deleting a concept while any entry references it.
                    table.ForeignKey(
                        name: "FK_novedad_conceptonomina",
                        column: x => x.conceptonominaID,
                        principalSchema: "th",
                        principalTable: "conceptonomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This second concept column is not nullable, so every entry must carry two
                    // valid conceptonomina codes; both keys reference codigo, not an id.
                    table.ForeignKey(
                        name: "FK_novedad_conceptonomina2",
                        column: x => x.conceptonominaID2,
                        principalSchema: "th",
                        principalTable: "conceptonomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_novedad_contrato",
                        column: x => x.contratoID,
                        principalSchema: "th",
                        principalTable: "contrato",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The company table sits in the dbo schema. It and the th tables referenced
                    // here must already exist when Up runs.
                    table.ForeignKey(
                        name: "FK_novedad_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// Up creates both tables. Neither references the other, so their order is free, but
            /// th.contrato, dbo.empresa, crm.actividad and dbo.tercero must already exist or creating
            /// the foreign keys fails.
            /// </summary>
            // One row per balance, tied to one contract and one company. terceroID has no foreign
            // key here, so any int is accepted.
            migrationBuilder.CreateTable(
                name: "saldoprestacionsocial",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    descri = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    contratoID = table.Column<int>(type: "int", nullable: false),
                    fecha = table.Column<DateTime>(type: "date", nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    documento = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    claseconcepto = table.Column<int>(type: "int", nullable: false),
                    valorbaseconcepto = table.Column<decimal>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // The identity starts at 1 and steps by 1, so the clustered key grows in
                    // insert order.
                    table.PrimaryKey("PK_saldoprestacionsocial", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Deleting a contract silently deletes its balance rows.
                    table.ForeignKey(
                        name: "FK_saldoprestacionsocial_contrato",
                        column: x => x.contratoID,
                        principalSchema: "th",
                        principalTable: "contrato",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a company also removes its balances, unlike cntactivirel below,
                    // which blocks the delete.
                    table.ForeignKey(
                        name: "FK_saldoprestacionsocial_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Cascade);
                });

            // There is no unique constraint, so the same third party, activity and company can be
            // linked more than once.
            migrationBuilder.CreateTable(
                name: "cntactivirel",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    actividadID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_cntactivirel", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Deleting an activity removes its links.
                    table.ForeignKey(
                        name: "FK_cntactivirel_actividad",
                        column: x => x.actividadID,
                        principalSchema: "crm",
                        principalTable: "actividad",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Cascade);
                    // Restrict: a company or third party that still has links cannot be deleted
                    // until those links are removed.
                    table.ForeignKey(
                        name: "FK_cntactivirel_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_cntactivirel_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // No schema is given, so this table goes in the model's default schema. The crm and
            // dbo principal tables must already exist, or adding the foreign keys fails.
            migrationBuilder.CreateTable(
                name: "crmactivirel",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    actividadID = table.Column<int>(type: "int", nullable: true),
                    crmentidadID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    clienteID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_crmactivirel", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Deleting an activity deletes its link rows. Rows with a null actividadID are
                    // never cascaded.
                    table.ForeignKey(
                        name: "FK_crmactivirel_actividad",
                        column: x => x.actividadID,
                        principalSchema: "crm",
                        principalTable: "actividad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    // A null crmentidadID is not checked. A set value must match a crmentidad id,
                    // so this column must keep the principal key's nvarchar(20) type.
                    table.ForeignKey(
                        name: "FK_crmactivirel_crmentidad",
                        column: x => x.crmentidadID,
                        principalSchema: "crm",
                        principalTable: "crmentidad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The company and client keys are required, so every link names both. Restrict
                    // makes their deletes fail while links exist.
                    table.ForeignKey(
                        name: "FK_crmactivirel_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_crmactivirel_tercero",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // Every referenced table must already exist when this runs, or creating the foreign
            // keys fails. departamentoID, ciudadID and the resp/super IDs get no foreign key in
            // this definition.
            migrationBuilder.CreateTable(
                name: "cliente",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    codigo = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    nombre = table.Column<string>(type: "varchar(512)", maxLength: 512, nullable: true),
                    direccion = table.Column<string>(type: "varchar(512)", maxLength: 512, nullable: true),
                    departamentoID = table.Column<int>(type: "int", nullable: false),
                    ciudadID = table.Column<int>(type: "int", nullable: false),
                    zonaID = table.Column<int>(type: "int", nullable: true),
                    clasificacion1ID = table.Column<int>(type: "int", nullable: true),
                    clasificacion2ID = table.Column<int>(type: "int", nullable: true),
                    listprecioID = table.Column<int>(type: "int", nullable: true),
                    esprospecto = table.Column<bool>(type: "bit", nullable: false),
                    canalventaID = table.Column<int>(type: "int", nullable: false, defaultValueSql: "((2))"),
                    campanaID = table.Column<int>(type: "int", nullable: true),
                    origencontactoID = table.Column<int>(type: "int", nullable: true, comment: "Origen por el que es Conocido nuestro producto"),
                    respventaID = table.Column<int>(type: "int", nullable: true),
                    supervendedorID = table.Column<int>(type: "int", nullable: true),
                    supercorresponsalID = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false, defaultValueSql: "((17))"),
                    bpshbilagarantizado = table.Column<string>(type: "varchar(16)", unicode: false, maxLength: 16, nullable: true, comment: "Número de Tarjeta BPS, Cheque que da la Garantía"),
                    bpshbilagfechavence = table.Column<DateTime>(type: "datetime", nullable: true),
                    bpshbicompraenpromocion = table.Column<bool>(type: "bit", nullable: false, comment: "Indica que la ultima compra fue bajo una promoción de BPS"),
                    chequevtabilagarantizado = table.Column<string>(type: "varchar(16)", unicode: false, maxLength: 16, nullable: true, comment: "Número de Tarjeta BPS, Cheque que da la Garantía"),
                    chequevtabilagfechavence = table.Column<DateTime>(type: "datetime", nullable: true),
                    chequevtabicompraenpromocion = table.Column<bool>(type: "bit", nullable: false, comment: "Indica que la ultima compra fue bajo una promoción de Cheque Vitamina"),
                    credilistabilagarantizado = table.Column<string>(type: "varchar(16)", unicode: false, maxLength: 16, nullable: true, comment: "Número de Tarjeta BPS, Cheque que da la Garantía"),
                    credilistabilagfechavence = table.Column<DateTime>(type: "datetime", nullable: true),
                    credilistabicompraenpromocion = table.Column<bool>(type: "bit", nullable: false, comment: "Indica que la ultima compra fue bajo una promoción de CrediLista"),
                    dias_inactividad = table.Column<int>(type: "int", nullable: true),
                    fecha_primera_compra = table.Column<DateTime>(type: "datetime", nullable: false),
                    import_estimada_prox_compra = table.Column<decimal>(type: "decimal(18,3)", nullable: true),
                    recibir_campana = table.Column<bool>(type: "bit", nullable: false),
                    momento_maximo_compra = table.Column<DateTime>(type: "datetime", nullable: false),
                    clientessincompraultimos3meses = table.Column<bool>(type: "bit", nullable: false, defaultValueSql: "((0))"),
                    compradisponiblepromocionfueradeproceso = table.Column<bool>(type: "bit", nullable: false, defaultValueSql: "((0))"),
                    rut = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true)
                },
                constraints: table =>
                {
                    // The clustered index follows the shared tercero id.
                    table.PrimaryKey("PK_cliente", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // The principal table lives in the crm schema, not dbo. A null campanaID means
                    // no campaign and skips the check.
                    table.ForeignKey(
                        name: "FK_cliente_campana",
                        column: x => x.campanaID,
                        principalSchema: "crm",
                        principalTable: "campana",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Inserts that omit canalventaID get 2, so a canalventa row with codigo 2 must
                    // exist or the insert fails. The key targets codigo, not id, so codigo must be
                    // unique in canalventa.
                    table.ForeignKey(
                        name: "FK_cliente_canalventa",
                        column: x => x.canalventaID,
                        principalSchema: "dbo",
                        principalTable: "canalventa",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Inserts that omit empresaID get 17, so an empresa row with id 17 must exist
                    // or the insert fails. While customers reference a company, it cannot be
                    // deleted.
                    table.ForeignKey(
                        name: "FK_cliente_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Targets listprecio.codigo despite the ID suffix. A null listprecioID skips
                    // the check, and a price list in use cannot be deleted.
                    table.ForeignKey(
                        name: "FK_cliente_listprecio",
                        column: x => x.listprecioID,
                        principalSchema: "dbo",
                        principalTable: "listprecio",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // A null origencontactoID skips the check. An origin still referenced by a
                    // customer cannot be deleted.
                    table.ForeignKey(
                        name: "FK_cliente_origencontacto",
                        column: x => x.origencontactoID,
                        principalSchema: "crm",
                        principalTable: "origencontacto",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Shares its key with the tercero row, so each cliente row is a subtype of one
                    // third-party record. id has no identity, so inserts must supply an existing
                    // tercero id. Deleting that tercero deletes this row too.
                    table.ForeignKey(
                        name: "FK_cliente_tercero",
                        column: x => x.id,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    // Targets zona.codigo, not id. A null zonaID is allowed, and a zone in use
                    // cannot be deleted.
                    table.ForeignKey(
                        name: "FK_cliente_zona",
                        column: x => x.zonaID,
                        principalSchema: "dbo",
                        principalTable: "zona",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // The crm tables and dbo.tercero must already exist when this runs, or the foreign
            // keys fail.
            migrationBuilder.CreateTable(
                name: "oportunidad",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    prefijo = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    campanaID = table.Column<int>(type: "int", nullable: true),
                    clienteID = table.Column<int>(type: "int", nullable: false),
                    valoraproxcierre = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                    origencontactoID = table.Column<int>(type: "int", nullable: true),
                    fecha = table.Column<DateTime>(type: "date", nullable: false),
                    notas = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    causperdioportuID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_oportunidad", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // A null campanaID skips this check. Restrict blocks deleting a campaign that
                    // is still referenced.
                    table.ForeignKey(
                        name: "FK_oportunidad_campana",
                        column: x => x.campanaID,
                        principalSchema: "crm",
                        principalTable: "campana",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // causperdioportuID is a non-nullable string, so every row needs a matching
                    // reason row.
                    table.ForeignKey(
                        name: "FK_oportunidad_causperdioportuni",
                        column: x => x.causperdioportuID,
                        principalSchema: "crm",
                        principalTable: "causperdioportu",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // id is both the primary key and a foreign key to crm.crmentidad, so each
                    // opportunity shares its key with an existing entity row. The column has no
                    // identity, so the value must come from that entity. Deleting the entity row
                    // cascades and removes the opportunity.
                    table.ForeignKey(
                        name: "FK_oportunidad_crmentidad",
                        column: x => x.id,
                        principalSchema: "crm",
                        principalTable: "crmentidad",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_oportunidad_origencontacto",
                        column: x => x.origencontactoID,
                        principalSchema: "crm",
                        principalTable: "origencontacto",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // The customer table lives in dbo, not crm.
                    table.ForeignKey(
                        name: "FK_oportunidad_tercero",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // The four dbo tables referenced below must exist before this runs. porcentaje is
            // numeric(10,4): up to 999999.9999 with four decimals, so 100 split in thirds stores
            // 33.3333 each and sums to 99.9999.
            migrationBuilder.CreateTable(
                name: "distrisepara",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    documentID = table.Column<int>(type: "int", nullable: false),
                    actcompa = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    sucursal = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    porcentaje = table.Column<decimal>(type: "numeric(10,4)", nullable: true),
                    terceroID = table.Column<int>(type: "int", nullable: true),
                    distriactividadID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_distrisepara", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a referenced row fail while any split still points
                    // at it. The same applies to the keys below.
                    table.ForeignKey(
                        name: "FK_distrisepara_distriactividad",
                        column: x => x.distriactividadID,
                        principalSchema: "dbo",
                        principalTable: "distriactividad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_distrisepara_document",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID and terceroID are nullable, so a null skips the check. documentID
                    // and distriactividadID always need a match.
                    table.ForeignKey(
                        name: "FK_distrisepara_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_distrisepara_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // The database assigns id as 1, 2, 3 and so on, so inserts leave it out. basedonID is
            // the only optional column and holds at most 30 characters.
            migrationBuilder.CreateTable(
                name: "itcheque",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    chequeID = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    sysKeyCreateUser = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    basedonID = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    documentID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itcheque", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a cheque fail while any itcheque row still points to
                    // it, so the links must be removed first.
                    table.ForeignKey(
                        name: "FK_itcheque_cheque",
                        column: x => x.chequeID,
                        principalSchema: "dbo",
                        principalTable: "cheque",
                        principalColumn: "chequeID",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a documento row also deletes its itcheque rows, so a link never
                    // outlives its document.
                    table.ForeignKey(
                        name: "FK_itcheque_documento",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    // The same applies to companies: an empresa that still has itcheque rows
                    // cannot be deleted.
                    table.ForeignKey(
                        name: "FK_itcheque_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// Every table named in the foreign keys below must already exist in dbo with its key
            /// column, or creating the table fails.
            /// </summary>
            // The decimal(18,2) columns keep two places, so SQL Server rounds on store: a cantidad
            // of 1.255 is saved as 1.26, and the largest value is 9999999999999999.99.
            migrationBuilder.CreateTable(
                name: "itcontab",
                columns: table => new
                {
                    id = table.Column<short>(type: "smallint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    docrelaID = table.Column<int>(type: "int", nullable: true),
                    tipoignora = table.Column<short>(type: "smallint", nullable: true),
                    consecutivoignora = table.Column<int>(type: "int", nullable: true),
                    ccostoID = table.Column<string>(type: "nchar(5)", fixedLength: true, maxLength: 5, nullable: true),
                    comparterceroID = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    conteo = table.Column<int>(type: "int", nullable: true),
                    consecutivo = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    cuentaID = table.Column<string>(type: "nchar(14)", fixedLength: true, maxLength: 14, nullable: true),
                    debito = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    debitoalterna = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    credito = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    creditoalterna = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    estado = table.Column<short>(type: "smallint", nullable: true),
                    bancocxcxp = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    fechacxcxp = table.Column<DateTime>(type: "datetime", nullable: true),
                    facturaprioridad = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    documentoprioridad = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    vendedorsucursal = table.Column<string>(type: "nchar(5)", fixedLength: true, maxLength: 5, nullable: true),
                    vendedorterceroid = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    vendedorcliente = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    actimovimientosku = table.Column<string>(type: "nchar(26)", fixedLength: true, maxLength: 26, nullable: true),
                    cantidad = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    bodegaID = table.Column<string>(type: "varchar(6)", maxLength: 6, nullable: true),
                    localizacionID = table.Column<string>(type: "varchar(15)", maxLength: 15, nullable: true),
                    vendestado = table.Column<short>(type: "smallint", nullable: true),
                    vendcantfactura = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    transnumerica1 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    transnumerica2 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    transnumerica3 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    transnumerica4 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    transnumerica5 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    transacceso1 = table.Column<short>(type: "smallint", nullable: true),
                    transacceso2 = table.Column<short>(type: "smallint", nullable: true),
                    transacceso3 = table.Column<short>(type: "smallint", nullable: true),
                    textofoto = table.Column<string>(type: "varchar(150)", maxLength: 150, nullable: true),
                    actcontenedorID = table.Column<string>(type: "nchar(22)", fixedLength: true, maxLength: 22, nullable: true),
                    paqcuartalcod = table.Column<short>(type: "smallint", nullable: true),
                    paqsectorcod = table.Column<short>(type: "smallint", nullable: true),
                    paqbloquecod = table.Column<short>(type: "smallint", nullable: true),
                    actcosteconomicotime = table.Column<TimeSpan>(type: "time", nullable: true),
                    accionID = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    doctoprovprioridad = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    transplacanirrfuente = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: true),
                    activopolizatiporyd = table.Column<short>(type: "smallint", nullable: true),
                    activopolizatiporenovID = table.Column<string>(type: "nchar(6)", fixedLength: true, maxLength: 6, nullable: true),
                    articuloID = table.Column<string>(type: "nchar(15)", fixedLength: true, maxLength: 15, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    areadatosID = table.Column<int>(type: "int", nullable: false),
                    documentID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key is a smallint identity starting at 1 and stepping by 1, so it tops
                    // out at 32767 rows. The next insert after that fails with an overflow.
                    table.PrimaryKey("PK_itcontab", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Like every key below, Restrict makes deleting a referenced row fail while
                    // any line still points at it. Lines must be removed or repointed first.
                    table.ForeignKey(
                        name: "FK_itcontab_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // articuloID is not nullable, so every line must name an existing articulo
                    // code. codigo must be a primary or unique key for SQL Server to accept the
                    // reference.
                    table.ForeignKey(
                        name: "FK_itcontab_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // bodegaID is nullable, so a line without a warehouse skips this check. Any
                    // value that is given must match an existing bodega code.
                    table.ForeignKey(
                        name: "FK_itcontab_bodega",
                        column: x => x.bodegaID,
                        principalSchema: "dbo",
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // ccostoID is an optional nchar(5). A null skips the check, and a value given
                    // must exist in ccosto.
                    table.ForeignKey(
                        name: "FK_itcontab_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // cuentaID is nullable here even though debit and credit amounts are stored on
                    // the line. The database does not force a line to carry an account.
                    table.ForeignKey(
                        name: "FK_itcontab_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // documentID is required and docrelaID is optional, and both point at
                    // documento. Giving either key a cascading delete could make SQL Server reject
                    // the table for multiple cascade paths.
                    table.ForeignKey(
                        name: "FK_itcontab_document",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // A null docrelaID leaves the line without a related document and skips this
                    // check.
                    table.ForeignKey(
                        name: "FK_itcontab_documentr",
                        column: x => x.docrelaID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID is required, so a company that still has lines cannot be deleted.
                    table.ForeignKey(
                        name: "FK_itcontab_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // terceroID is a required int key. comparterceroID and vendedorterceroid are
                    // separate nchar(12) columns with no constraint tying them to tercero.
                    table.ForeignKey(
                        name: "FK_itcontab_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// EF Core runs Up when this migration is applied, and its history table keeps it from
            /// running twice on the same database.
            /// </summary>
            // ID is an identity column starting at 1 and stepping by 1, and it alone forms the
            // key, so inserts never supply it. MontantHT, at numeric(8,2), tops out at 999999.99,
            // while the other amounts reach 9999999999999.99; more integer digits than that raise
            // an overflow error. Date and DateOperation are SQL date columns, so any time of day
            // is dropped. Strings longer than their column, such as a NoPiece over 3 characters,
            // are rejected by SQL Server.
            migrationBuilder.CreateTable(
                name: "ACCarteDeCredit",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Compte = table.Column<int>(type: "int", nullable: false),
                    CodeDevise = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    TauxDevise = table.Column<int>(type: "int", nullable: false),
                    Montant = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Date = table.Column<DateTime>(type: "date", nullable: true),
                    NoPiece = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    Commentaires = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    Users = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    Quantite = table.Column<int>(type: "int", nullable: false),
                    MontantHT = table.Column<decimal>(type: "numeric(8,2)", nullable: false),
                    MontantTTC = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Categorie1 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Categorie2 = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    MontantRetenue = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    BaseTTVA = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    SIRET = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true),
                    CodeMonnaie = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    CodeOperation = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CodeObjetMessage = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    LotID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CodeImageACCarte = table.Column<int>(type: "int", nullable: false),
                    ID_IMPTR = table.Column<int>(type: "int", nullable: true),
                    LibelleLibreIMPTR = table.Column<int>(type: "int", nullable: false),
                    LIBRENC = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    IntervalLigneTTVA = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    TVA_TTC = table.Column<bool>(type: "bit", nullable: false),
                    DateOperation = table.Column<DateTime>(type: "date", nullable: true),
                    IntervalCompteTVA = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    UserName = table.Column<byte[]>(type: "varbinary(200)", maxLength: 200, nullable: true)
                },
                constraints: table => table.PrimaryKey("PK_ACCarteDeCredit", x => x.ID));

            /// <inheritdoc />
            // All tables below go into dbo. This call creates that schema only if the database
            // does not already have it.
            migrationBuilder.EnsureSchema(
                name: "dbo");

            // The foreign key below requires dbo.tipoimpuesto with an id column to exist when Up
            // runs, or creating this table fails.
            migrationBuilder.CreateTable(
                name: "impuesto",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    codigo = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    areadatosID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    tipoimpuestoID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    impuestoporpagoID = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_impuesto", x => x.id);
                    // Deleting a tipoimpuesto row deletes its impuesto rows. Through
                    // FK_impuestocomprobante_impuesto, those deletes also remove the
                    // impuestocomprobante rows that point at them.
                    table.ForeignKey(
                        name: "FK_impuesto_tipoimpuesto",
                        column: x => x.tipoimpuestoID,
                        principalSchema: "dbo",
                        principalTable: "tipoimpuesto",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Created after impuesto because FK_impuestocomprobante_impuesto references
            // impuesto.id, and a foreign key can only be added once its principal table exists.
            migrationBuilder.CreateTable(
                name: "impuestocomprobante",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    areadatosID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    divisaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    documentID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    impuestoID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    empresaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    monto = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    montodivisa = table.Column<decimal>(type: "decimal(18,2)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_impuestocomprobante", x => x.id);
                    table.ForeignKey(
                        name: "FK_impuestocomprobante_divisa",
                        column: x => x.divisaID,
                        principalSchema: "dbo",
                        principalTable: "divisa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_impuestocomprobante_documento",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_impuestocomprobante_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_impuestocomprobante_impuesto",
                        column: x => x.impuestoID,
                        principalSchema: "dbo",
                        principalTable: "impuesto",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "itfpago",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    areadatosID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    documentID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    empresaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    docrelaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    terceroID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    monto = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    condipagoID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    chequeID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    bancotransacbancariaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ccostoID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    fpagoID = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key is clustered on id, so the table's rows are stored in id
                    // order.
                    table.PrimaryKey("PK_itfpago", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Every link on this table uses Restrict. Deleting a referenced row fails
                    // while any itfpago row still points at it, so those rows must be removed or
                    // repointed first.
                    table.ForeignKey(
                        name: "FK_itfpago_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This references ccosto.codigo rather than an id. SQL Server accepts it only
                    // if codigo is that table's primary key or has a unique constraint, and if its
                    // type matches uniqueidentifier. The same applies to condipago and fpago
                    // below.
                    table.ForeignKey(
                        name: "FK_itfpago_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // chequeID and ccostoID are the only nullable links here. A null value is not
                    // checked against the principal table.
                    table.ForeignKey(
                        name: "FK_itfpago_cheque",
                        column: x => x.chequeID,
                        principalSchema: "dbo",
                        principalTable: "cheque",
                        principalColumn: "chequeID",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_condipago",
                        column: x => x.condipagoID,
                        principalSchema: "dbo",
                        principalTable: "condipago",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // docrelaID and documentID both point into documento, so one row links two
                    // documents, and each link is checked on its own.
                    table.ForeignKey(
                        name: "FK_itfpago_docrela",
                        column: x => x.docrelaID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_document",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_fpago",
                        column: x => x.fpagoID,
                        principalSchema: "dbo",
                        principalTable: "fpago",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // bancotransacbancariaID points into tercero alongside terceroID. Both must
                    // exist in tercero, and they may name the same row or different rows.
                    table.ForeignKey(
                        name: "FK_itfpago_tercerobanco",
                        column: x => x.bancotransacbancariaID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // The four link columns allow null, so an entry can exist without an area, contract,
            // document or company, and the foreign keys check only non-null values.
            migrationBuilder.CreateTable("itprestacionsocial", columns: table => new {
                id = table.Column<int>(nullable: false),
                areadatosID = table.Column<int>(nullable: true),
                contratoID = table.Column<int>(nullable: true),
                documentID = table.Column<int>(nullable: true),
                empresaID = table.Column<int>(nullable: true)
            }, constraints: table => {
                table.PrimaryKey("PK_itprestacionsocial", x => x.id);
                // Restrict makes the database refuse to delete a referenced row while any entry
                // still points to it.
                table.ForeignKey(name: "FK_itprestacionsocial_areadatos", column: x => x.areadatosID, principalSchema: "dbo", principalTable: "areadatos", principalColumn: "id", onDelete: ReferentialAction.Restrict);
                // The contract table sits in the th schema, not dbo.
                table.ForeignKey(name: "FK_itprestacionsocial_contrato", column: x => x.contratoID, principalSchema: "th", principalTable: "contrato", principalColumn: "id", onDelete: ReferentialAction.Restrict);
                table.ForeignKey(name: "FK_itprestacionsocial_document", column: x => x.documentID, principalSchema: "dbo", principalTable: "documento", principalColumn: "id", onDelete: ReferentialAction.Restrict);
                table.ForeignKey(name: "FK_itprestacionsocial_empresa", column: x => x.empresaID, principalSchema: "dbo", principalTable: "empresa", principalColumn: "id", onDelete: ReferentialAction.Restrict);
            });

            /// <inheritdoc />
            // All principal tables must already exist in dbo before this runs, because every
            // foreign key is created together with the table. Identity (1, 1) starts at 1 and
            // steps by 1. The getdate() defaults fill fecha and user_timestamp with the server's
            // local time, but only when an insert leaves them out.
            migrationBuilder.CreateTable(
                name: "ittran",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    orden = table.Column<int>(type: "int", nullable: false),
                    fecha = table.Column<DateTime>(type: "datetime", nullable: false, defaultValueSql: "(getdate())"),
                    areadatosID = table.Column<long>(type: "bigint", nullable: false),
                    monedaID = table.Column<short>(type: "smallint", nullable: false),
                    cuentaID = table.Column<long>(type: "bigint", nullable: false),
                    cuentacontrapID = table.Column<long>(type: "bigint", nullable: true),
                    ccostoID = table.Column<long>(type: "bigint", nullable: false),
                    tareteID = table.Column<long>(type: "bigint", nullable: false),
                    descripcion = table.Column<string>(type: "varchar(500)", unicode: false, maxLength: 500, nullable: true),
                    descrigen = table.Column<string>(type: "varchar(500)", unicode: false, maxLength: 500, nullable: true),
                    terceroID = table.Column<long>(type: "bigint", nullable: true),
                    pos = table.Column<short>(type: "smallint", nullable: false),
                    empresaID = table.Column<long>(type: "bigint", nullable: false),
                    documentoID = table.Column<long>(type: "bigint", nullable: false),
                    docrelaID = table.Column<long>(type: "bigint", nullable: false),
                    user_id = table.Column<long>(type: "bigint", nullable: false),
                    user_timestamp = table.Column<DateTime>(type: "datetime", nullable: false, defaultValueSql: "(getdate())"),
                    user_modifica = table.Column<long>(type: "bigint", nullable: true),
                    user_timemod = table.Column<DateTime>(type: "datetime", nullable: true),
                    user_idduplica = table.Column<long>(type: "bigint", nullable: true),
                    user_tsduplica = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    // Clustering on the identity id keeps rows in id order, so new rows land at
                    // the end of the index.
                    table.PrimaryKey("PK_ittran", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_ittran_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // ccosto, cuenta and tarete are matched on codigo rather than id. In those
                    // tables codigo must be a primary or unique key, or this constraint cannot be
                    // created.
                    table.ForeignKey(
                        name: "FK_ittran_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ittran_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This is a second foreign key to dbo.cuenta. A line's main account and its
                    // offset account both point at cuenta.codigo, so no cuenta row can be deleted
                    // while either column still names it. A null cuentacontrapID is not checked.
                    table.ForeignKey(
                        name: "FK_ittran_cuentacontrap",
                        column: x => x.cuentacontrapID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ittran_documento",
                        column: x => x.documentoID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Like documentoID, docrelaID is non-nullable and checked against
                    // dbo.documento. Every line therefore needs two existing documento rows, which
                    // may be the same one.
                    table.ForeignKey(
                        name: "FK_ittran_documentorela",
                        column: x => x.docrelaID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ittran_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ittran_tarete",
                        column: x => x.tareteID,
                        principalSchema: "dbo",
                        principalTable: "tarete",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // A line with no tercero skips this check. Restrict blocks deleting any
                    // tercero that a line names.
                    table.ForeignKey(
                        name: "FK_ittran_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // The referenced tables in the dbo and th schemas must already exist when this runs,
            // or adding the foreign keys fails. No schema is given for either new table, so both
            // go to the model's default schema.
            migrationBuilder.CreateTable(
                name: "itnovedad",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    novedadID = table.Column<int>(type: "int", nullable: false),
                    periodonomiID = table.Column<int>(type: "int", nullable: false),
                    clave = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    tipo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    fecha = table.Column<DateTime>(type: "datetime", nullable: false),
                    contabilizado = table.Column<bool>(type: "bit", nullable: false),
                    min1 = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The identity column starts at 1 and steps by 1, and the server generates its
                    // values, so inserts must not supply id.
                    table.PrimaryKey("PK_itnovedad", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Every key uses Restrict, so deleting a company, novedad or periodonomi row
                    // still referenced here fails; the itnovedad rows must be removed or repointed
                    // first.
                    table.ForeignKey(
                        name: "FK_itnovedad_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itnovedad_novedad",
                        column: x => x.novedadID,
                        principalSchema: "th",
                        principalTable: "novedad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itnovedad_periodonomi",
                        column: x => x.periodonomiID,
                        principalSchema: "th",
                        principalTable: "periodonomi",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "tarjetabonocliente",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    clienteID = table.Column<int>(type: "int", nullable: false),
                    tarjetaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    fecha = table.Column<DateTime>(type: "datetime", nullable: true),
                    activa = table.Column<bool>(type: "bit", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_tarjetabonocliente", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_tarjetabonocliente_cliente",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "cliente",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // As in itnovedad, Restrict blocks deleting a customer, company or card that
                    // is still linked here.
                    table.ForeignKey(
                        name: "FK_tarjetabonocliente_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // tarjetaID is a nullable nvarchar(20), so this key only holds if tarjeta.id
                    // is a compatible string column. Rows with a null tarjetaID are not checked
                    // against tarjeta.
                    table.ForeignKey(
                        name: "FK_tarjetabonocliente_tarjeta",
                        column: x => x.tarjetaID,
                        principalSchema: "dbo",
                        principalTable: "tarjeta",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <inheritdoc />
            // All referenced tables in th and dbo must already exist when this runs, or creating
            // the foreign keys fails. id is an identity that starts at 1 and steps by 1. RowGuid
            // gets newid() when an insert omits it. The decimal(18,2) amounts keep two decimal
            // places. notas is non-Unicode and capped at 500 characters.
            migrationBuilder.CreateTable(
                name: "itnomi",
                schema: "th",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    nominaID = table.Column<int>(type: "int", nullable: false),
                    Number = table.Column<int>(type: "int", nullable: false),
                    conceptoID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    contratoID = table.Column<int>(type: "int", nullable: true),
                    novedadID = table.Column<int>(type: "int", nullable: true),
                    conceptofijoID = table.Column<int>(type: "int", nullable: true),
                    tercerofondoID = table.Column<int>(type: "int", nullable: true),
                    itnomipadreID = table.Column<int>(type: "int", nullable: true),
                    docrelaID = table.Column<int>(type: "int", nullable: true),
                    documentID = table.Column<int>(type: "int", nullable: true),
                    @base = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    cantidad = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    dias = table.Column<int>(type: "int", nullable: false),
                    tasa = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    devengo = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    deduccion = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    rete = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    pago = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    pago_ext = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    ubicacion = table.Column<int>(type: "int", nullable: false),
                    tipoliq = table.Column<int>(type: "int", nullable: false),
                    consecutivo = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    consecutivo_fijo = table.Column<int>(type: "int", nullable: true),
                    comprobante_pago = table.Column<int>(type: "int", nullable: true),
                    fec_inicial = table.Column<DateTime>(type: "datetime", nullable: true),
                    fec_final = table.Column<DateTime>(type: "datetime", nullable: true),
                    notas = table.Column<string>(type: "varchar(500)", unicode: false, maxLength: 500, nullable: true),
                    IsEditable = table.Column<int>(type: "int", nullable: false),
                    Suspended = table.Column<int>(type: "int", nullable: false),
                    InactiveRow = table.Column<int>(type: "int", nullable: false),
                    UserAccountId = table.Column<int>(type: "int", nullable: false),
                    RowGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false, defaultValueSql: "(newid())"),
                    LocationGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    EntryDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ChangeDate = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itnomi", x => x.id);
                    // Restrict means a referenced row cannot be deleted while any line points to
                    // it. The same applies to every key below except documentID.
                    table.ForeignKey(
                        name: "FK_itnomi_conceptofijo",
                        column: x => x.conceptofijoID,
                        principalSchema: "th",
                        principalTable: "conceptofijo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The key targets conceptonomina.codigo, not id, so conceptoID stores the
                    // concept's codigo value.
                    table.ForeignKey(
                        name: "FK_itnomi_conceptonomina",
                        column: x => x.conceptoID,
                        principalSchema: "th",
                        principalTable: "conceptonomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itnomi_contrato",
                        column: x => x.contratoID,
                        principalSchema: "th",
                        principalTable: "contrato",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a documento row deletes every line whose documentID points to it.
                    // This is the only cascading key here. The delete still fails if a line
                    // outside that document points at one of the deleted lines through
                    // itnomipadreID.
                    table.ForeignKey(
                        name: "FK_itnomi_document",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    // This must stay Restrict. SQL Server rejects a second cascading path from
                    // documento to this table, and documentID already cascades.
                    table.ForeignKey(
                        name: "FK_itnomi_document1",
                        column: x => x.docrelaID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itnomi_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // A line can point to a parent line in the same table. SQL Server rejects
                    // cascade on a self-reference, so a parent line cannot be deleted while any
                    // child line points to it.
                    table.ForeignKey(
                        name: "FK_itnomi_itnomipadre",
                        column: x => x.itnomipadreID,
                        principalSchema: "th",
                        principalTable: "itnomi",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This key targets nomina.codigo, not id, so nominaID stores the payroll run's
                    // codigo value.
                    table.ForeignKey(
                        name: "FK_itnomi_nomina",
                        column: x => x.nominaID,
                        principalSchema: "th",
                        principalTable: "nomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itnomi_novedad",
                        column: x => x.novedadID,
                        principalSchema: "th",
                        principalTable: "conceptonov",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This constraint covers tercerofondoID only. terceroID has no foreign key in
                    // this table.
                    table.ForeignKey(
                        name: "FK_itnomi_tercero",
                        column: x => x.tercerofondoID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// Runs when this migration is applied to a database. Entity Framework then records the
            /// migration in its history table and will not run it again there. After that, schema
            /// changes go in a new migration, because edits to this one never reach databases that
            /// already have it.
            /// </summary>
            migrationBuilder.CreateTable(
                name: "Employees",
                columns: table => new
                {
                    Id = table.Column<int>(
                            type: "int",
                            nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AssignedCustomerId = table.Column<int>(
                            type: "int",
                            nullable: false),
                    AssignedEmployeeId = table.Column<int>(
                            type: "int",
                            nullable: false),
                    AssignedSupplierId = table.Column<string>(
                            type: "nvarchar(35)",
                            maxLength: 35,
                            nullable: true),
                    City = table.Column<string>(
                            type: "nvarchar(80)",
                            maxLength: 80,
                            nullable: true),
                    Email = table.Column<string>(
                            type: "nvarchar(60)",
                            maxLength: 60,
                            nullable: true),
                    EmployeeTxt1 = table.Column<decimal>(
                            type: "numeric(15,4)",
                            nullable: false),
                    EmployeeTxt10 = table.Column<int>(
                            type: "int",
                            nullable: false),
                    EmployeeTxt2 = table.Column<decimal>(
                            type: "numeric(15,4)",
                            nullable: true),
                    EmployeeTxt3 = table.Column<decimal>(
                            type: "numeric(15,3)",
                            nullable: false),
                    EmployeeTxt4 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeTxt5 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeTxt6 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeTxt7 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeTxt8 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeTxt11 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeTxt9 = table.Column<decimal>(
                            type: "numeric(8,2)",
                            nullable: false),
                    EmployeeVal1 = table.Column<decimal>(
                            type: "numeric(15,4)",
                            nullable: false),
                    EmployeeVal2 = table.Column<decimal>(
                            type: "numeric(15,4)",
                            nullable: false),
                    EmployeeVal3 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeVal4 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: false),
                    EmployeeVal5 = table.Column<decimal>(
                            type: "numeric(8,2)",
                            nullable: false),
                    EmployeeVal6 = table.Column<decimal>(
                            type: "numeric(8,2)",
                            nullable: false),
                    EmployeeVal7 = table.Column<decimal>(
                            type: "numeric(8,2)",
                            nullable: false),
                    EmployeeVal8 = table.Column<decimal>(
                            type: "numeric(8,2)",
                            nullable: false),
                    EmployeeVal9 = table.Column<decimal>(
                            type: "numeric(8,2)",
                            nullable: true),
                    EmplTxt1 = table.Column<string>(
                            type: "nvarchar(20)",
                            maxLength: 20,
                            nullable: true),
                    EmplTxt2 = table.Column<string>(
                            type: "nvarchar(6)",
                            maxLength: 6,
                            nullable: true),
                    EmplTxt3 = table.Column<string>(
                            type: "nvarchar(3)",
                            maxLength: 3,
                            nullable: true),
                    EmplTxt4 = table.Column<string>(
                            type: "nvarchar(6)",
                            maxLength: 6,
                            nullable: true),
                    EmplTxt5 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: true),
                    EmplTxt6 = table.Column<decimal>(
                            type: "numeric(15,2)",
                            nullable: true),
                    EmplTxt7 = table.Column<string>(
                            type: "nvarchar(80)",
                            maxLength: 80,
                            nullable: true),
                    EmplTxt8 = table.Column<string>(
                            type: "nvarchar(80)",
                            maxLength: 80,
                            nullable: true),
                    EmplTxt9 = table.Column<string>(
                            type: "nvarchar(80)",
                            maxLength: 80,
                            nullable: true),
                    Timestamp = table.Column<byte[]>(
                            type: "rowversion",
                            maxLength: 8,
                            rowVersion: true,
                            nullable: false,
                            fixedLength: true),
                    UsePayroll = table.Column<bool>(
                            type: "bit",
                            nullable: true),
                    Zip = table.Column<string>(
                            type: "nvarchar(6)",
                            maxLength: 6,
                            nullable: true),
                    ProjectTxt1 = table.Column<decimal>(
                            type: "numeric(15,4)",
                            nullable: true),
                    PrpjTxt1 = table.Column<string>(
                            type: "nvarchar(15)",
                            maxLength: 15,
                            nullable: true),
                    PrpjTxt2 = table.Column<decimal>(
                            type: "numeric(15,4)",
                            nullable: true),
                    PrpjTxt3 = table.Column<bool>(
                            type: "bit",
                            nullable: true),
                    PrpjTxt4 = table.Column<bool>(
                            type: "bit",
                            nullable: true),
                    PrpjTxt5 = table.Column<string>(
                            type: "nvarchar(100)",
                            maxLength: 100,
                            nullable: true),
                    PrpjTxt6 = table.Column<bool>(
                            type: "bit",
                            nullable: true),
                    ProjectTxt10 = table.Column<int>(
                            type: "int",
                            nullable: false),
                    ProjectTxt11 = table.Column<int>(
                            type: "int",
                            nullable: false),
                    ProjectTxt12 = table.Column<long>(
                            type: "bigint",
                            nullable: true),
                    ProjectTxt13 = table.Column<long>(
                            type: "bigint",
                            nullable: false),
                    NotesIntern = table.Column<string>(
                            type: "nvarchar(max)",
                            nullable: true)
                });

            /// <summary>
            /// Every principal table named below under dbo must already exist when this runs. Otherwise
            /// creating the foreign keys fails and the table is not created.
            /// </summary>
            // Non-nullable value columns such as aprobado, valorCDCotizacion, guid, numeroDoc and
            // user_id get no database default. Any insert must supply them. decimal(14,4) holds at
            // most 9999999999.9999, and decimal(10,2) at most 99999999.99. Larger values make the
            // insert fail instead of being truncated. Integer columns like vendedorID, gastoID or
            // rutaID have no constraint here, so the database does not check them against any
            // table.
            migrationBuilder.CreateTable(
                name: "itcontab_aux",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    grupoOrigen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    embarqueNro = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    pv_nroDocumento = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    aprobado = table.Column<bool>(type: "bit", maxLength: 1, nullable: false),
                    codigoCD = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    valorCDCotizacion = table.Column<decimal>(type: "decimal(14,4)", nullable: false),
                    concepto = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    serie = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    claveSistorigen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    prefijo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    nroContableOrigen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    faultrece = table.Column<decimal>(type: "decimal(10,2)", nullable: false),
                    pesonetoemb = table.Column<decimal>(type: "decimal(10,2)", nullable: false),
                    operacionid = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    eventocomercialID = table.Column<int>(type: "int", nullable: true),
                    origendocu = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    relacionaConglomeradoPadre = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    relacionaConglomeradoHijo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DiasFacturacion = table.Column<int>(type: "int", nullable: false),
                    repeat_id = table.Column<int>(type: "int", nullable: false),
                    consignacion = table.Column<bool>(type: "bit", maxLength: 1, nullable: false),
                    anulado = table.Column<bool>(type: "bit", maxLength: 1, nullable: false),
                    saldo = table.Column<decimal>(type: "decimal(14,4)", nullable: false),
                    vendedorID = table.Column<int>(type: "int", nullable: true),
                    documentID = table.Column<int>(type: "int", nullable: true),
                    terceroID = table.Column<int>(type: "int", nullable: true),
                    numeroDoc = table.Column<int>(type: "int", nullable: false),
                    fechaDoc = table.Column<DateTime>(type: "datetime2", nullable: true),
                    fechaConfirma = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ccostoID = table.Column<int>(type: "int", nullable: true),
                    fechafac = table.Column<DateTime>(type: "datetime2", nullable: true),
                    prefactura = table.Column<int>(type: "int", nullable: false),
                    llegada = table.Column<DateTime>(type: "datetime2", nullable: true),
                    vendedorfactID = table.Column<int>(type: "int", nullable: true),
                    vendedorConfID = table.Column<int>(type: "int", nullable: true),
                    bodegaID = table.Column<int>(type: "int", nullable: true),
                    articuloID = table.Column<int>(type: "int", nullable: true),
                    cuentaID = table.Column<int>(type: "int", nullable: true),
                    gastoID = table.Column<int>(type: "int", nullable: true),
                    empresa_PvID = table.Column<int>(type: "int", nullable: true),
                    paisEmbalaje = table.Column<int>(type: "int", nullable: true),
                    vendedorRutaID = table.Column<int>(type: "int", nullable: true),
                    areadatosID = table.Column<int>(type: "int", nullable: true),
                    depto_origen_id = table.Column<int>(type: "int", nullable: true),
                    depto_destino_id = table.Column<int>(type: "int", nullable: true),
                    docrelaID = table.Column<int>(type: "int", nullable: true),
                    transportetipoID = table.Column<int>(type: "int", nullable: true),
                    medioID = table.Column<int>(type: "int", nullable: true),
                    rutaID = table.Column<int>(type: "int", nullable: true),
                    bultoEmb = table.Column<int>(type: "int", nullable: true),
                    unidadbultoEmbID = table.Column<int>(type: "int", nullable: true),
                    unidadmanifiestoID = table.Column<int>(type: "int", nullable: true),
                    unidaddocuID = table.Column<int>(type: "int", nullable: true),
                    proveedorOlt = table.Column<int>(type: "int", nullable: true),
                    user_id = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    fechaVcto = table.Column<DateTime>(type: "datetime2", nullable: true),
                    auxiliar = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    documentoID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    unidadID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    documentoRelaID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    referencia = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    nroComp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    factvtoID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    nro_dcto = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    estado = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    IncoID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    incoterms2010 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    url = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    vistoBueno1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    vistoBueno2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    vistoFecha1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    vistoFecha2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    puertoembID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    puertodestinoID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    puertoembIDextra = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    puertodestinoIDextra = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    vendedorConfID1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    paisopID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    facturavta = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    nrocontrol = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    mcoID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    declaracabecera = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    tipocambioID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    vendedorID1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    gastoID1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    bultosUData3 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    nrocontrolgasOtm = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    claveSistOrigenIm = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    autoreten = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    autorizacion = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    claveSistOrigen1 = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // The clustered key orders rows physically by id. With identity seed 1 and
                    // increment 1 (first row 1, then 2, 3, ...), new rows are appended at the end
                    // of the index.
                    table.PrimaryKey("PK_itcontab_aux", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a referenced areadatos row fail while any entry
                    // points at it. The entries must first be removed or have areadatosID set to
                    // null. A null value is never checked against the principal, so entries
                    // without a data area are allowed.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // Unlike areadatos, this key points at articulo.codigo, not at an id column.
                    // So articuloID must hold the article's codigo value. SQL Server only accepts
                    // the constraint if codigo is a primary or unique key of type int in
                    // dbo.articulo.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_articulo",
                        column: x => x.articuloID,
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // Like the article link, this points at bodega.codigo rather than an id, so
                    // bodegaID stores the warehouse codigo. That column must be a unique int key.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_bodega",
                        column: x => x.bodegaID,
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // ccostoID stores the cost centre's codigo, not an id. The constraint needs
                    // ccosto.codigo to be a unique int key.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_ccosto",
                        column: x => x.ccostoID,
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // cuentaID stores the ledger account's codigo. The same key and type
                    // requirement applies as for the other codigo links.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_cuenta",
                        column: x => x.cuentaID,
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // documentID points at documento_aux, while docrelaID below points at
                    // documento. The two columns reference different tables, so their values are
                    // not interchangeable.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_document",
                        column: x => x.documentID,
                        principalTable: "documento_aux",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // docrelaID references documento.id. A document cannot be deleted while any
                    // entry still relates to it through this column.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_documentr",
                        column: x => x.docrelaID,
                        principalTable: "documento",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID references empresa.id. Deleting a company with entries fails.
                    // empresa_PvID has no constraint and is not checked.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // terceroID references tercero.id under the same Restrict rule. The business
                    // partner can be deleted only once no entry refers to it.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_tercero",
                        column: x => x.terceroID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            /// <summary>
            /// Every foreign key here references dbo.itart.id, so that table and key must exist before these
            /// tables are created.
            /// </summary>
migrationBuilder.CreateTable(
                name: "itpedrelafactuprog",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    itfacturaID = table.Column<int>(type: "int", nullable: true),
                    itpedID = table.Column<int>(type: "int", nullable: true),
                    itprefacturaID = table.Column<int>(type: "int", nullable: true),
                    porcentajeprogramado = table.Column<decimal>(type: "numeric(5,4)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itpedrelafactuprog", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // All three references are nullable, so a row may link to any subset of them.
                    // Restrict means a referenced row cannot be deleted while this row points to
                    // it.
                    table.ForeignKey(
                        name: "FK_itpedrelafactuprog_itfactura",
                        column: x => x.itfacturaID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itpedrelafactuprog_itpedido",
                        column: x => x.itpedID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itpedrelafactuprog_itprefactura",
                        column: x => x.itprefacturaID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

migrationBuilder.CreateTable(
                name: "itordcomprarelaitpedido",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    itordcompraID = table.Column<int>(type: "int", nullable: false),
                    itpedID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itordcomprarelaitpedido", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Only this link cascades. Deleting the row referenced by itordcompraID
                    // removes its link rows, while the Restrict on itpedID below blocks deleting
                    // the order-side row while any link still points to it.
                    table.ForeignKey(
                        name: "FK_itordcomprarelaitpedido_itordencompra",
                        column: x => x.itordcompraID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_itordcomprarelaitpedido_itpedido",
                        column: x => x.itpedID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

migrationBuilder.CreateTable(
                name: "itpedreladoccedi",
                columns: table => new
                {
                    itpedID = table.Column<int>(type: "int", nullable: false),
                    itordcompraID = table.Column<int>(type: "int", nullable: true),
                    itremicompraID = table.Column<int>(type: "int", nullable: true),
                    itcompraID = table.Column<int>(type: "int", nullable: true),
                    itdevolremidespID = table.Column<int>(type: "int", nullable: true),
                    itremidespID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // The order id itself is the key, so each order has at most one row of related
                    // documents, and inserting a second row for the same order fails.
                    table.PrimaryKey("PK_itpedreladoccedi", x => x.itpedID)
                        .Annotation("SqlServer:Clustered", true);
                    // Each document column is optional and Restrict, so a referenced document
                    // cannot be deleted while this row points to it.
                    table.ForeignKey(
                        name: "FK_itpedreladoccedi_itcompra",
                        column: x => x.itcompraID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itpedreladoccedi_itdevolremisiondespacho",
                        column: x => x.itdevolremidespID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itpedreladoccedi_itordencompra",
                        column: x => x.itordcompraID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // itpedID is both the key and a foreign key, so a row can only be created for
                    // an order row that already exists.
                    table.ForeignKey(
                        name: "FK_itpedreladoccedi_itpedido",
                        column: x => x.itpedID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itpedreladoccedi_itremisioncompra",
                        column: x => x.itremicompraID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itpedreladoccedi_itremisiondespacho",
                        column: x => x.itremidespID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // remtotal has three fewer digits than total, so it holds at most 99,999,999.9999
            // against total's 99,999,999,999.9999. The date columns store no time of day.
            migrationBuilder.CreateTable(
                name: "ittranactivo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    activoID = table.Column<int>(type: "int", nullable: false),
                    cantidad = table.Column<long>(type: "bigint", nullable: false),
                    total = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    remtotal = table.Column<decimal>(type: "numeric(12,4)", nullable: false),
                    fechaCompra = table.Column<DateTime>(type: "date", nullable: true),
                    freg = table.Column<DateTime>(type: "date", nullable: true),
                    Lote = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    Cotizacion = table.Column<decimal>(type: "numeric(15,2)", nullable: false)
                },
                constraints: table =>
                {
                    // id is declared without identity, so every insert must supply it; because of
                    // the key below, it must be an existing ittran id.
                    table.PrimaryKey("PK_ittranactivo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict: an asset or company cannot be deleted while rows here still
                    // reference it.
                    table.ForeignKey(
                        name: "FK_ittranactivo_atfactivo",
                        column: x => x.activoID,
                        principalTable: "atfactivo",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ittranactivo_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // Sharing id with ittran allows at most one row here per transaction, and
                    // deleting that transaction deletes the row.
                    table.ForeignKey(
                        name: "FK_ittranactivo_ittran",
                        column: x => x.id,
                        principalTable: "ittran",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Cascade);
                });

            /// <inheritdoc />
			
			// All seven link columns are nullable, so a row may reference any subset of them; only
			// id is required.
			migrationBuilder.CreateTable(
				name: "flujodoc",
				columns: table => new
				{
					id = table.Column<int>(type: "int", nullable: false, comment: "ID en INT")
						.Annotation("SqlServer:Identity", "1, 1"),
					causalestadoID = table.Column<int>(type: "int", nullable: true),
					documentID = table.Column<int>(type: "int", nullable: true),
					empresaID = table.Column<int>(type: "int", nullable: true),
					estadofludocID = table.Column<int>(type: "int", nullable: true),
					itartID = table.Column<int>(type: "int", nullable: true),
					planientregaID = table.Column<int>(type: "int", nullable: true),
					planientregadtID = table.Column<int>(type: "int", nullable: true)
				},
				constraints: table =>
				{
					table.PrimaryKey("PK_flujodoc", x => x.id);
					// Every link except the document one uses Restrict: deleting a referenced
					// cause, company, state, item or delivery plan row is refused while a flujodoc
					// row points to it. Null links never block a delete.
					table.ForeignKey(
						name: "FK_flujodoc_devolcausal",
						column: x => x.causalestadoID,
						principalTable: "devolcausal",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					// Deleting a documento row also deletes the flujodoc rows that reference it.
					table.ForeignKey(
						name: "FK_flujodoc_document",
						column: x => x.documentID,
						principalTable: "documento",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Cascade);
					table.ForeignKey(
						name: "FK_flujodoc_empresa",
						column: x => x.empresaID,
						principalTable: "empresa",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					table.ForeignKey(
						name: "FK_flujodoc_estadofludoc",
						column: x => x.estadofludocID,
						principalTable: "estadofludoc",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					table.ForeignKey(
						name: "FK_flujodoc_itart",
						column: x => x.itartID,
						principalTable: "itart",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					table.ForeignKey(
						name: "FK_flujodoc_planientrega",
						column: x => x.planientregaID,
						principalTable: "planientrega",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					table.ForeignKey(
						name: "FK_flujodoc_planientregadt",
						column: x => x.planientregadtID,
						principalTable: "planientregadt",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
				});

			migrationBuilder.CreateTable(
				name: "itnomiresolformula",
				columns: table => new
				{
					itnomiPlanillaID = table.Column<long>(type: "bigint", nullable: false),
					id = table.Column<byte[]>(type: "varbinary(max)", nullable: false)
				},
				constraints: table =>
				{
					table.PrimaryKey("PK_itnomiresolformula", x => x.id)
						.Annotation("SqlServer:Clustered", true);
					// The key column itself is the foreign key, so each row shares its id with
					// exactly one th.itnomi row. That row must exist first and cannot be deleted
					// while this one remains.
					table.ForeignKey(
						name: "FK_itnomiresolformula_itnomi",
						column: x => x.id,
						principalTable: "itnomi",
						principalColumn: "id",
						principalSchema: "th",
						onDelete: ReferentialAction.Restrict);
				});
        }


        /// <summary>
        /// Reverses the initial schema. Company foreign keys come off first, then the tables go
        /// from the most dependent to the least, and the core tables (empresa, cuenta, tercero,
        /// fpago, pais and the rest) go last. SQL Server rejects DROP TABLE on a table that another
        /// table's foreign key still references, so changing this order or moving a table can make
        /// the rollback fail partway through. Migration operations are not guaranteed to run in one
        /// transaction, so a failure here can leave the database partly dropped.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            /// <summary>
            /// Reverses the initial schema. Company foreign keys come off first, then the tables go
            /// from the most dependent to the least, and the core tables (empresa, cuenta, tercero,
            /// fpago, pais and the rest) go last. SQL Server rejects DROP TABLE on a table that another
            /// table's foreign key still references, so changing this order or moving a table can make
            /// the rollback fail partway through. Migration operations are not guaranteed to run in one
            /// transaction, so a failure here can leave the database partly dropped.
            /// </summary>
            // The tables from actiecon to tercero reference empresa, and empresa is dropped before
            // them. Removing each FK_*_empresa link first is what lets empresa be dropped while
            // these tables still exist. Any new table that references empresa and is dropped after
            // it needs its own DropForeignKey in this block.
            migrationBuilder.DropForeignKey(
                name: "FK_actiecon_empresa",
                schema: "dbo",
                table: "actiecon");

            migrationBuilder.DropForeignKey(
                name: "FK_barrio_empresa",
                schema: "dbo",
                table: "barrio");

            migrationBuilder.DropForeignKey(
                name: "FK_ciudad_empresa",
                schema: "dbo",
                table: "ciudad");

            migrationBuilder.DropForeignKey(
                name: "FK_condipago_empresa",
                schema: "dbo",
                table: "condipago");

            migrationBuilder.DropForeignKey(
                name: "FK_cuenta_empresa",
                schema: "dbo",
                table: "cuenta");

            migrationBuilder.DropForeignKey(
                name: "FK_dpto_empresa",
                schema: "dbo",
                table: "dpto");

            migrationBuilder.DropForeignKey(
                name: "FK_fpago_empresa",
                schema: "dbo",
                table: "fpago");

            migrationBuilder.DropForeignKey(
                name: "FK_imptoimpuesto_empresa",
                schema: "dbo",
                table: "imptoimpuesto");

            migrationBuilder.DropForeignKey(
                name: "FK_pais_empresa",
                schema: "dbo",
                table: "pais");

            migrationBuilder.DropForeignKey(
                name: "FK_periodos_empresa",
                schema: "dbo",
                table: "periodos");

            migrationBuilder.DropForeignKey(
                name: "FK_tarbomb_empresa",
                schema: "dbo",
                table: "tarbomb");

            migrationBuilder.DropForeignKey(
                name: "FK_tarete_empresa",
                schema: "dbo",
                table: "tarete");

            migrationBuilder.DropForeignKey(
                name: "FK_tarica_empresa",
                schema: "dbo",
                table: "tarica");

            migrationBuilder.DropForeignKey(
                name: "FK_tercero_empresa",
                schema: "dbo",
                table: "tercero");

            // fpago is dropped after cuenta and tercero, so its links to both have to be removed
            // before those two tables can go. The same applies to this constraint and to
            // FK_fpago_tercero below.
            migrationBuilder.DropForeignKey(
                name: "FK_fpago_cuenta",
                schema: "dbo",
                table: "fpago");

            // This is another fpago constraint that must go before its referenced table is
            // dropped. Which table it points to is set where the constraint is created, not in
            // this method.
            migrationBuilder.DropForeignKey(
                name: "FK_fpago_redondefectictagasto",
                schema: "dbo",
                table: "fpago");

            // tarbomb is dropped after cuenta, so its link to cuenta is cleared here first.
            migrationBuilder.DropForeignKey(
                name: "FK_tarbomb_cuenta",
                schema: "dbo",
                table: "tarbomb");

            // tarete holds two separate links that affect cuenta, and both must be removed before
            // cuenta is dropped. This drop and the next one cover them.
            migrationBuilder.DropForeignKey(
                name: "FK_tarete_cuenta",
                schema: "dbo",
                table: "tarete");

            migrationBuilder.DropForeignKey(
                name: "FK_tarete_cuentainversa",
                schema: "dbo",
                table: "tarete");

            // tarica is dropped after cuenta, so this constraint is removed ahead of the table
            // drops.
            migrationBuilder.DropForeignKey(
                name: "FK_tarica_ctareticaID",
                schema: "dbo",
                table: "tarica");

            // This is the last foreign key that blocks the core tables. Every constraint between
            // the core tables is gone after this line, so the bare DropTable calls at the end can
            // run in any order among themselves.
            migrationBuilder.DropForeignKey(
                name: "FK_fpago_tercero",
                schema: "dbo",
                table: "fpago");

            // From here on each table is dropped only after every table that references it has
            // been dropped. Deleting a table also deletes its indexes and its own outgoing foreign
            // keys, so the constraints above are the only ones that need dropping by hand.
            migrationBuilder.DropTable(
                name: "__trackentitiesdeleted",
                schema: "dbo");

            // The version bookkeeping table is dropped in the same pass as everything else. After
            // rollback nothing from this schema is left to record a version.
            migrationBuilder.DropTable(
                name: "__VERSION",
                schema: "dbo");

            // Tables given without a schema are created in the connection's default schema, so
            // they are dropped from that schema too. If the default schema differs from the one
            // used during Up, these drops look for the tables in the wrong place.
            migrationBuilder.DropTable(
                name: "ActividadResult");

            migrationBuilder.DropTable(
                name: "ActualSalesDimensionGoalResult");

            migrationBuilder.DropTable(
                name: "AcumuladoVacacionesResultx");

            // Tables in a named schema must be dropped with that schema given. Without it the drop
            // resolves to the default schema and fails, or hits a table of the same name there.
            migrationBuilder.DropTable(
                name: "amordif",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "amortiza",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "AproPedCarte_Result");

            // This table sits in the gd schema, and clasifidoc and procenegocio are dropped later
            // from the same schema. The schema itself is never dropped in this method.
            migrationBuilder.DropTable(
                name: "archivo",
                schema: "gd");

            migrationBuilder.DropTable(
                name: "ArchivoResult");

            migrationBuilder.DropTable(
                name: "AreaDatosResult");

            migrationBuilder.DropTable(
                name: "ArtAtributoBusquedaResult");

            migrationBuilder.DropTable(
                name: "artcostoarticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artdimvariantearticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupoctasvigencia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtGrupoCtasVigenciaResult");

            migrationBuilder.DropTable(
                name: "artgrupodimalmacenamientoarticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimalmacenamientoconfig",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimarticuloarticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimarticuloconfig",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimseguimientoarticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimseguimientoconfig",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "arthistocompra",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "articuloarttag",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArticuloArtTagResult");

            migrationBuilder.DropTable(
                name: "Articulobase_Result");

            migrationBuilder.DropTable(
                name: "ArticulobaseBusquedaResult");

            migrationBuilder.DropTable(
                name: "ArticuloBusquedaResult");

            migrationBuilder.DropTable(
                name: "ArticuloFKField");

            migrationBuilder.DropTable(
                name: "ArticuloKeyValueResult");

            migrationBuilder.DropTable(
                name: "ArticuloPesoVolumenResult");

            migrationBuilder.DropTable(
                name: "ArticuloRecosteoResult");

            migrationBuilder.DropTable(
                name: "articulorelacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArticuloResult");

            migrationBuilder.DropTable(
                name: "ArticuloSugeridoParaCosteoItinventResult");

            migrationBuilder.DropTable(
                name: "ArtiSeries_Result");

            migrationBuilder.DropTable(
                name: "artkit",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtOpcionesValorTextoAtributo_Result");

            migrationBuilder.DropTable(
                name: "artopcionesvalortipoatributo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtSaldoCant_Result");

            migrationBuilder.DropTable(
                name: "ArtSaldoCosto_Result");

            migrationBuilder.DropTable(
                name: "artsfavoritovend",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artsmodelopre",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtsModeloPreResult");

            migrationBuilder.DropTable(
                name: "artspromo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtTagResult");

            migrationBuilder.DropTable(
                name: "ArtTipoAtributoBusquedaResult");

            migrationBuilder.DropTable(
                name: "ArtTipoCaducidadResult");

            migrationBuilder.DropTable(
                name: "ArtUltCostoCompra_Result");

            migrationBuilder.DropTable(
                name: "ArtUltCostoCompraRelativo_Result");

            migrationBuilder.DropTable(
                name: "ArtUltImpoconsumo_Result");

            migrationBuilder.DropTable(
                name: "artvaloratributoarticulobase",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artvaloratributoarticulomaestro",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtValorAtributoArticuloMaestro_Result");

            migrationBuilder.DropTable(
                name: "ArtValorAtributoArticuloMaestroResult");

            migrationBuilder.DropTable(
                name: "artvalortexto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artvariantecombinacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtVarianteCombinacion_Result");

            migrationBuilder.DropTable(
                name: "atfaccesorioactivo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "AtfActivoResult");

            migrationBuilder.DropTable(
                name: "atfctasperfilcontab",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "AtfCtasPerfilContabResult");

            migrationBuilder.DropTable(
                name: "AtfFactorConsumoResult");

            migrationBuilder.DropTable(
                name: "AtfGrupoActivoResult");

            migrationBuilder.DropTable(
                name: "atfitfactorconsumo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "AtfItfactorConsumoResult");

            migrationBuilder.DropTable(
                name: "atflibrodepreciaactivo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "AtfLibroDepreciaActivoResult");

            migrationBuilder.DropTable(
                name: "AtfLibroDepreciaResult");

            migrationBuilder.DropTable(
                name: "AtfPerfilContabResult");

            migrationBuilder.DropTable(
                name: "AtfUbicacionActivoResult");

            migrationBuilder.DropTable(
                name: "BarrioResult");

            migrationBuilder.DropTable(
                name: "baseivadoc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "BloquearExistencias_Result");

            migrationBuilder.DropTable(
                name: "BodegaResult");

            migrationBuilder.DropTable(
                name: "BodegaSearchResult");

            migrationBuilder.DropTable(
                name: "cajapos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "cambiosapp",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CancelarInventario_Result");

            migrationBuilder.DropTable(
                name: "CancelarTerceros_Result");

            migrationBuilder.DropTable(
                name: "CarteraInfoResult");

            migrationBuilder.DropTable(
                name: "CatalogoArticulos_Result");

            migrationBuilder.DropTable(
                name: "categoria",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CcostoResult");

            migrationBuilder.DropTable(
                name: "ChangeTrackingTableName");

            migrationBuilder.DropTable(
                name: "ChequeEstadoResult");

            migrationBuilder.DropTable(
                name: "ChequeResult");

            migrationBuilder.DropTable(
                name: "CIDBasesIVA_Result");

            migrationBuilder.DropTable(
                name: "CIDComprobs_Result");

            migrationBuilder.DropTable(
                name: "CIDDetalles_Result");

            migrationBuilder.DropTable(
                name: "CIDItFPagosTurnosResult");

            migrationBuilder.DropTable(
                name: "CIDItFpagosV2_Result");

            migrationBuilder.DropTable(
                name: "CIDLineas_Result");

            migrationBuilder.DropTable(
                name: "CIDResuComp_Result");

            migrationBuilder.DropTable(
                name: "CIDResuCompTurnosResult");

            migrationBuilder.DropTable(
                name: "CIDServicios_Result");

            migrationBuilder.DropTable(
                name: "CierrePOSCajaOtros_Result");

            migrationBuilder.DropTable(
                name: "CierrePOSCajaVentas_Result");

            migrationBuilder.DropTable(
                name: "CierrePOSCajaVentasTurnosResult");

            migrationBuilder.DropTable(
                name: "CierrePOSUsuarios_Result");

            migrationBuilder.DropTable(
                name: "CierrePOSVentas_Result");

            migrationBuilder.DropTable(
                name: "CierrePOSVentasTurnosResult");

            migrationBuilder.DropTable(
                name: "CiudadResult");

            migrationBuilder.DropTable(
                name: "ClaseDocResult");

            migrationBuilder.DropTable(
                name: "ClasifiDocResult");

            migrationBuilder.DropTable(
                name: "ClienteGeoResult");

            migrationBuilder.DropTable(
                name: "clientemarcavend",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ClienteSearchResult");

            migrationBuilder.DropTable(
                name: "ClientesSinRuta_Result");

            // cntactivirel is in the crm schema. The crm parent tables it depends on (actividad,
            // contacto, campana, crmentidad and others) are dropped further down, after their
            // dependants.
            migrationBuilder.DropTable(
                name: "cntactivirel",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "codbar",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CodBarResult");

            migrationBuilder.DropTable(
                name: "coddianvalor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "codeudor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "codigos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "color",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CompanyPriceSettingResult");

            migrationBuilder.DropTable(
                name: "ComprasResult");

            migrationBuilder.DropTable(
                name: "Comprobante_Result");

            migrationBuilder.DropTable(
                name: "ComprobanteLento_Result");

            migrationBuilder.DropTable(
                name: "ComprobantesResult");

            migrationBuilder.DropTable(
                name: "ComprobSinRequerido_Result");

            migrationBuilder.DropTable(
                name: "ConceptoFijoResult");

            migrationBuilder.DropTable(
                name: "ConceptonominaResult");

            migrationBuilder.DropTable(
                name: "ConceptoNovResult");

            migrationBuilder.DropTable(
                name: "ConceptoNovTipodocResult");

            migrationBuilder.DropTable(
                name: "ConceptoResult");

            // th-schema payroll dependants are dropped here. Their parents (contrato, nomina,
            // conceptonomina, periodonomi, formula) come much later in the list.
            migrationBuilder.DropTable(
                name: "conceptoretecod",
                schema: "th");

            migrationBuilder.DropTable(
                name: "ConceptoReteCodResult");

            migrationBuilder.DropTable(
                name: "conceptosporausentismo",
                schema: "th");

            migrationBuilder.DropTable(
                name: "conceptosPorAusentismoResult");

            migrationBuilder.DropTable(
                name: "conciliabanco",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Conciliabanco_Result");

            migrationBuilder.DropTable(
                name: "ConciliaBancoResult");

            migrationBuilder.DropTable(
                name: "ConciliacionesResult");

            migrationBuilder.DropTable(
                name: "condicionpromo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CondiPagoResult");

            // ph-schema tables run from dependants to parents: consservicio here, contratocop
            // later, copropiedad last.
            migrationBuilder.DropTable(
                name: "consservicio",
                schema: "ph");

            migrationBuilder.DropTable(
                name: "ConsServicioResult");

            migrationBuilder.DropTable(
                name: "ContabSaldosCuentasInventario_Result");

            migrationBuilder.DropTable(
                name: "ContactoSearchResult");

            migrationBuilder.DropTable(
                name: "ConteoCaja_Result");

            migrationBuilder.DropTable(
                name: "ConteoInvFisico_Result");

            migrationBuilder.DropTable(
                name: "ContratoCopResult");

            migrationBuilder.DropTable(
                name: "ContratoResult");

            migrationBuilder.DropTable(
                name: "ContratoVenceDTO");

            migrationBuilder.DropTable(
                name: "CopropiedadResult");

            migrationBuilder.DropTable(
                name: "CorregimientoResult");

            migrationBuilder.DropTable(
                name: "costeo_artstmp",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "costeo_seguimiento",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "costeoTmp",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "costoart",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CostoPromArt_Result");

            migrationBuilder.DropTable(
                name: "CostosMalos_Result");

            migrationBuilder.DropTable(
                name: "crmactivirel",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "CRMFaqs_Result");

            migrationBuilder.DropTable(
                name: "CRMIncidencias_Result");

            migrationBuilder.DropTable(
                name: "CRMTagsdefIncid_Result");

            migrationBuilder.DropTable(
                name: "ctaimpuesto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ctas",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ctasconceptonomi",
                schema: "th");

            migrationBuilder.DropTable(
                name: "ctasflu",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ctasingredev",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CtasIngreDevResult");

            migrationBuilder.DropTable(
                name: "CtasSeleccion_Result");

            migrationBuilder.DropTable(
                name: "CtasTipo_Result");

            migrationBuilder.DropTable(
                name: "CuentaMapIFRSResult");

            migrationBuilder.DropTable(
                name: "CuentaMapNifPvt_Result");

            migrationBuilder.DropTable(
                name: "CuentaResult");

            migrationBuilder.DropTable(
                name: "CuentasTipoResult");

            migrationBuilder.DropTable(
                name: "cuentatipocuenta",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CxCComi_Result");

            migrationBuilder.DropTable(
                name: "CxCX_Result");

            migrationBuilder.DropTable(
                name: "DataCredito_Result");

            migrationBuilder.DropTable(
                name: "depend",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "deprecia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "DepreciacionActivosFijos_Result");

            migrationBuilder.DropTable(
                name: "DescuentosDetallados_Result");

            migrationBuilder.DropTable(
                name: "dianolaboral",
                schema: "th");

            migrationBuilder.DropTable(
                name: "DiaNoLaboralResult");

            migrationBuilder.DropTable(
                name: "DiaSemanaResult");

            migrationBuilder.DropTable(
                name: "distrisepara",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "distriseparavalor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "DocAno");

            migrationBuilder.DropTable(
                name: "DocImpuDesigualResult");

            migrationBuilder.DropTable(
                name: "DocsResursiv_Result");

            migrationBuilder.DropTable(
                name: "DocumentContabItartResult");

            migrationBuilder.DropTable(
                name: "DocumentContabResult");

            migrationBuilder.DropTable(
                name: "DocumentCopropiedadInfoResult");

            migrationBuilder.DropTable(
                name: "DocumentElectronicBillingResult");

            migrationBuilder.DropTable(
                name: "DocumentEntityWithResult");

            migrationBuilder.DropTable(
                name: "DocumentExaminerItNomiResult");

            migrationBuilder.DropTable(
                name: "DocumentFKAndFields");

            migrationBuilder.DropTable(
                name: "DocumentFKField");

            migrationBuilder.DropTable(
                name: "DocumentIdField");

            migrationBuilder.DropTable(
                name: "DocumentImptoTareteResult");

            migrationBuilder.DropTable(
                name: "DocumentInfoResult");

            migrationBuilder.DropTable(
                name: "DocumentItartEntityWithResult");

            migrationBuilder.DropTable(
                name: "DocumentItcontabAuditCuentaResult");

            migrationBuilder.DropTable(
                name: "DocumentNominaInfoResult");

            migrationBuilder.DropTable(
                name: "DocumentoCircularizacionClienteResult");

            migrationBuilder.DropTable(
                name: "DocumentoCircularizacionProveedoresResult");

            migrationBuilder.DropTable(
                name: "DocumentoClientesResult");

            migrationBuilder.DropTable(
                name: "DocumentoComprobanteResult");

            migrationBuilder.DropTable(
                name: "DocumentoInfo_Result");

            migrationBuilder.DropTable(
                name: "DocumentoNoInventariadoResult");

            migrationBuilder.DropTable(
                name: "DocumentoNominaResult");

            migrationBuilder.DropTable(
                name: "DocumentoProcesoResult");

            migrationBuilder.DropTable(
                name: "Documentos_Result");

            migrationBuilder.DropTable(
                name: "DocumentRevisedResult");

            migrationBuilder.DropTable(
                name: "DocumentTipoNumeroField");

            migrationBuilder.DropTable(
                name: "DocumentVerifierItartResult");

            migrationBuilder.DropTable(
                name: "DocumentVerifierItfpagoResult");

            migrationBuilder.DropTable(
                name: "DocumentVerifierResult");

            migrationBuilder.DropTable(
                name: "docuref",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "DptoResult");

            migrationBuilder.DropTable(
                name: "empleado",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "EmpleadoResult");

            migrationBuilder.DropTable(
                name: "EmpresaWPResult");

            migrationBuilder.DropTable(
                name: "enumeracion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "EstadoCaja_Result");

            migrationBuilder.DropTable(
                name: "EstadoCajaTurnos_Result");

            migrationBuilder.DropTable(
                name: "etiquetabar",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ExamDoc_Result");

            migrationBuilder.DropTable(
                name: "ExamDocItcontab_Result");

            migrationBuilder.DropTable(
                name: "ExamDocItems_Result");

            migrationBuilder.DropTable(
                name: "ExamInvenX_Result");

            migrationBuilder.DropTable(
                name: "Exception");

            migrationBuilder.DropTable(
                name: "ExogenaDIANmov_Result");

            migrationBuilder.DropTable(
                name: "ExogenaDIANmovSaldos_Result");

            migrationBuilder.DropTable(
                name: "ExtractobIdField");

            migrationBuilder.DropTable(
                name: "ExtractoBodega_Result");

            migrationBuilder.DropTable(
                name: "faq",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "FaqSearchResult");

            migrationBuilder.DropTable(
                name: "favrecurrplantilladetalle",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "favrecurrprogramacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "FechaResult");

            migrationBuilder.DropTable(
                name: "FideProgramaSearchResult");

            migrationBuilder.DropTable(
                name: "FiltroBodegaSaldoRotacionResult");

            migrationBuilder.DropTable(
                name: "FindArticulo_Result");

            migrationBuilder.DropTable(
                name: "FindArticuloByCodbar_Result");

            migrationBuilder.DropTable(
                name: "flujocheque",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "FlujoChequeResult");

            migrationBuilder.DropTable(
                name: "flujodoc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Flujodoc_Result");

            migrationBuilder.DropTable(
                name: "FlujoDocResult");

            migrationBuilder.DropTable(
                name: "fondoempleado",
                schema: "th");

            migrationBuilder.DropTable(
                name: "formdiandet",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "fototercero",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "FPagoResult");

            migrationBuilder.DropTable(
                name: "grupoctasfideprograma",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "GrupoCtasFideProgramaResult");

            migrationBuilder.DropTable(
                name: "GrupoCtasResult");

            migrationBuilder.DropTable(
                name: "GrupoReglaResult");

            migrationBuilder.DropTable(
                name: "gruporestricvend",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "GrupoResult");

            migrationBuilder.DropTable(
                name: "gsitpedidoservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsItpedidoservicio_Result");

            migrationBuilder.DropTable(
                name: "gsitreparapedidoservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsPedidoservicio_Result");

            // lic-schema dependants go first. GuestUser, UserGroup, AppVersion and
            // UserAccountResource follow, and UserAccount comes after all of them.
            migrationBuilder.DropTable(
                name: "GuestUserGroup",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "HistoLiquidaNominaResult");

            migrationBuilder.DropTable(
                name: "HistoSalarioExtractoResult");

            migrationBuilder.DropTable(
                name: "HistoSalarioResult");

            migrationBuilder.DropTable(
                name: "HistPrecio_Result");

            migrationBuilder.DropTable(
                name: "HojasLibroResult");

            migrationBuilder.DropTable(
                name: "horaslab",
                schema: "th");

            migrationBuilder.DropTable(
                name: "imagenarticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ImptoForElectronicBillingResult");

            migrationBuilder.DropTable(
                name: "ImptoimpuestoSearchResult");

            migrationBuilder.DropTable(
                name: "imptovalorimpuestoregion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "IncidenciaSearchResult");

            migrationBuilder.DropTable(
                name: "InfMetas_Result");

            migrationBuilder.DropTable(
                name: "InfoArticulo_Result");

            migrationBuilder.DropTable(
                name: "InfoComprasLantarix_Result");

            migrationBuilder.DropTable(
                name: "inforiesgodet",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "informebinx",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "InfoTableRelationsResult");

            migrationBuilder.DropTable(
                name: "infousuario",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "InfoVentasLantarix_Result");

            migrationBuilder.DropTable(
                name: "InfPromociones_Result");

            migrationBuilder.DropTable(
                name: "InfRiesgoDet_Result");

            migrationBuilder.DropTable(
                name: "InfTrasladosBodega_Result");

            migrationBuilder.DropTable(
                name: "InfVentasxArticulo_Result");

            migrationBuilder.DropTable(
                name: "Invenfis_Result");

            migrationBuilder.DropTable(
                name: "invenfisdet",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "InvenFisDetComparaResult");

            migrationBuilder.DropTable(
                name: "InvenFisDetPrintResult");

            migrationBuilder.DropTable(
                name: "InvenFisDetResult");

            migrationBuilder.DropTable(
                name: "InvensisvsInvenfis_Result");

            migrationBuilder.DropTable(
                name: "InventariosSeparados_Result");

            migrationBuilder.DropTable(
                name: "InventCostoPromedioArticulo_Result");

            migrationBuilder.DropTable(
                name: "Inventdim_Result");

            migrationBuilder.DropTable(
                name: "inventdimcombinacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "InventSaldosInventario_Result");

            migrationBuilder.DropTable(
                name: "Inventsum_Result");

            migrationBuilder.DropTable(
                name: "itart_aux",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ItartForElectronicBillingResult");

            migrationBuilder.DropTable(
                name: "ItartGeneralResult");

            migrationBuilder.DropTable(
                name: "ItartIdItartRelaId");

            migrationBuilder.DropTable(
                name: "ItartRemisionRecepcionCompraResult");

            migrationBuilder.DropTable(
                name: "itcajamenor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itcheque",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itconcilia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itcontab_aux",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Itcontab_Result");

            migrationBuilder.DropTable(
                name: "Itcontab2_Result");

            migrationBuilder.DropTable(
                name: "Items_Result");

            migrationBuilder.DropTable(
                name: "itemscambio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itestadofe",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ItEstadoFEResult");

            migrationBuilder.DropTable(
                name: "itformula",
                schema: "th");

            migrationBuilder.DropTable(
                name: "itfpago",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itfpago_aux",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ItFpagoForElectronicBillingResult");

            migrationBuilder.DropTable(
                name: "ItFpagoInfoResult");

            migrationBuilder.DropTable(
                name: "itimptorete",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itinvent",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ItinventResult");

            migrationBuilder.DropTable(
                name: "itnomiresolformula",
                schema: "th");

            migrationBuilder.DropTable(
                name: "itnovedad",
                schema: "th");

            migrationBuilder.DropTable(
                name: "itordcomprarelaitpedido",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itpedreladoccedi",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itpedrelafactuprog",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itprestacionsocial",
                schema: "th");

            migrationBuilder.DropTable(
                name: "ItprestacionsocialList_Result");

            migrationBuilder.DropTable(
                name: "ItRecaudoVerifica_Result");

            migrationBuilder.DropTable(
                name: "ittranactivo",
                schema: "dbo");

            // itunegocio is dropped before unegocio in the same un schema because it depends on
            // it.
            migrationBuilder.DropTable(
                name: "itunegocio",
                schema: "un");

            migrationBuilder.DropTable(
                name: "jornadafis",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Kardex_Result");

            migrationBuilder.DropTable(
                name: "LibroAuxiliarCuentas_Result");

            migrationBuilder.DropTable(
                name: "licenciamovil",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "licrecursoversionaplicacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "LicRecursoVersionAplicacionResult");

            migrationBuilder.DropTable(
                name: "licusuariomodulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "limite",
                schema: "th");

            migrationBuilder.DropTable(
                name: "limitepromo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "LimitePromoResult");

            migrationBuilder.DropTable(
                name: "LimiteResult");

            migrationBuilder.DropTable(
                name: "LineaResult");

            migrationBuilder.DropTable(
                name: "LiquidarTerceros_Result");

            migrationBuilder.DropTable(
                name: "ListadoArticulos_Result");

            migrationBuilder.DropTable(
                name: "ListadoPromociones_Result");

            migrationBuilder.DropTable(
                name: "ListComp_Result");

            migrationBuilder.DropTable(
                name: "ListCompEG_Result");

            migrationBuilder.DropTable(
                name: "ListCompFC_Result");

            migrationBuilder.DropTable(
                name: "ListCompNI_Result");

            migrationBuilder.DropTable(
                name: "ListCompRC_Result");

            migrationBuilder.DropTable(
                name: "ListCompSCNI_Result");

            migrationBuilder.DropTable(
                name: "ListprecioResult");

            migrationBuilder.DropTable(
                name: "lockflag",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "logaudit",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "logerror",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "logoempresa",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "logprecio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "LogPrecio_Result");

            migrationBuilder.DropTable(
                name: "logpreciopendiente",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "LogPrecioPendiente_Result");

            migrationBuilder.DropTable(
                name: "logsueldocontrato",
                schema: "th");

            migrationBuilder.DropTable(
                name: "logtransacits",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "LogTransacResult");

            migrationBuilder.DropTable(
                name: "LTer_Result");

            migrationBuilder.DropTable(
                name: "MarcaResult");

            migrationBuilder.DropTable(
                name: "metaitem",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "MetaItemResult");

            migrationBuilder.DropTable(
                name: "MetaResult");

            migrationBuilder.DropTable(
                name: "ModeloPrecioResult");

            migrationBuilder.DropTable(
                name: "MovArticuloFecha_Result");

            migrationBuilder.DropTable(
                name: "MovCostoError_Result");

            migrationBuilder.DropTable(
                name: "MoviCXCP_Result");

            migrationBuilder.DropTable(
                name: "MovimientoContable_Result");

            migrationBuilder.DropTable(
                name: "MovimientoCuentaTer_scalar_Result");

            migrationBuilder.DropTable(
                name: "NicfResult");

            migrationBuilder.DropTable(
                name: "niifcuentamapxbrl",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "niiftaxocalc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "NiifTaxonomiaResult");

            migrationBuilder.DropTable(
                name: "NivelaCosto_Result");

            migrationBuilder.DropTable(
                name: "NomiDirectorioContratos_Result");

            migrationBuilder.DropTable(
                name: "NomiLiquidacionFinalAjuste_Result");

            migrationBuilder.DropTable(
                name: "NominaResult");

            migrationBuilder.DropTable(
                name: "NomiOrdenPago_Result");

            migrationBuilder.DropTable(
                name: "NomiPlanillaResumen_Result");

            migrationBuilder.DropTable(
                name: "NomiPromediosDetalle_Result");

            migrationBuilder.DropTable(
                name: "NomiProvisiones_Result");

            migrationBuilder.DropTable(
                name: "nomiresuliquidanomina",
                schema: "th");

            migrationBuilder.DropTable(
                name: "NomiResuLiquidaNomina_Result");

            migrationBuilder.DropTable(
                name: "NomiSalarioBase_Result");

            migrationBuilder.DropTable(
                name: "NomiSaldoPrestamosDCEmpleados_Result");

            migrationBuilder.DropTable(
                name: "novepuntos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "NovePuntosResult");

            migrationBuilder.DropTable(
                name: "objrecresultado",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "objvenresultado",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "objvenresultado_Result");

            migrationBuilder.DropTable(
                name: "oportunidad",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "orden",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "OrdenCompraIdNumExterno");

            migrationBuilder.DropTable(
                name: "PagoDaviviendaResult");

            migrationBuilder.DropTable(
                name: "PaisResult");

            migrationBuilder.DropTable(
                name: "paramconfig",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ParamMediosColResult");

            migrationBuilder.DropTable(
                name: "ParamMediosNatResult");

            migrationBuilder.DropTable(
                name: "PaymentsResult");

            migrationBuilder.DropTable(
                name: "PCs_Result");

            migrationBuilder.DropTable(
                name: "PdaResult");

            migrationBuilder.DropTable(
                name: "pdasaldoscxc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "pdasincrosaldosart",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "pdatipodocgrupo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "PedidoConAgotados_Result");

            migrationBuilder.DropTable(
                name: "PedidoLogisticaPellarelTemp");

            migrationBuilder.DropTable(
                name: "PedidoVentaAprobaResult");

            migrationBuilder.DropTable(
                name: "pediprovdet",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "PediprovdetCantidadBodegaOrdenCompraResult");

            migrationBuilder.DropTable(
                name: "PediprovdetResult");

            migrationBuilder.DropTable(
                name: "PediprovOrdenCompraPreliminarResult");

            migrationBuilder.DropTable(
                name: "PedProv_Result");

            migrationBuilder.DropTable(
                name: "periocidadesnomina",
                schema: "th");

            migrationBuilder.DropTable(
                name: "PeriocidadNominaResult");

            migrationBuilder.DropTable(
                name: "PeriodoNomiResult");

            migrationBuilder.DropTable(
                name: "permiso",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "permisoapp",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "pextendida",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "PlaniEntregaDetResult");

            migrationBuilder.DropTable(
                name: "PlanientregaResult");

            migrationBuilder.DropTable(
                name: "PlanillaIntegrada_Result");

            migrationBuilder.DropTable(
                name: "PlanillaIntegradaPlanoResult");

            migrationBuilder.DropTable(
                name: "PrecioArchiPlanoResult");

            migrationBuilder.DropTable(
                name: "PrecioBuscArtResult");

            migrationBuilder.DropTable(
                name: "PrecioResult");

            migrationBuilder.DropTable(
                name: "PreciosArticulo_Result");

            migrationBuilder.DropTable(
                name: "presentacionpredef",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "prestamo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "presupuesto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ProceNegocioResult");

            migrationBuilder.DropTable(
                name: "proceso",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ProcesoResult");

            migrationBuilder.DropTable(
                name: "PromoSorteoResult");

            migrationBuilder.DropTable(
                name: "prospecto",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "ProspectoResult");

            migrationBuilder.DropTable(
                name: "ProspectoSearchResult");

            migrationBuilder.DropTable(
                name: "ProvArt_Result");

            migrationBuilder.DropTable(
                name: "ProvArt2_Result");

            migrationBuilder.DropTable(
                name: "provartdetalle",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ProvArtResult");

            migrationBuilder.DropTable(
                name: "proyeccionvacacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ProyeccionVacacionesResult");

            migrationBuilder.DropTable(
                name: "proyecto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ProyectosResult");

            migrationBuilder.DropTable(
                name: "publiapp",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "PyGx_Result");

            migrationBuilder.DropTable(
                name: "QueueDocument");

            migrationBuilder.DropTable(
                name: "razonventa",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "RecaudoComi_Result");

            migrationBuilder.DropTable(
                name: "RecaudoPosFResult");

            migrationBuilder.DropTable(
                name: "recaudosDw",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "RecaudoxEdades_Result");

            migrationBuilder.DropTable(
                name: "RecordVentas_Result");

            migrationBuilder.DropTable(
                name: "RecordVentasCompacto_Result");

            migrationBuilder.DropTable(
                name: "RecordVentasCompactoGrupos_Result");

            migrationBuilder.DropTable(
                name: "RecordVentasCompactoMovimiento_Result");

            migrationBuilder.DropTable(
                name: "RecordVentasDinamico_Result");

            migrationBuilder.DropTable(
                name: "ReCostear_Result");

            migrationBuilder.DropTable(
                name: "reglaart",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "reglapuntos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ReglaResult");

            migrationBuilder.DropTable(
                name: "RemoteChangeTableInfo");

            migrationBuilder.DropTable(
                name: "RentabArt_Result");

            migrationBuilder.DropTable(
                name: "RentabilidadResuResult");

            migrationBuilder.DropTable(
                name: "ResolFiscalVencimiento");

            migrationBuilder.DropTable(
                name: "ResolInfoResult");

            migrationBuilder.DropTable(
                name: "resulcomi",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "resulcomidet",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ResultBuscTerResult");

            migrationBuilder.DropTable(
                name: "Resumen_Result");

            migrationBuilder.DropTable(
                name: "ResumenMovArt_Result");

            migrationBuilder.DropTable(
                name: "ResumenVentasWP_Result");

            migrationBuilder.DropTable(
                name: "ResumenVentasWPBoni_Result");

            migrationBuilder.DropTable(
                name: "ResumenVentasWPCaja_Result");

            migrationBuilder.DropTable(
                name: "ResumenVentasWPContab_Result");

            migrationBuilder.DropTable(
                name: "ResumenVentasWPDto_Result");

            migrationBuilder.DropTable(
                name: "ResumenVentasWPIvas_Result");

            migrationBuilder.DropTable(
                name: "retecodigo",
                schema: "th");

            migrationBuilder.DropTable(
                name: "ReteCodigoResult");

            migrationBuilder.DropTable(
                name: "retededucmensual",
                schema: "th");

            migrationBuilder.DropTable(
                name: "ReteDeducMensualResult");

            migrationBuilder.DropTable(
                name: "retencionminima",
                schema: "th");

            migrationBuilder.DropTable(
                name: "RetencionMinimaResult");

            migrationBuilder.DropTable(
                name: "retepoliticaaplica",
                schema: "th");

            migrationBuilder.DropTable(
                name: "RetePoliticaAplicaResult");

            migrationBuilder.DropTable(
                name: "reteporcefijo",
                schema: "th");

            migrationBuilder.DropTable(
                name: "RetePorceFijoResult");

            migrationBuilder.DropTable(
                name: "reteresultado",
                schema: "th");

            migrationBuilder.DropTable(
                name: "ReteResultadoResult");

            migrationBuilder.DropTable(
                name: "revelacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "RevelacionResult");

            migrationBuilder.DropTable(
                name: "RolePrincipaldField");

            migrationBuilder.DropTable(
                name: "RotacionInven_Result");

            migrationBuilder.DropTable(
                name: "rptdef",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "RptDef_Result");

            migrationBuilder.DropTable(
                name: "RptDefResult");

            migrationBuilder.DropTable(
                name: "rutaentrega",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Rutaven_result");

            migrationBuilder.DropTable(
                name: "RutaVenDetResult");

            migrationBuilder.DropTable(
                name: "RutaVenProgramacionDiaResult");

            migrationBuilder.DropTable(
                name: "RutaVenProgramaResult");

            migrationBuilder.DropTable(
                name: "RutaVenResult");

            migrationBuilder.DropTable(
                name: "rutavenvigencia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "SaldoCuenta_Result");

            migrationBuilder.DropTable(
                name: "SaldoCuentaTer_Result");

            migrationBuilder.DropTable(
                name: "SaldoDocumento_Result");

            migrationBuilder.DropTable(
                name: "saldoprestacionsocial",
                schema: "th");

            migrationBuilder.DropTable(
                name: "SaldoprestacionsocialList_Result");

            migrationBuilder.DropTable(
                name: "SaldoPuntos_Result");

            migrationBuilder.DropTable(
                name: "saldos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "SaldosArt_Result");

            migrationBuilder.DropTable(
                name: "SaldosArt_V");

            migrationBuilder.DropTable(
                name: "SaldosArtBod_Result");

            migrationBuilder.DropTable(
                name: "SaldosArtBodCuenta_Result");

            migrationBuilder.DropTable(
                name: "SaldosArtKitProd_Result");

            migrationBuilder.DropTable(
                name: "SaldosArtKitProdResult");

            migrationBuilder.DropTable(
                name: "SaldosCtas_Result");

            migrationBuilder.DropTable(
                name: "SaldosCtasB_Result");

            migrationBuilder.DropTable(
                name: "SaldosCXCP_Result");

            migrationBuilder.DropTable(
                name: "SaldosCXCP_TRM_Result");

            migrationBuilder.DropTable(
                name: "SaldosCXCPEmpleado_Result");

            migrationBuilder.DropTable(
                name: "SaldosCXCPTer_Result");

            migrationBuilder.DropTable(
                name: "SaldosInventariosParaCancelacionTotal_Result");

            migrationBuilder.DropTable(
                name: "SaldosInventarioX_Result");

            migrationBuilder.DropTable(
                name: "SaldosParaDepreciar_Result");

            migrationBuilder.DropTable(
                name: "SaldosParaDepreciarResult");

            migrationBuilder.DropTable(
                name: "SaldosTer_Result");

            migrationBuilder.DropTable(
                name: "SaldoTotalCuenta_Result");

            migrationBuilder.DropTable(
                name: "SalesOrderCheck");

            migrationBuilder.DropTable(
                name: "SalesOrderConfirmPickingItemResult");

            migrationBuilder.DropTable(
                name: "scriptcambiosdb",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "SearchArticuloResult");

            migrationBuilder.DropTable(
                name: "SearchGrupoResult");

            migrationBuilder.DropTable(
                name: "SearchLicenceResult");

            migrationBuilder.DropTable(
                name: "SearchMarcaResult");

            migrationBuilder.DropTable(
                name: "SearchScriptCambiosDbResult");

            migrationBuilder.DropTable(
                name: "segincidencia",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "SegIncidenciaResult");

            migrationBuilder.DropTable(
                name: "seguimientoimagen",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "seguimientoruta",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "seguridad_ObtenerUsuarios_Result");

            migrationBuilder.DropTable(
                name: "seguridad_Roles_Result");

            migrationBuilder.DropTable(
                name: "separado",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "solicitudaprobacionconfiguracion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "solicitudaprobacionoperacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "SolicitudAutorizaOperacionResult");

            migrationBuilder.DropTable(
                name: "supervision",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TablaCostos_Result");

            migrationBuilder.DropTable(
                name: "tagdef",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TagDefResult");

            migrationBuilder.DropTable(
                name: "TareteResult");

            migrationBuilder.DropTable(
                name: "TarivaResult");

            migrationBuilder.DropTable(
                name: "tarjetabonocliente",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tarjetapuntocliente",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tasacambiopar",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Tenant",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "TerceroResult");

            migrationBuilder.DropTable(
                name: "TercerosRefactor");

            migrationBuilder.DropTable(
                name: "tercob",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "terdircontactrela",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tergrupo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TerGrupoResult");

            migrationBuilder.DropTable(
                name: "tervend",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TerVendResult");

            migrationBuilder.DropTable(
                name: "Tiempo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tipocont",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TipodocGrupoResult");

            migrationBuilder.DropTable(
                name: "tipodocp",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TipodocResult");

            migrationBuilder.DropTable(
                name: "tmpartsustituto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tmpcartera",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tmpcodbar",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tmpfacturas",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TmpFacturasResult");

            migrationBuilder.DropTable(
                name: "TmpImportacionesFacturaResumidaResult");

            migrationBuilder.DropTable(
                name: "tmpinventario",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tmprecio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tmptercero",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "transcostoenvio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "turnocajarecogida",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TurnoCajaResult");

            migrationBuilder.DropTable(
                name: "UltCostoCompraPromedio_Result");

            migrationBuilder.DropTable(
                name: "UserAccountPermission",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "UserAccountResourceAppVersion",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "UserAccountResourceModule",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "UserAccountResult");

            migrationBuilder.DropTable(
                name: "usuariopos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Usuarios_Result");

            migrationBuilder.DropTable(
                name: "UsuarioSQL_Result");

            migrationBuilder.DropTable(
                name: "uvt",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "UvtResult");

            migrationBuilder.DropTable(
                name: "varformula",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "VariantsArticle_Result");

            migrationBuilder.DropTable(
                name: "VendedorResult");

            migrationBuilder.DropTable(
                name: "VentappProgramacionSeguimientoRutaResultado",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "VentappSeguimientoRuta_Result");

            migrationBuilder.DropTable(
                name: "VentappSeguimientoRutaDetalle_Result");

            migrationBuilder.DropTable(
                name: "VentasComi_Result");

            migrationBuilder.DropTable(
                name: "ventasDw",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ventasefecasa",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "VentasEfeCasaResult");

            migrationBuilder.DropTable(
                name: "ventasefecg",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "VentasEfecGResult");

            migrationBuilder.DropTable(
                name: "VentasSinCompra_Result");

            migrationBuilder.DropTable(
                name: "versionapp_Result");

            migrationBuilder.DropTable(
                name: "versionsincro",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "VisionPedidoResult");

            migrationBuilder.DropTable(
                name: "VisionReciboCajaResult");

            migrationBuilder.DropTable(
                name: "wms_confirm_regula_stock_result");

            migrationBuilder.DropTable(
                name: "wms_confirmacion_dev_cliente_cabecera_result");

            migrationBuilder.DropTable(
                name: "wms_confirmacion_dev_cliente_detalle_result");

            migrationBuilder.DropTable(
                name: "wms_confirmacion_dev_proveedor_cabecera_result");

            migrationBuilder.DropTable(
                name: "wms_confirmacion_dev_proveedor_detalle_result");

            migrationBuilder.DropTable(
                name: "wms_log_result");

            migrationBuilder.DropTable(
                name: "wms_orden_cabecera_result");

            migrationBuilder.DropTable(
                name: "wms_orden_detalle_result");

            migrationBuilder.DropTable(
                name: "wms_planilla_result");

            migrationBuilder.DropTable(
                name: "wms_planilladetalle_result");

            migrationBuilder.DropTable(
                name: "ZonaResult");

            migrationBuilder.DropTable(
                name: "ZonasVendedor_Result");

            // From here the list reaches parent and lookup tables. Each one is placed after all
            // the tables that point to it, so a table can only move later in the list, never
            // earlier, without breaking the drop.
            migrationBuilder.DropTable(
                name: "clasifidoc",
                schema: "gd");

            migrationBuilder.DropTable(
                name: "artcolor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artconfiguracion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artestilo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "arttamano",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimalmacenamiento",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimarticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimseguimiento",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "arttag",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "articulotiporelacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artatributo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artvalor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "atfperfilcontab",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "coddiancatalogonombrevalor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "contratocop",
                schema: "ph");

            migrationBuilder.DropTable(
                name: "actividad",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "atffactorconsumo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "atflibrodeprecia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "distriactividad",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "licmoduloaplicacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "favrecurrconfigprogramacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "chequecausaldev",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "estadofludoc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "planientregadt",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "parammedios",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "categoriaproyecto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gstareaservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gscondicion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsdiagnostico",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsetapareparacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gspedidoservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsrelacionobjetoservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsresolucion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gssintoma",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "histosalario",
                schema: "th");

            migrationBuilder.DropTable(
                name: "imptovalorimpuesto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "inforiesgo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "invenfis",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "cajamenor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "extractob",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "docnomicontrato",
                schema: "th");

            migrationBuilder.DropTable(
                name: "cheque",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "documento_aux",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itcontab",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itnomi",
                schema: "th");

            migrationBuilder.DropTable(
                name: "novedad",
                schema: "th");

            // itart, itcontab and itnomi are dropped before documento, and ittran before unegocio.
            // Detail rows have to disappear before the header tables they hang from.
            migrationBuilder.DropTable(
                name: "itart",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "atfactivo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ittran",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "unegocio",
                schema: "un");

            migrationBuilder.DropTable(
                name: "licencia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "licmoduloempresa",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "promocion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "precio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "logtransac",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "meta",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "niiftaxonomia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "causperdioportu",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "pda",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "pediprov",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "presupuestom",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "estadocontacto",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "provart",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "regla",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "planfideliza",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "licversionaplicacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "incidencia",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "rutavenprogramacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tarjeta",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CompanyInformation",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "cliente",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "GuestUser",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "UserGroup",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "AppVersion",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "UserAccountResource",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "procenegocio",
                schema: "gd");

            migrationBuilder.DropTable(
                name: "arttipoatributo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "favrecurrplantilla",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "categoriagasto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsareadiagnostico",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsobjetoservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "inventdim",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsareasintoma",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "grupoinvenfis",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "conceptofijo",
                schema: "th");

            migrationBuilder.DropTable(
                name: "conceptonov",
                schema: "th");

            migrationBuilder.DropTable(
                name: "artcatalogo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "atfubicacionactivo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "atfgrupoactivo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "licrecursoempresa",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "grupopromo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "presentacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "niiftaxocomponente",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "niifxbrlc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gruporegla",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "contacto",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "rutavendet",
                schema: "dbo");

            // Country is dropped before Language in the reg schema, which implies that Country
            // depends on Language.
            migrationBuilder.DropTable(
                name: "Country",
                schema: "reg");

            migrationBuilder.DropTable(
                name: "campana",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "canalventa",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "origencontacto",
                schema: "crm");

            // UserAccount goes only after every lic table that refers to it has been dropped, and
            // liccuentausuario follows later.
            migrationBuilder.DropTable(
                name: "UserAccount",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "gsgrupoobjetoservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "contrato",
                schema: "th");

            // documento is dropped after every item, auxiliary and relation table that references
            // it.
            migrationBuilder.DropTable(
                name: "documento",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "arttipocatalogo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "licrecurso",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "rutaven",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Language",
                schema: "reg");

            migrationBuilder.DropTable(
                name: "crmentidad",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "cargo",
                schema: "th");

            migrationBuilder.DropTable(
                name: "nomina",
                schema: "th");

            migrationBuilder.DropTable(
                name: "copropiedad",
                schema: "ph");

            migrationBuilder.DropTable(
                name: "devolcausal",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "grupoter",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "periodonomi",
                schema: "th");

            migrationBuilder.DropTable(
                name: "tipodoc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "zona",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "direccionpostal",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "fideprograma",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "infocontacto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "planientrega",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "turnocaja",
                schema: "dbo");

            // articulo is dropped after all the art*, item, price and stock tables above that
            // reference it. articulobase follows later.
            migrationBuilder.DropTable(
                name: "articulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "liccuentausuario",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "usuario",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "riesgo",
                schema: "th");

            migrationBuilder.DropTable(
                name: "unidadorganizativa",
                schema: "th");

            migrationBuilder.DropTable(
                name: "areacosto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "periocidadnomina",
                schema: "th");

            migrationBuilder.DropTable(
                name: "bodega",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "concepto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "conceptonomina",
                schema: "th");

            migrationBuilder.DropTable(
                name: "listprecio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tipodocgrupo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "dircontactbase",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "vehiculo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "articulobase",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "arttipocaducidad",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "grupo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "grupoctas",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "linea",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "marca",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tariva",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "coddian",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "formula",
                schema: "th");

            migrationBuilder.DropTable(
                name: "modeloprecio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tipovehiculo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ccosto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "formatodian",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "areadatos",
                schema: "dbo");

            // empresa can be dropped before the tables listed after it only because their
            // FK_*_empresa constraints were removed at the top of the method.
            migrationBuilder.DropTable(
                name: "empresa",
                schema: "dbo");

            // periodos, cuenta and tercero were all referenced by tables that are already gone or
            // whose links were dropped earlier. The order among the remaining core tables
            // therefore no longer matters to SQL Server.
            migrationBuilder.DropTable(
                name: "periodos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "cuenta",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tercero",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "actiecon",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "barrio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "condipago",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tarete",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tarica",
                schema: "dbo");

            // tercerobase is dropped after tercero. This is consistent with tercero depending on
            // it, so tercero has to go first.
            migrationBuilder.DropTable(
                name: "tercerobase",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ciudad",
                schema: "dbo");

            // fpago can go after cuenta and tercero because its links to both were removed at the
            // start.
            migrationBuilder.DropTable(
                name: "fpago",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tarbomb",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "dpto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "imptoimpuesto",
                schema: "dbo");

            // pais is the last table dropped, because ciudad, dpto and the other location tables
            // that point to it are already gone. Once this line runs, the dbo, gd, crm, th, ph,
            // lic, un and reg schemas are still there but empty of these tables.
            migrationBuilder.DropTable(
                name: "pais",
                schema: "dbo");

            /// <inheritdoc />
            // Dropping the table removes every stored advance payment row with it; nothing here
            // copies the data out first, so rolling back past this migration loses it.
            migrationBuilder.DropTable(
                name: "AdvancePaymentFormat");

            /// <summary>
            /// Reverses Up by dropping all four tables and every row in them. The dbo schema is left in
            /// place. None of these tables references another, so the drop order is not forced by any
            /// constraint.
            /// </summary>
            // ADRS is dropped together with its row-version column and its composite key, so any
            // concurrency values held by clients become meaningless afterwards.
            migrationBuilder.DropTable(
                name: "ADRS");

            // Dropping CARI also drops PK_CARI. Any later table that adds a foreign key to CARI
            // has to be dropped before this step.
            migrationBuilder.DropTable(
                name: "CARI");

            // Only the table created in Up is dropped here. The matching drop for the other
            // diagram table follows.
            migrationBuilder.DropTable(
                name: "sysdiagram1");

            // sysdiagrams is dropped last. Since it has no key or references, it could be dropped
            // at any point in this sequence.
            migrationBuilder.DropTable(
                name: "sysdiagrams");

            /// <inheritdoc />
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

            /// <inheritdoc />
            // Reverses Up by dropping the whole table, which permanently deletes all branch rows
            // along with it.
            migrationBuilder.DropTable(
                name: "All_Branches");

            migrationBuilder.DropTable(
                name: "TB_CO_AGENCE_BAN");

            /// <inheritdoc />
            // Rolling back drops the table with every recorded deletion in it.
            migrationBuilder.DropTable(
                name: "__FijoRetail_TModeloBorrados");

            /// <inheritdoc />
            // Rolling back drops the whole table, and every row in it is deleted with no way back.
            // The name must match the one passed to CreateTable in Up exactly, or the rollback
            // fails.
            migrationBuilder.DropTable(
                name: "Product");

            /// <inheritdoc />
            // Reverting drops the table together with every stored monthly summary.
            migrationBuilder.DropTable(
                name: "AttendancePerMonth");

            /// <inheritdoc />
            // Dropping a table removes every stored row. With no foreign keys between the tables,
            // the drop order is free.
            migrationBuilder.DropTable(
                name: "tmp_changelogs");

            migrationBuilder.DropTable(
                name: "tmp_sync");

            migrationBuilder.DropTable(
                name: "tmp_synclog");

            migrationBuilder.DropTable(
                name: "C_TIPO_VENTAS_NOMBRE");

            /// <inheritdoc />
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

            /// <inheritdoc />
            // Dropping the table also removes its three indexes and all postings, so Down needs no
            // separate DropIndex calls.
            migrationBuilder.DropTable(
                name: "Accounting");

            /// <inheritdoc />
            // Dropping the table deletes every audit row it holds, so running Down discards all
            // recorded actions. Nothing else in this migration depends on the table, so it can be
            // dropped without a prior step.
            migrationBuilder.DropTable(
                name: "Tblactualaudit");

            /// <inheritdoc />
            // Dropping the table also removes both foreign keys. Companies and processes are left
            // untouched.
            migrationBuilder.DropTable(
                name: "clasifidoc");

            /// <inheritdoc />
            // Dropping the table removes its foreign keys and all budget lines. The referenced
            // tables are left as they are.
            migrationBuilder.DropTable(
                name: "presupuesto");

            /// <inheritdoc />
            // Rolling back drops the table and every saved row in it. Up then recreates it empty.
            migrationBuilder.DropTable(
                name: "ctl_filtros");

            // Dropping the table also drops its index, so no separate DropIndex is needed. All
            // rows are lost on rollback.
            migrationBuilder.DropTable(
                name: "_bletRecirosMedicos");

            /// <inheritdoc />
            // Dropping the table also removes the EMPRESA_PK index, so no separate DropIndex is
            // needed. Rolling back deletes every stored company row.
            migrationBuilder.DropTable(
                name: "ENTERPRISE");

            /// <inheritdoc />
            // Drop the detail table first, because its foreign key to inforiesgo would block
            // dropping the parent table.
            migrationBuilder.DropTable(
                name: "itinforiesgo");

            migrationBuilder.DropTable(
                name: "inforiesgo");

            /// <summary>
            /// Neither table references the other, so the drop order is free. The referenced tables are
            /// left in place.
            /// </summary>
            migrationBuilder.DropTable("conceptosporausentismo");
            migrationBuilder.DropTable("ctasconceptonomi");

            /// <inheritdoc />
            // Reverses Up by dropping the table together with every stored row.
            migrationBuilder.DropTable(
                name: "TiposDocumento");

            /// <inheritdoc />
                // The conditions table is dropped first because its foreign key points at regla;
                // dropping regla while that constraint still exists would fail.
                migrationBuilder.DropTable(
                  name: "reglacondicion");
                // regla is dropped only after the table that references it is gone.
                migrationBuilder.DropTable(
                    name: "regla");



            /// <inheritdoc />
            // Dropping the table also removes its keys, including the self-reference, and all line
            // data.
            migrationBuilder.DropTable(
                name: "itnomi",
                schema: "th");
        }


        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("ProductVersion", "7.0.0-rc.2.22472.11");

            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            modelBuilder.Entity("ERP.Entities.areadato", b =>
                {
                    b.Property<int>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("id"));

                    b.Property<string>("abreviacion")
                        .HasColumnType("nvarchar(30)");

                    b.Property<string>("codigo")
                        .HasColumnType("nvarchar(60)");

                    b.Property<bool>("contratista")
                        .HasColumnType("bit");

                    b.Property<bool>("desactivado")
                        .HasColumnType("bit");

                    b.Property<int>("fechaalta")
                        .HasColumnType("int");

                    b.HasKey("id");

                    SqlServerKeyBuilderExtensions.IsClustered(b.HasKey("id"));

                    b.ToTable("areadatos");
                });

            modelBuilder.Entity("ERP.Entities.categoriagasto", b =>
                {
                    b.Property<int>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("id"));

                    b.Property<int?>("areadatosID")
                        .HasColumnType("int");

                    b.Property<string>("cuenta")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("descripcion")
                        .HasMaxLength(100)
                        .IsUnicode(false)
                        .HasColumnType("varchar(100)");

                    b.Property<bool?>("desglosado")
                        .HasColumnType("bit");

                    b.Property<int?>("empresaID")
                        .HasColumnType("int");

                    b.Property<bool?>("habilitadodevengo")
                        .HasColumnType("bit");

                    b.Property<int?>("numero")
                        .HasMaxLength(3)
                        .HasColumnType("int");

                    b.HasKey("id");

                    SqlServerKeyBuilderExtensions.IsClustered(b.HasKey("id"));

                    b.HasIndex("areadatosID");

                    b.HasIndex("empresaID");

                    b.ToTable("categoriagasto");
                });

            modelBuilder.Entity("ERP.Entities.categoriagasto", b =>
                {
                    b.HasOne("ERP.Entities.areadato", "areadatos")
                        .WithMany("categoriagastos")
                        .HasForeignKey("areadatosID")
                        .OnDelete(DeleteBehavior.NoAction);

                    b.HasOne("ERP.Entities.empresa", "empresa")
                        .WithMany("categoriagastos")
                        .HasForeignKey("empresaID")
                        .OnDelete(DeleteBehavior.NoAction);

                    b.Navigation("areadatos");

                    b.Navigation("empresa");
                });
#pragma warning restore 612, 618

            /// <inheritdoc />
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.0");

            modelBuilder.Entity("ERP.Entities.Core.Articulo", b =>
                {
                    b.Property<System.Guid>("id")
                        .HasDefaultValueSql("(newid())");

                    b.Property<System.Guid?>("capituloID");

                    b.Property<System.Guid?>("categoriaID");

                    b.Property<string>("codigo")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)")
                        .HasDefaultValueSql("(CONVERT([varchar](36),newid()))");

                    b.Property<bool>("comestible");

                    b.Property<bool>("consignacion");

                    b.Property<bool>("customidx1");

                    b.Property<bool>("customidx2");

                    b.Property<bool>("customidx3");

                    b.Property<bool>("customidx4");

                    b.Property<string>("customstr1")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("customstr2")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("customstr3")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("customstr4")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("descripcion1")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<string>("descripcion2")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<bool>("esExonerable");

                    b.Property<bool>("excludePricelist");

                    b.Property<bool>("existeProducto");

                    b.Property<bool>("exlude");

                    b.Property<string>("funeral")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<bool>("grupo");

                    b.Property<string>("grupoImpuestoID")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<decimal?>("highFat");

                    b.Property<decimal?>("impIncluido");

                    b.Property<bool>("impoConsumo");

                    b.Property<bool>("inventario");

                    b.Property<bool>("kitAssembly");

                    b.Property<string>("kitID")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<decimal?>("kitMin");

                    b.Property<decimal?>("kitQty");

                    b.Property<string>("kitUnidad")
                        .HasMaxLength(25)
                        .IsUnicode(false)
                        .HasColumnType("varchar(25)");

                    b.Property<int>("lowFat");

                    b.Property<string>("marcaID")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<float?>("marcaValor")
                        .HasColumnType("real");

                    b.Property<bool>("misceláneos");

                    b.Property<short?>("monedaID");

                    b.Property<string>("msvendorname")
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<bool>("muestra");

                    b.Property<string>("muestraID")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<decimal?>("muestraQty");

                    b.Property<string>("muestraUnidad")
                        .HasMaxLength(25)
                        .IsUnicode(false)
                        .HasColumnType("varchar(25)");

                    b.Property<bool>("negativo");

                    b.Property<bool>("negativoDig");

                    b.Property<decimal?>("nivelPreciosPromo");

                    b.Property<string>("nombre")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("notas")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<string>("notasEsp")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<int?>("picturefull");

                    b.Property<int?>("promoQty");

                    b.Property<bool>("promoUsePoints");

                    b.Property<short?>("rebi");

                    b.Property<string>("rebiCodigo")
                        .HasMaxLength(5)
                        .IsUnicode(false)
                        .HasColumnType("varchar(5)");

                    b.Property<bool>("recipe");

                    b.Property<float?>("refDoc")
                        .HasColumnType("real");

                    b.Property<string>("refDocCod")
                        .HasColumnType("varchar(50)");

                    b.Property<float?>("refMonto")
                        .HasColumnType("real");

                    b.Property<string>("reorderpoint")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasColumnType("char(1)");

                    b.Property<bool>("requierePrecioNeg");

                    b.Property<bool>("sendToMobile");

                    b.Property<string>("shortName")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("sku")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<short>("state");

                    b.Property<int?>("stateplot");

                    b.Property<byte[]>("stocks")
                        .HasColumnType("image");

                    b.Property<bool>("stuffCategoria");

                    b.Property<string>("stuffCategoriaID")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("stuffCopa")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("stuffMedida")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("stuffMunicion")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("subCapituloID")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<bool>("subPrecios");

                    b.Property<bool>("tecLiquido");

                    b.Property<bool>("tecLiquidoCB");

                    b.Property<bool>("tecLiquidoCN");

                    b.Property<string>("tecLiquidoClave")
                        .HasColumnType("varchar(50)");

                    b.Property<string>("updatelog")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("web")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<float?>("webpicture")
                        .HasColumnType("real");

                    b.Property<float?>("webPoints")
                        .HasColumnType("real");

                    b.Property<bool>("webshow");

                    b.Property<string>("webthumb")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<float?>("websortkey")
                        .HasColumnType("real");

                    b.Property<string>("webthumburl")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.HasKey("id");

                    b.ToTable("articulo");
                });

            modelBuilder.Entity("ERP.Entities.Core.Empresa", b =>
                {
                    b.Property<Guid>("id")
                        .HasDefaultValueSql("(newid())");

                    b.Property<string>("fantasia")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("nombre")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("rif")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.HasKey("id");

                    b.ToTable("empresa");
                });

            modelBuilder.Entity("ERP.Entities.Core.ListPrecio", b =>
                {
                    b.Property<Guid>("id")
                        .HasColumnType("uniqueidentifier")
                        .HasDefaultValueSql("(newid())");

                    b.Property<string>("codigo")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)")
                        .HasDefaultValueSql("(CONVERT([varchar](36),newid()))");

                    b.Property<string>("customstr1")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("customstr2")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("nombre")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("notas")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<short>("state");

                    b.HasKey("id");

                    b.ToTable("listprecio");
                });

            modelBuilder.Entity("ERP.Entities.Core.Precio", b =>
                {
                    b.Property<long>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:Identity", "1, 1");

                    b.Property<Guid?>("articuloID");

                    b.Property<float?>("costo")
                        .HasColumnType("real");

                    b.Property<bool>("desdeCompra");

                    b.Property<Guid?>("empresaID");

                    b.Property<byte>("generarLista");

                    b.Property<Guid?>("listprecioID");

                    b.Property<decimal?>("margen");

                    b.Property<bool>("margenMostrado");

                    b.Property<short>("moneda");

                    b.Property<short>("monedaOriginal");

                    b.Property<Guid?>("presentacionID");

                    b.Property<float?>("precio")
                        .HasColumnType("real");

                    b.Property<float?>("precioOriginal")
                        .HasColumnType("real");

                    b.Property<decimal?>("promedioCosto");

                    b.Property<decimal?>("promedioCostoxECI");

                    b.Property<decimal?>("promedioPrecio");

                    b.Property<byte>("rebi");

                    b.Property<byte>("rebimonto");

                    b.Property<byte>("rgl");

                    b.Property<byte>("state");

                    b.Property<float?>("urefmonto")
                        .HasColumnType("real");

                    b.Property<string>("userPromedio")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.HasKey("id");

                    b.ToTable("precio");
                });

            modelBuilder.Entity("ERP.Entities.Core.Presentacion", b =>
                {
                    b.Property<Guid>("id")
                        .HasColumnType("uniqueidentifier")
                        .HasDefaultValueSql("(newid())");

                    b.Property<string>("customstr1")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("customstr2")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<short>("decimales");

                    b.Property<bool>("defaultUnidad");

                    b.Property<string>("descripcion")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<int?>("displayPrecision");

                    b.Property<decimal?>("factor3Actual");

                    b.Property<decimal?>("factorActual")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValue(-1m);

                    b.Property<decimal?>("factorUlt")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValue(-1m);

                    b.Property<decimal?>("factorUlt3");

                    b.Property<decimal>("incremento");

                    b.Property<bool>("inicial");

                    b.Property<string>("longdescrip")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<short>("monedaID");

                    b.Property<short>("multiploMoneda")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValue((short)1);

                    b.Property<string>("nombre")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<bool>("reportable");

                    b.Property<decimal?>("restante");

                    b.Property<short?>("state");

                    b.Property<float?>("valor")
                        .HasColumnType("real");

                    b.HasKey("id");

                    b.ToTable("presentacion");
                });

            modelBuilder.Entity("ERP.Entities.Core.Articulo", b =>
                {
                    b.HasOne("ERP.Entities.Core.Capitulo", "capitulo")
                        .WithOne("Articulo")
                        .HasForeignKey("ERP.Entities.Core.Articulo", "capituloID")
                        .HasConstraintName("FK_articulo_capitulo");

                    b.HasOne("ERP.Entities.Core.Estado", "estado")
                        .WithOne("Articulo")
                        .HasForeignKey("ERP.Entities.Core.Articulo", "id")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .IsRequired()
                        .HasConstraintName("FK_articulo_estado");

                    b.HasOne("ERP.Entities.Core.Grupo", "grupoNavigation")
                        .WithOne("Articulo")
                        .HasForeignKey("ERP.Entities.Core.Articulo", "rebiCodigo")
                        .HasConstraintName("FK_articulo_grupo");

                    b.Navigation("capitulo");

                    b.Navigation("estado");

                    b.Navigation("grupoNavigation");
                });

            modelBuilder.Entity("ERP.Entities.Core.Precio", b =>
                {
                    b.HasOne("ERP.Entities.Core.Articulo", "article")
                        .WithMany("Precio")
                        .HasForeignKey("articuloID")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .IsRequired()
                        .HasConstraintName("FK_precio_articulo");

                    b.HasOne("ERP.Entities.Core.Empresa", "empresa")
                        .WithMany("Precio")
                        .HasForeignKey("empresaID")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .IsRequired()
                        .HasConstraintName("FK_precio_empresa");

                    b.HasOne("ERP.Entities.Core.ListPrecio", "listprecio")
                        .WithMany("Precio")
                        .HasForeignKey("listprecioID")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .IsRequired()
                        .HasConstraintName("FK_precio_listprecio");

                    b.HasOne("ERP.Entities.Core.Presentacion", "presentacion")
                        .WithMany("Precio")
                        .HasForeignKey("presentacionID")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .IsRequired()
                        .HasConstraintName("FK_precio_presentacion");

                    b.Navigation("article");

                    b.Navigation("empresa");

                    b.Navigation("listprecio");

                    b.Navigation("presentacion");
                });
#pragma warning restore 612, 618

            /// <inheritdoc />
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "6.0.8")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            modelBuilder.Entity("ERP.DAL.Core.Empleado", b =>
                {
                    b.Property<int>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("id"));

                    b.Property<DateTime?>("FechaAfiliacionArL")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaAfiliacionEPS")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaAfiliacionFondoPensiones")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaAfiliacionFSFSP")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaCreacion")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaExpedicionCedula")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaInicioRetencionCirculoFosyga")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaInscripcion")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaNacimiento")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaNacimientoDependiente")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaRetiro")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("FechaVencimientoLicenciaConduccion")
                        .HasColumnType("datetime2");

                    b.HasKey("id")
                        .HasName("PK_empleado");

                    b.HasIndex("expedicioncedulaID");

                    b.HasIndex("ciudadnacimientoID");

                    b.HasIndex("empresaID");

                    b.HasIndex("id");

                    b.ToTable("empleado", (string)null);
                });

            modelBuilder.Entity("ERP.DAL.Core.Empleado", b =>
                {
                    b.HasOne("ERP.Entities.Ciudad", "ciudadexpcedula")
                        .WithMany("empleadoU")
                        .HasForeignKey("expedicioncedulaID")
                        .HasConstraintName("FK_empleado_ciudadexpcedula")
                        .IsRequired()
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("ERP.Entities.Ciudad", "ciudad")
                        .WithMany("empleadoO")
                        .HasForeignKey("ciudadnacimientoID")
                        .HasConstraintName("FK_empleado_ciudadnacim")
                        .IsRequired()
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("ERP.Entities.Empresa", "empresa")
                        .WithMany()
                        .HasForeignKey("empresaID")
                        .HasConstraintName("FK_empleado_empresa")
                        .IsRequired()
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("ERP.Entities.Tercero", "t")
                        .WithMany()
                        .HasForeignKey("id")
                        .HasConstraintName("FK_empleado_tercero")
                        .IsRequired()
                        .OnDelete(DeleteBehavior.Cascade);
                });
#pragma warning restore 612, 618

            /// <inheritdoc />
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "6.0.8")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, 1L, 1);

            modelBuilder.Entity("ERP.Entities.ACTIVOFIJO.inforiesgo", b =>
                {
                    b.Property<int>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("id"));

                    b.Property<bool>("anulado")
                        .HasColumnType("bit");

                    b.Property<int>("empresaID")
                        .HasColumnType("int");

                    b.Property<DateTime>("fecha")
                        .HasColumnType("datetime2");

                    b.Property<decimal>("valorAvaluoCom")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("valorAvaluoTec")
                        .HasColumnType("decimal(18,2)");

                    b.HasKey("id")
                        .HasName("PK_inforiesgo");

                    SqlServerKeyBuilderExtensions.IsClustered(b.HasKey("id"));

                    b.HasIndex("empresaID");

                    b.ToTable("inforiesgo", (string)null);
                });

            modelBuilder.Entity("ERP.Entities.ACTIVOFIJO.itinforiesgo", b =>
                {
                    b.Property<int>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("id"));

                    b.Property<string>("edif")
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("fechaAprobacion")
                        .HasColumnType("datetime2");

                    b.Property<DateTime>("fechaAvaluo")
                        .HasColumnType("datetime2");

                    b.Property<decimal>("ingEgr")
                        .HasColumnType("decimal(18,2)");

                    b.Property<int>("inforiesgoID")
                        .HasColumnType("int");

                    b.Property<string>("pmjp")
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("ptm")
                        .HasColumnType("nvarchar(max)");

                    b.Property<decimal>("seguridad")
                        .HasColumnType("decimal(18,2)");

                    b.Property<int>("terceroID")
                        .HasColumnType("int");

                    b.Property<decimal>("vinanec")
                        .HasColumnType("decimal(18,2)");

                    b.HasKey("id");

                    b.HasIndex("inforiesgoID");

                    b.HasIndex("terceroID");

                    b.ToTable("itinforiesgo", (string)null);
                });

            modelBuilder.Entity("ERP.Entities.ACTIVOFIJO.inforiesgo", b =>
                {
                    b.HasOne("ERP.Entities.empresa", "empresa")
                        .WithMany("inforiesgos")
                        .HasForeignKey("empresaID")
                        .HasConstraintName("FK_inforiesgodet_empresa")
                        .IsRequired();

                    b.Navigation("empresa");
                });

            modelBuilder.Entity("ERP.Entities.ACTIVOFIJO.itinforiesgo", b =>
                {
                    b.HasOne("ERP.Entities.ACTIVOFIJO.inforiesgo", "inforiesgo")
                        .WithMany("itinforiesgos")
                        .HasForeignKey("inforiesgoID")
                        .HasConstraintName("FK_itinforiesgo_inforiesgo")
                        .IsRequired();

                    b.HasOne("ERP.Entities.tercero", "tercero")
                        .WithMany("itinforiesgos")
                        .HasForeignKey("terceroID")
                        .HasConstraintName("FK_itinforiesgo_tercero")
                        .IsRequired();

                    b.Navigation("inforiesgo");

                    b.Navigation("tercero");
                });

            modelBuilder.Entity("ERP.Entities.ACTIVOFIJO.inforiesgo", b =>
                {
                    b.Navigation("itinforiesgos");
                });

            modelBuilder.Entity("ERP.Entities.empresa", b =>
                {
                    b.Navigation("inforiesgos");
                });

            modelBuilder.Entity("ERP.Entities.tercero", b =>
                {
                    b.Navigation("itinforiesgos");
                });
#pragma warning restore 612, 618

            /// <inheritdoc />
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "7.0.7");

            modelBuilder.UseCollation("Modern_Spanish_CI_AI");

            modelBuilder.Entity("ERP.Entities.TiposDocumento", b =>
                {
                    b.Property<int>("id_TipoDocumento")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("id_TipoDocumento"), 1L, 1);

                    b.Property<int>("id_Empresa")
                        .HasColumnType("int");

                    b.Property<bool>("Activa")
                        .HasColumnType("bit");

                    b.Property<DateTime>("FechaAlta")
                        .HasColumnType("date");

                    b.Property<DateTime>("FechaModificacion")
                        .HasColumnType("date");

                    b.Property<decimal>("IVAComprasSobretasa")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoBase")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoExcento")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoExento")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoIVA")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoIVASobretasa")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoNeto")
                        .HasColumnType("numeric(15,2)");

                    b.Property<decimal>("ImporteMaximoNoGravado")
                        .HasColumnType("numeric(15,2)");

                    b.Property<string>("Nombre")
                        .IsUnicode()
                        .HasMaxLength(8)
                        .HasColumnType("nvarchar(8)");

                    b.Property<decimal>("PorcentajeSobretasa")
                        .HasColumnType("numeric(15,2)");

                    b.Property<string>("TipoDocumentoAFIP")
                        .IsUnicode()
                        .HasMaxLength(3)
                        .HasColumnType("nvarchar(3)");

                    b.HasKey("id_TipoDocumento");

                    b.ToTable("TiposDocumento");
                });
#pragma warning restore 612, 618

            /// <inheritdoc />
#pragma warning disable 612, 618
            // EF Core compares the next migration against this model, so edits here change what
            // that migration generates. Under the recorded Modern_Spanish_CI_AS collation, text
            // comparisons ignore case but not accents: "IVA" equals "iva", while "á" and "a"
            // differ. SQL Server allows identifiers of up to 128 characters, and EF Core shortens
            // generated constraint and index names beyond that.
            modelBuilder
                .UseCollation("Modern_Spanish_CI_AS")
                .HasAnnotation("ProductVersion", "6.0.8")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Wherever the model asks for an identity column, values start at 1 and step by 1.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, 1L, 1);

            modelBuilder.Entity("ERP.Entities.Entity.Impuesto", b =>
                {
                    b.Property<Guid>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("areadatosID")
                        .HasColumnType("uniqueidentifier");

                    // 450 characters at 2 bytes each is 900 bytes, which keeps codigo small enough
                    // to serve as an index key.
                    b.Property<string>("codigo")
                        .IsRequired()
                        .HasColumnType("nvarchar(450)");

                    b.Property<Guid>("impuestoporpagoID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("tipoimpuestoID")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("id");

                    // Each codigo may appear only once, and with the case-insensitive collation
                    // "IVA" and "iva" count as duplicates.
                    b.HasIndex("codigo")
                        .IsUnique();

                    b.HasIndex("impuestoporpagoID");

                    b.HasIndex("tipoimpuestoID");

                    b.ToTable("impuesto", "dbo");
                });

            modelBuilder.Entity("ERP.Entities.Entity.ImpuestoComprobante", b =>
                {
                    b.Property<Guid>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("areadatosID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("divisaID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("documentID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("empresaID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("impuestoID")
                        .HasColumnType("uniqueidentifier");

                    // decimal(18,2) holds up to 16 digits before the point and 2 after it, so the
                    // largest storable amount is 9999999999999999.99. The same holds for
                    // montodivisa and for monto in ImpuestoPorPago.
                    b.Property<decimal>("monto")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("montodivisa")
                        .HasColumnType("decimal(18,2)");

                    b.HasKey("id");

                    b.HasIndex("divisaID");

                    b.HasIndex("documentID");

                    b.HasIndex("empresaID");

                    b.HasIndex("impuestoID");

                    b.ToTable("impuestocomprobante", "dbo");
                });

            modelBuilder.Entity("ERP.Entities.Entity.ImpuestoPorPago", b =>
                {
                    b.Property<Guid>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // The property is declared Guid? but marked IsRequired, so its column is NOT
                    // NULL. Several of these properties also take part in the composite foreign
                    // keys configured further down.
                    b.Property<Guid?>("areadatosID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("ccostoID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("chequeID")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("condipagoID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("docrelaID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("documentID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("empresaID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("fpagoID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<decimal>("monto")
                        .HasColumnType("decimal(18,2)");

                    b.Property<Guid?>("tercerobanco_idID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("terceroID")
                        .IsRequired()
                        .HasColumnType("uniqueidentifier");

                    // The key name and clustering match the PK_itfpago constraint that Up creates.
                    b.HasKey("id")
                        .HasName("PK_itfpago")
                        .IsClustered();

                    b.HasIndex("ccostoID");

                    b.HasIndex("chequeID");

                    b.HasIndex("tercerobanco_idID");

                    b.HasIndex("areadatosID", "condipagoID")
                        .HasName("FK_itfpago_condipago");

                    b.HasIndex("areadatosID", "documentID", "empresaID", "docrelaID", "terceroID")
                        .HasName("FK_itfpago_docrela");

                    b.HasIndex("areadatosID", "empresaID")
                        .HasName("FK_itfpago_empresa");

                    b.HasIndex("areadatosID", "fpagoID")
                        .HasName("FK_itfpago_fpago");

                    b.HasIndex("areadatosID", "terceroID")
                        .HasName("FK_itfpago_tercero");

                    b.ToTable("itfpago", "dbo");
                });

            modelBuilder.Entity("ERP.Entities.Entity.Impuesto", b =>
                {
                    b.HasOne("ERP.Entities.Entity.TipoImpuesto", "tipoimpuesto")
                        .WithMany()
                        .HasForeignKey("tipoimpuestoID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("tipoimpuesto");
                });

            modelBuilder.Entity("ERP.Entities.Entity.ImpuestoComprobante", b =>
                {
                    b.HasOne("ERP.Entities.Entity.Divisa", "divisa")
                        .WithMany()
                        .HasForeignKey("divisaID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.Documento", "documento")
                        .WithMany()
                        .HasForeignKey("documentID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.Empresa", "empresa")
                        .WithMany()
                        .HasForeignKey("empresaID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.Impuesto", "impuesto")
                        .WithMany()
                        .HasForeignKey("impuestoID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("divisa");

                    b.Navigation("documento");

                    b.Navigation("empresa");

                    b.Navigation("impuesto");
                });

            modelBuilder.Entity("ERP.Entities.Entity.ImpuestoPorPago", b =>
                {
                    // Without IsRequired, ccosto is optional and ccostoID may be null. The same
                    // goes for cheque below.
                    b.HasOne("ERP.Entities.Entity.CentroCosto", "ccosto")
                        .WithMany()
                        .HasForeignKey("ccostoID")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("ERP.Entities.Entity.Cheque", "cheque")
                        .WithMany()
                        .HasForeignKey("chequeID")
                        .OnDelete(DeleteBehavior.Cascade);

                    // This is a composite foreign key, so CondicionPago needs a two-column key
                    // that matches (areadatosID, condipagoID) in this order and by type.
                    b.HasOne("ERP.Entities.Entity.CondicionPago", "condipago")
                        .WithMany()
                        .HasForeignKey("areadatosID", "condipagoID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.Documento", "docrela")
                        .WithMany()
                        .HasForeignKey("areadatosID", "docrelaID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // This is a five-column foreign key, so for the row to be valid all five
                    // values must together match a single Documento key.
                    b.HasOne("ERP.Entities.Entity.Documento", "document")
                        .WithMany()
                        .HasForeignKey("areadatosID", "documentID", "empresaID", "docrelaID", "terceroID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.Empresa", "empresa")
                        .WithMany()
                        .HasForeignKey("areadatosID", "empresaID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.FormaPago", "fpago")
                        .WithMany()
                        .HasForeignKey("areadatosID", "fpagoID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.Tercero", "tercero")
                        .WithMany()
                        .HasForeignKey("areadatosID", "terceroID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ERP.Entities.Entity.TerceroBanco", "tercerobanco_id")
                        .WithMany()
                        .HasForeignKey("tercerobanco_idID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("ccosto");

                    b.Navigation("cheque");

                    b.Navigation("condipago");

                    b.Navigation("docrela");

                    b.Navigation("document");

                    b.Navigation("empresa");

                    b.Navigation("fpago");

                    b.Navigation("tercero");

                    b.Navigation("tercerobanco_id");
                });
        }

    }
}
