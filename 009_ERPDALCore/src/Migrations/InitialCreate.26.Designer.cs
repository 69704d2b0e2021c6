using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using ERP.DAL.Core;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    partial class InitialCreate
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.0");

            modelBuilder.Entity("ERP.Entities.Core.Articulo", b =>
                {
                    b.Property<System.Guid>("id")
                        .HasDefaultValueSql("(newid())");

                    b.Property<System.Guid?>("capituloID");

                    b.Property<System.Guid?>("categoriaID");

                    b.Property<string>("codigo")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)")
                        .HasDefaultValueSql("(CONVERT([varchar](36),newid()))");

                    b.Property<bool>("comestible");

                    b.Property<bool>("consignacion");

                    b.Property<bool>("customidx1");

                    b.Property<bool>("customidx2");

                    b.Property<bool>("customidx3");

                    b.Property<bool>("customidx4");

                    b.Property<string>("customstr1")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("customstr2")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("customstr3")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("customstr4")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("descripcion1")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<string>("descripcion2")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<bool>("esExonerable");

                    b.Property<bool>("excludePricelist");

                    b.Property<bool>("existeProducto");

                    b.Property<bool>("exlude");

                    b.Property<string>("funeral")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<bool>("grupo");

                    b.Property<string>("grupoImpuestoID")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<decimal?>("highFat");

                    b.Property<decimal?>("impIncluido");

                    b.Property<bool>("impoConsumo");

                    b.Property<bool>("inventario");

                    b.Property<bool>("kitAssembly");

                    b.Property<string>("kitID")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<decimal?>("kitMin");

                    b.Property<decimal?>("kitQty");

                    b.Property<string>("kitUnidad")
                        .HasMaxLength(25)
                        .IsUnicode(false)
                        .HasColumnType("varchar(25)");

                    b.Property<int>("lowFat");

                    b.Property<string>("marcaID")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<float?>("marcaValor")
                        .HasColumnType("real");

                    b.Property<bool>("misceláneos");

                    b.Property<short?>("monedaID");

                    b.Property<string>("msvendorname")
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<bool>("muestra");

                    b.Property<string>("muestraID")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<decimal?>("muestraQty");

                    b.Property<string>("muestraUnidad")
                        .HasMaxLength(25)
                        .IsUnicode(false)
                        .HasColumnType("varchar(25)");

                    b.Property<bool>("negativo");

                    b.Property<bool>("negativoDig");

                    b.Property<decimal?>("nivelPreciosPromo");

                    b.Property<string>("nombre")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("notas")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<string>("notasEsp")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<int?>("picturefull");

                    b.Property<int?>("promoQty");

                    b.Property<bool>("promoUsePoints");

                    b.Property<short?>("rebi");

                    b.Property<string>("rebiCodigo")
                        .HasMaxLength(5)
                        .IsUnicode(false)
                        .HasColumnType("varchar(5)");

                    b.Property<bool>("recipe");

                    b.Property<float?>("refDoc")
                        .HasColumnType("real");

                    b.Property<string>("refDocCod")
                        .HasColumnType("varchar(50)");

                    b.Property<float?>("refMonto")
                        .HasColumnType("real");

                    b.Property<string>("reorderpoint")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasColumnType("char(1)");

                    b.Property<bool>("requierePrecioNeg");

                    b.Property<bool>("sendToMobile");

                    b.Property<string>("shortName")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("sku")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<short>("state");

                    b.Property<int?>("stateplot");

                    b.Property<byte[]>("stocks")
                        .HasColumnType("image");

                    b.Property<bool>("stuffCategoria");

                    b.Property<string>("stuffCategoriaID")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("stuffCopa")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("stuffMedida")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("stuffMunicion")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("subCapituloID")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<bool>("subPrecios");

                    b.Property<bool>("tecLiquido");

                    b.Property<bool>("tecLiquidoCB");

                    b.Property<bool>("tecLiquidoCN");

                    b.Property<string>("tecLiquidoClave")
                        .HasColumnType("varchar(50)");

                    b.Property<string>("updatelog")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("web")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<float?>("webpicture")
                        .HasColumnType("real");

                    b.Property<float?>("webPoints")
                        .HasColumnType("real");

                    b.Property<bool>("webshow");

                    b.Property<string>("webthumb")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<float?>("websortkey")
                        .HasColumnType("real");

                    b.Property<string>("webthumburl")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.HasKey("id");

                    b.ToTable("articulo");
                });

            modelBuilder.Entity("ERP.Entities.Core.Empresa", b =>
                {
                    b.Property<Guid>("id")
                        .HasDefaultValueSql("(newid())");

                    b.Property<string>("fantasia")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("nombre")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("rif")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.HasKey("id");

                    b.ToTable("empresa");
                });

            modelBuilder.Entity("ERP.Entities.Core.ListPrecio", b =>
                {
                    b.Property<Guid>("id")
                        .HasColumnType("uniqueidentifier")
                        .HasDefaultValueSql("(newid())");

                    b.Property<string>("codigo")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)")
                        .HasDefaultValueSql("(CONVERT([varchar](36),newid()))");

                    b.Property<string>("customstr1")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("customstr2")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("nombre")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("notas")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<short>("state");

                    b.HasKey("id");

                    b.ToTable("listprecio");
                });

            modelBuilder.Entity("ERP.Entities.Core.Precio", b =>
                {
                    b.Property<long>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:Identity", "1, 1");

                    b.Property<Guid?>("articuloID");

                    b.Property<float?>("costo")
                        .HasColumnType("real");

                    b.Property<bool>("desdeCompra");

                    b.Property<Guid?>("empresaID");

                    b.Property<byte>("generarLista");

                    b.Property<Guid?>("listprecioID");

                    b.Property<decimal?>("margen");

                    b.Property<bool>("margenMostrado");

                    b.Property<short>("moneda");

                    b.Property<short>("monedaOriginal");

                    b.Property<Guid?>("presentacionID");

                    b.Property<float?>("precio")
                        .HasColumnType("real");

                    b.Property<float?>("precioOriginal")
                        .HasColumnType("real");

                    b.Property<decimal?>("promedioCosto");

                    b.Property<decimal?>("promedioCostoxECI");

                    b.Property<decimal?>("promedioPrecio");

                    b.Property<byte>("rebi");

                    b.Property<byte>("rebimonto");

                    b.Property<byte>("rgl");

                    b.Property<byte>("state");

                    b.Property<float?>("urefmonto")
                        .HasColumnType("real");

                    b.Property<string>("userPromedio")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.HasKey("id");

                    b.ToTable("precio");
                });

            modelBuilder.Entity("ERP.Entities.Core.Presentacion", b =>
                {
                    b.Property<Guid>("id")
                        .HasColumnType("uniqueidentifier")
                        .HasDefaultValueSql("(newid())");

                    b.Property<string>("customstr1")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<string>("customstr2")
                        .HasMaxLength(254)
                        .IsUnicode(false)
                        .HasColumnType("varchar(254)");

                    b.Property<short>("decimales");

                    b.Property<bool>("defaultUnidad");

                    b.Property<string>("descripcion")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<int?>("displayPrecision");

                    b.Property<decimal?>("factor3Actual");

                    b.Property<decimal?>("factorActual")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValue(-1m);

                    b.Property<decimal?>("factorUlt")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValue(-1m);

                    b.Property<decimal?>("factorUlt3");

                    b.Property<decimal>("incremento");

                    b.Property<bool>("inicial");

                    b.Property<string>("longdescrip")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<short>("monedaID");

                    b.Property<short>("multiploMoneda")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValue((short)1);

                    b.Property<string>("nombre")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasColumnType("varchar(50)");

                    b.Property<bool>("reportable");

                    b.Property<decimal?>("restante");

                    b.Property<short?>("state");

                    b.Property<float?>("valor")
                        .HasColumnType("real");

                    b.HasKey("id");

                    b.ToTable("presentacion");
                });

            modelBuilder.Entity("ERP.Entities.Core.Articulo", b =>
                {
                    b.HasOne("ERP.Entities.Core.Capitulo", "capitulo")
                        .WithOne("Articulo")
                        .HasForeignKey("ERP.Entities.Core.Articulo", "capituloID")
                        .HasConstraintName("FK_articulo_capitulo");

                    b.HasOne("ERP.Entities.Core.Estado", "estado")
                        .WithOne("Articulo")
                        .HasForeignKey("ERP.Entities.Core.Articulo", "id")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .IsRequired()
                        .HasConstraintName("FK_articulo_estado");

                    b.HasOne("ERP.Entities.Core.Grupo", "grupoNavigation")
                        .WithOne("Articulo")
                        .HasForeignKey("ERP.Entities.Core.Articulo", "rebiCodigo")
                        .HasConstraintName("FK_articulo_grupo");

                    b.Navigation("capitulo");

                    b.Navigation("estado");

                    b.Navigation("grupoNavigation");
                });

            modelBuilder.Entity("ERP.Entities.Core.Precio", b =>
                {
                    b.HasOne("ERP.Entities.Core.Articulo", "article")
                        .WithOne("Precio")
                        .HasForeignKey("ERP.Entities.Core.Precio", "articuloID")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .IsRequired()
                        .HasConstraintName("FK_precio_articulo");

                    b.HasOne("ERP.Entities.Core.Empresa", "empresa")
                        .WithOne("Precio")
                        .HasForeignKey("ERP.Entities.Core.Precio", "empresaID")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .IsRequired()
                        .HasConstraintName("FK_precio_empresa");

                    b.HasOne("ERP.Entities.Core.ListPrecio", "listprecio")
                        .WithOne("Precio")
                        .HasForeignKey("ERP.Entities.Core.Precio", "listprecioID")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .IsRequired()
                        .HasConstraintName("FK_precio_listprecio");

                    b.HasOne("ERP.Entities.Core.Presentacion", "presentacion")
                        .WithOne("Precio")
                        .HasForeignKey("ERP.Entities.Core.Precio", "presentacionID")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .IsRequired()
                        .HasConstraintName("FK_precio_presentacion");

                    b.Navigation("article");

                    b.Navigation("empresa");

                    b.Navigation("listprecio");

                    b.Navigation("presentacion");
                });
#pragma warning restore 612, 618
        }
    }
}
