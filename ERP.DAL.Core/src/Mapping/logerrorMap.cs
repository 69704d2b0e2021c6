/*
 * Maps error log rows to dbo.logerror. Each row has an int identity key, a required time, machine
 * name, description and exception text, three optional xml columns and a required empresaID tied
 * to empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Metadata;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class logerrorMap : IEntityTypeConfiguration<logerror>
    {
       public void Configure(EntityTypeBuilder<logerror> builder)
       {
		    builder.ToTable("logerror", "dbo");
		    builder.HasKey(x => x.id).IsClustered().HasName("PK_logerror");
		
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
			builder.Property(x => x.fechahora).HasColumnName("fechahora").HasColumnType("datetime").IsRequired();
			builder.Property(x => x.pc).HasColumnName("pc").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
			// This mapping does not cut a description longer than 250 characters; SQL Server
			// rejects that insert.
			builder.Property(x => x.descripcion).HasColumnName("descripcion").HasColumnType("nvarchar(250)").IsRequired().HasMaxLength(250);
			// Unlike the xml columns, the exception text cannot be null, and nvarchar(max) puts no
			// limit on its length.
			builder.Property(x => x.excepcioninfo).HasColumnName("excepcioninfo").HasColumnType("nvarchar(max)").IsRequired();
			// SQL Server parses an xml column on insert, so text that is not well-formed XML makes
			// the save fail.
			builder.Property(x => x.documentinfo).HasColumnName("documentinfo").HasColumnType("xml").IsRequired(false);
			builder.Property(x => x.itemsinfo).HasColumnName("itemsinfo").HasColumnType("xml").IsRequired(false);
			builder.Property(x => x.itfpagoinfo).HasColumnName("itfpagoinfo").HasColumnType("xml").IsRequired(false);
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

		    builder.HasOne(a => a.empresa).WithMany(b => b.logerrores).HasForeignKey(c => c.empresaID).HasConstraintName("FK_logerror_empresa").OnDelete(DeleteBehavior.ClientSetNull);


       }
    }
}
