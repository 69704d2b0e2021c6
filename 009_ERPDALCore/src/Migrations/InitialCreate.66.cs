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
        }
    }
}
