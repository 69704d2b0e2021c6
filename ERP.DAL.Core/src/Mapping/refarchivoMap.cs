/*
 * Maps the refarchivo entity onto the dbo.refarchivo SQL Server table for Entity Framework Core.
 * It sets each column's name, store type and nullability, and every column here is required. EF
 * Core runs Configure while it builds its model once this configuration is applied. The resulting
 * model drives queries, saves and any generated migrations.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class refarchivoMap : IEntityTypeConfiguration<refarchivo>
    {
         
        public void Configure(EntityTypeBuilder<refarchivo> builder)
        {
            //primary key
            builder.ToTable("refarchivo", "dbo");
            // The key is also the clustered index, so rows are stored in id order. With identity
            // seed 1 and step 1, the first insert gets id 1 and the next gets 2.
            builder.HasKey(x => x.id)
                .HasName("PK_refarchivo")
                .IsClustered(true);
            // Property
            builder.Property(x => x.id)
                .UseIdentityColumn(1, 1)
                .ValueGeneratedOnAdd()
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired();
            // A bigint column lets tamano hold values beyond 2,147,483,647, which int could not.
            builder.Property(x => x.tamano)
                .HasColumnName("tamano")
                .HasColumnType("bigint")
                .IsRequired();
            builder.Property(x => x.categoria)
                .HasColumnName("categoria")
                .HasColumnType("nvarchar(max)")
                .IsRequired();
            builder.Property(x => x.nombre)
                .HasColumnName("nombre")
                .HasColumnType("nvarchar(max)")
                .IsRequired();
            // The column type and the max length both say five characters, so EF and the database
            // agree on the limit. A longer tipo will not fit the column.
            builder.Property(x => x.tipo)
                .HasColumnName("tipo")
                .HasColumnType("nvarchar(5)")
                .HasMaxLength(5)
                .IsRequired();
            builder.Property(x => x.uri)
                .HasColumnName("uri")
                .HasColumnType("nvarchar(max)")
                .IsRequired();
            builder.Property(x => x.uriesabsoluto)
                .HasColumnName("uriesabsoluto")
                .HasColumnType("bit")
                .IsRequired();
        }
    }
}
