/*
 * Maps tmpcodbar to dbo.tmpcodbar, a standalone table with an identity key and no relationships.
 * Each row holds an articuloID, a required codbar1, an optional codbar2, and optional descripcion
 * and categoria text.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{ 
    public class tmpcodbarMap : IEntityTypeConfiguration<tmpcodbar>
    {
        public void Configure(EntityTypeBuilder<tmpcodbar> builder)
        {
            builder.ToTable("tmpcodbar", "dbo");

            // Unlike the other tables here, the key property and column are spelled Id, so C# code
            // must use x.Id.
            builder.HasKey(x => x.Id).HasName("PK_tmpcodbar").IsClustered(true);

            //COlumnas
            builder.Property(x => x.Id).HasColumnName("Id").HasColumnType("int").IsRequired(true).ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            
            // No unique index is declared, so the same articuloID may appear in several rows.
            builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired(true).HasMaxLength(35);
            
            builder.Property(x => x.codbar1).HasColumnName("codbar1").HasColumnType("nvarchar(50)").IsRequired(true).HasMaxLength(50);
            
            builder.Property(x => x.codbar2).HasColumnName("codbar2").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            
            builder.Property(x => x.descripcion).HasColumnName("descripcion").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            
            builder.Property(x => x.categoria).HasColumnName("categoria").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            
        }
    }
}
