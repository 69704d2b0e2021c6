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
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops the whole table, and every row in it is deleted with no way back.
            // The name must match the one passed to CreateTable in Up exactly, or the rollback
            // fails.
            migrationBuilder.DropTable(
                name: "Product");
        }
    }
}
