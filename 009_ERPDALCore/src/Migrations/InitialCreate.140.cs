using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace ERP.DAL.Core.Migrations {
    /// <inheritdoc />
    public partial class InitialCreate : Migration {
    }
}
