/*
 * Maps the baseivadoc entity onto dbo.baseivadoc for Entity Framework Core, with an int identity
 * clustered key and two required links, to documento and empresa, that differ in their delete
 * behavior.
 */
namespace ERP.DAL.Core.Mapping;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

public class baseivadocMap
       :
       IEntityTypeConfiguration<baseivadoc>
{
    //Configuración de la Tabla y Campos de baseivadoc
    public void Configure(EntityTypeBuilder<baseivadoc> builder)
    {
	    // ****************************************************
	    // Table Name y Keys
	    // ****************************************************
	    builder.ToTable("baseivadoc", "dbo"); 
	    builder.HasKey(x => x.id).HasName("PK_baseivadoc").IsClustered();

	    // ****************************************************
	    // Properties 
	    // ****************************************************
	    builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().UseIdentityColumn();
	    builder.Property(x => x.documentoID).HasColumnName("documentoID").HasColumnType("int").IsRequired();
	    builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

		// ****************************************************
		// FK Constraints 
		// ****************************************************
		builder.HasOne(a => a.documento).WithMany(b => b.baseivadocs).HasForeignKey(c => c.documentoID).HasConstraintName("FK_baseivadoc_documento");
		// The empresa link uses ClientSetNull instead, so it has no cascade.
		builder.HasOne(a => a.empresa).WithMany(b => b.baseivadocs).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_baseivadoc_empresa");

    }
}
