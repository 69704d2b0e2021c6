/*
 * Maps arttipocatalogo onto dbo.arttipocatalogo for Entity Framework Core with a clustered
 * identity key, a required name and an optional external code. Its key is a smallint, so generated
 * ids stay within the smallint range, and no relationships or indexes are declared.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;
using ERP.DAL.Core;

namespace ERP.DAL.Core.Mapping
{
    public class arttipocatalogoMap : IEntityTypeConfiguration<arttipocatalogo>
    {
        public void Configure(EntityTypeBuilder<arttipocatalogo> builder)
        {
            // Primary Key
            builder.ToTable("arttipocatalogo", "dbo").HasKey(x => x.id).HasName("PK_arttipocatalogo").IsClustered();

            // Properties
            builder.Property<short>(x => x.id)
                .IsRequired().HasColumnName("id").HasColumnType("smallint").UseIdentityColumn().ValueGeneratedOnAdd();

            // empresaID is required but has neither a foreign key nor an index in this mapping.
            builder.Property<int>(x => x.empresaID)
                .IsRequired().HasColumnName("empresaID").HasColumnType("int");

            builder.Property<string>(x => x.nombre)
                .IsRequired().HasColumnName("nombre").HasColumnType("nvarchar(100)").HasMaxLength(100);

            // IsRequired(false) makes codigoexterno nullable, so a row may leave it out; when it
            // is set, it is limited to 50 characters.
            builder.Property<string>(x => x.codigoexterno)
                .IsRequired(false).HasColumnName("codigoexterno").HasColumnType("nvarchar(50)").HasMaxLength(50);
        }
    }
}
