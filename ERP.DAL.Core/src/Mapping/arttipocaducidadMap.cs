/*
 * Maps the arttipocaducidad entity onto dbo.arttipocaducidad for Entity Framework Core: a
 * per-company record with a two-character code, a name, a decimal vidautil and three smallint
 * values. Configure declares the clustered identity key, the column types and one unique index,
 * and configures no relationships.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;
using ERP.DAL.Core;

namespace ERP.DAL.Core.Mapping
{
    public class arttipocaducidadMap : IEntityTypeConfiguration<arttipocaducidad>
    {
        public void Configure(EntityTypeBuilder<arttipocaducidad> builder)
        {
            // Primary Key
            builder.ToTable("arttipocaducidad", "dbo").HasKey(x => x.id).HasName("PK_arttipocaducidad").IsClustered();

            // Properties
            builder.Property<int>(x => x.id)
                .IsRequired().HasColumnName("id").HasColumnType("int").UseIdentityColumn().ValueGeneratedOnAdd();

            // empresaID has no foreign key here, but it is part of the unique index on codigo and
            // empresaID, so a code may repeat across companies but not within one: codigo "01" can
            // exist for empresaID 1 and for empresaID 2, but a second "01" for empresaID 1
            // violates IX_arttipocaducidad_codigo.
            builder.Property<int>(x => x.empresaID)
                .IsRequired().HasColumnName("empresaID").HasColumnType("int");

            builder.Property<string>(x => x.codigo)
                .IsRequired().HasColumnName("codigo").HasColumnType("nvarchar(2)").HasMaxLength(2);

            builder.Property<string>(x => x.nombre)
                .IsRequired().HasColumnName("nombre").HasColumnType("nvarchar(50)").HasMaxLength(50);

            // numeric(15,4) holds up to 11 digits before the point and 4 after, for example
            // 12345678901.2345.
            builder.Property<decimal>(x => x.vidautil)
                .IsRequired().HasColumnName("vidautil").HasColumnType("numeric(15,4)");

            // smallint limits this column and the two below to the range -32768 through 32767.
            builder.Property<short>(x => x.limiteentrada)
                .IsRequired().HasColumnName("limiteentrada").HasColumnType("smallint");

            builder.Property<short>(x => x.aviso1)
                .IsRequired().HasColumnName("aviso1").HasColumnType("smallint");

            builder.Property<short>(x => x.aviso2)
                .IsRequired().HasColumnName("aviso2").HasColumnType("smallint");

            // Unique Indexes
            builder.HasIndex(x => new { x.codigo, x.empresaID }).IsUnique().HasName("IX_arttipocaducidad_codigo");
        }
    }
}
