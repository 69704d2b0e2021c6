#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
		/// <inheritdoc />
		protected override void Up(MigrationBuilder migrationBuilder)
		{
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
		}
	}
}
