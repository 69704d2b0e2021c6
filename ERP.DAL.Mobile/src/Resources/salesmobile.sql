-- Schema of the device's sales database (version 53, SalesMobileDB.CURRENT_VERSION): every table the
-- repositories use, in the column shapes of ERP.Entities.Mobile. SQLiteDatabase runs it statement by
-- statement and inserts the __VERSION row just before COMMIT.
BEGIN TRANSACTION;

CREATE TABLE "__VERSION" (
  "SchemaVersion" integer not null ,
  "DateUpdated" bigint not null 
);

CREATE TABLE "articulo" (
  "codigo" varchar(35) primary key not null ,
  "tipo" varchar(1) not null ,
  "codigo2" varchar(22) ,
  "refprovee" varchar(15) ,
  "inactivo" integer not null ,
  "detalle" varchar(300) not null ,
  "nombrepres" varchar(60) ,
  "lineaID" varchar(7) ,
  "marcaID" varchar(8) ,
  "ccostoID" varchar(6) ,
  "tarivaID" varchar(3) ,
  "grupoID" varchar(8) ,
  "impoconsumo" float not null ,
  "anexo" varchar(4000) ,
  "peso" float not null ,
  "color" varchar(15) ,
  "cantpeso" integer not null ,
  "factorpeso" float not null ,
  "articulobaseID" integer ,
  "facturarconpreciokit" integer not null ,
  "entidadderivada" integer ,
  "tareterentaID" varchar(3) ,
  "grupoimptoID" integer ,
  "vrunitibua" float not null ,
  "grupoctasID" varchar(6) 
);

CREATE TABLE "articulobase" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "articulobasepadreID" integer ,
  "codigo" varchar(20) not null ,
  "relacioninstanciatipo" integer not null ,
  "tipoproducto" integer not null ,
  "nombrebusqueda" varchar(60) not null ,
  unique ("codigo")
);

CREATE TABLE "articulotiporelacion" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "nombre" varchar(60) 
);

CREATE TABLE "articulorelacion" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "articulo1ID" varchar(35) not null ,
  "articulotiporelacionID" integer not null ,
  "articulo2ID" varchar(35) not null 
);

CREATE TABLE "artkit" (
  "id" integer primary key not null ,
  "kitID" varchar(15) not null ,
  "articuloID" varchar(35) not null ,
  "cantidad" float not null ,
  "descripcion" varchar(4000) ,
  "presentacionID" integer 
);

CREATE TABLE "artspromo" (
  "id" integer primary key not null ,
  "promocionID" integer not null ,
  "articuloID" varchar(35) ,
  "grupoID" varchar(8) ,
  "lineaID" varchar(7) ,
  "listprecioID" varchar(6) ,
  "proveedorID" varchar(20) ,
  "marcaID" varchar(8) ,
  "bodegaID" varchar(6) ,
  "excluir" integer not null ,
  "cantidad" float not null ,
  "articulobasevarianteID" integer 
);

CREATE TABLE "artcolor" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "nombre" varchar(10) not null ,
  unique ("nombre", "empresaID")
);

CREATE TABLE "arttamano" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "nombre" varchar(10) not null ,
  unique ("nombre", "empresaID")
);

CREATE TABLE "artconfiguracion" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "nombre" varchar(10) not null ,
  unique ("nombre", "empresaID")
);

CREATE TABLE "artestilo" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "nombre" varchar(10) not null ,
  unique ("nombre", "empresaID")
);

CREATE TABLE "arttag" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "nombre" varchar(50) not null 
);

CREATE TABLE "articuloarttag" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "articuloID" varchar(35) not null ,
  "arttagID" integer not null 
);

CREATE TABLE "barrio" (
  "codigo" varchar(8) primary key not null ,
  "inactivo" integer not null ,
  "nombre" varchar(80) not null ,
  "ciudadID" varchar(8) 
);

CREATE TABLE "bodega" (
  "codigo" varchar(6) primary key not null ,
  "nombre" varchar(40) not null ,
  "bodegapadre" varchar(6) ,
  "responsa" varchar(20) ,
  "dptoID" varchar(5) ,
  "inventalmacenID" integer 
);

CREATE TABLE "ccosto" (
  "codigo" varchar(6) primary key not null ,
  "nombre" varchar(40) not null ,
  "ccostopadre" varchar(6) 
);

CREATE TABLE "cheque" (
  "chequeID" varchar(36) primary key not null ,
  "chequenum" varchar(40) not null ,
  "fecha" bigint not null ,
  "beneficiarioID" varchar(20) ,
  "titularID" varchar(20) ,
  "bancoID" varchar(20) ,
  "cuentabancaria" varchar(30) ,
  "valor" float not null 
);

CREATE TABLE "ciudad" (
  "codigo" varchar(8) primary key not null ,
  "nombre" varchar(50) not null ,
  "dptoID" varchar(5) ,
  "inactiva" integer ,
  "ciudadID" varchar(8) 
);

CREATE TABLE "cliente" (
  "id" varchar(20) primary key not null ,
  "zonaID" varchar(3) ,
  "listprecioID" varchar(6) ,
  "plazo" integer not null ,
  "cupo" float not null ,
  "califica" varchar(1) ,
  "ultventa" bigint ,
  "cupo2" integer not null ,
  "cambiaprecio" integer not null ,
  "pdtoccial" float not null 
);

CREATE TABLE "codbar" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "articuloID" varchar(35) not null ,
  "presentacionID" integer ,
  "codbarra" varchar(22) not null ,
  "cantidad" float not null 
);

CREATE TABLE "concepto" (
  "codigo" varchar(3) primary key not null ,
  "cuentaID" varchar(15) not null ,
  "detalle" varchar(80) not null ,
  "tipo" varchar(1) not null ,
  "valor" float 
);

CREATE TABLE "condicionpromo" (
  "id" integer primary key not null ,
  "promocionID" integer not null ,
  "empleados" integer not null ,
  "tarjetahabientes" integer not null ,
  "cumpleanoscli" integer not null ,
  "clienteID" varchar(20) ,
  "vendedorID" varchar(20) ,
  "grupoterID" varchar(8) ,
  "fpagoID" varchar(3) ,
  "tipodocID" varchar(4) ,
  "vrveneficio" float not null ,
  "tipodocgrupoID" varchar(6) ,
  "excluir" integer not null ,
  "ciudadID" varchar(8) ,
  "soloartspromo" integer not null ,
  "montomayoi" integer not null ,
  "montocant" float not null ,
  "montovalor" float not null ,
  "articuloID" varchar(35) ,
  "exigirtodos" integer not null ,
  "limitecada" integer not null ,
  "orden" integer not null ,
  "limitecadainf" integer not null ,
  "paraembalaje" integer not null ,
  "antiguedadcli" integer not null ,
  "dptoID" varchar(5) ,
  "bonificarespeciecomodto" integer not null ,
  "bonificararticulousado" integer not null ,
  "descuentoabsoluto" integer not null ,
  "dtocomovalor" integer not null ,
  "articulobasevarianteID" integer 
);

CREATE TABLE "condipago" (
  "codigo" varchar(4) primary key not null ,
  "nombre" varchar(80) not null ,
  "fpagoID" varchar(3) not null ,
  "plazo" integer not null ,
  "plazo2" integer not null ,
  "plazo3" integer not null ,
  "dtofin" float not null ,
  "dtofin2" float not null ,
  "dtofin3" float not null ,
  "diastolerancia" integer not null ,
  "acumuladtofin" integer not null 
);

CREATE TABLE "documento" (
  "id" integer primary key autoincrement not null ,
  "tipo" varchar(4) not null ,
  "numero" varchar(10) not null ,
  "fecha" bigint not null ,
  "anulado" integer not null ,
  "revisado" integer not null ,
  "observac" varchar(4000) ,
  "numexterno" varchar(12) ,
  "vendedorID" varchar(20) ,
  "cobradorID" varchar(20) ,
  "terceroID1" varchar(20) ,
  "vrsubtotal" float not null ,
  "vrtotal" float not null ,
  "vrtotalextranjero" float not null ,
  "vriva" float not null ,
  "vrretef" float not null ,
  "vrretei" float not null ,
  "vrreteic" float not null ,
  "vrretecree" float not null ,
  "vripocon" float not null ,
  "pretefte" float not null ,
  "preteiva" float not null ,
  "preteica" float not null ,
  "vrexcento" float not null ,
  "vrgravado" float not null ,
  "vrdto" float not null ,
  "vrdtoglobal" float not null ,
  "vrbomberil" float not null ,
  "docrela1ID" integer ,
  "logusucreo" varchar(25) ,
  "logfecreo" bigint ,
  "logpcname" varchar(25) ,
  "logusumodi" varchar(25) ,
  "logfemodi" bigint ,
  "ccostoID" varchar(6) ,
  "bodegaID" varchar(6) ,
  "bodega2ID" varchar(6) ,
  "taricaID" varchar(3) ,
  "tareteID" varchar(3) ,
  "tarete_ivaID" varchar(3) ,
  "taretecreeID" varchar(3) ,
  "fecharecibe" bigint ,
  "fechaentrega" bigint ,
  "fechaconfirma" bigint ,
  "observac2" varchar(1000) ,
  "logfecreopkt" bigint ,
  "fecha1" bigint ,
  "fecha2" bigint ,
  "msjreqaprobcomer" varchar(250) ,
  "numimpre" integer not null ,
  "geocoordenadas" varchar(50) ,
  "areadatosID" integer not null ,
  "empresaID" integer not null ,
  "listprecioID" varchar(6) ,
  "vrimpbolsa" float ,
  "estadolocal" varchar(1) not null ,
  "vribuaicui" float not null ,
  "devolcausalID" integer ,
  "AlertResponse" varchar ,
  "IsCediProblems" integer 
);

CREATE TABLE "dpto" (
  "codigo" varchar(5) primary key not null ,
  "nombre" varchar(50) not null ,
  "paisID" varchar(3) not null 
);

CREATE TABLE "empresa" (
  "id" integer primary key not null ,
  "fecha" bigint ,
  "nombrec" varchar(50) ,
  "nombre" varchar(50) ,
  "nit" varchar(15) ,
  "digver" varchar(1) ,
  "direccion" varchar(80) ,
  "ciudadID" varchar(8) ,
  "telefono1" varchar(20) ,
  "telefono2" varchar(20) ,
  "telmovil" varchar(20) ,
  "replegal" varchar(50) ,
  "ccreplegal" varchar(20) ,
  "tipoempresa" varchar(1) ,
  "regimen" varchar(1) not null ,
  "grancontr" integer not null ,
  "agenret" integer not null ,
  "autorete" integer not null ,
  "taricaID" varchar(3) ,
  "reteica" integer not null ,
  "modpiva" integer not null ,
  "modpivav" integer not null ,
  "listpreciopos" integer not null ,
  "favnega" integer not null ,
  "favnegab" integer not null ,
  "favmprecos" integer not null ,
  "favmprecos2" integer not null ,
  "tarete_ivaID" varchar(3) ,
  "modificarPrecioSugeridoFV" integer not null ,
  "modificarVrtotalFV" integer not null ,
  "NumDecimalesCant" integer not null ,
  "VerColumnDtoFP" integer not null ,
  "FactorRedondPrecio" float not null ,
  "FactorRedondVrTotalFacturacion" float not null ,
  "FormatoTiquetePOS" varchar(1) ,
  "ImpVrDtoTotalPOS" integer not null ,
  "RedondearIva" integer not null ,
  "UtilizaPreciosPOS" integer not null ,
  "plazomaxcobrocgn" integer not null ,
  "recaudarfactuconmasmora" integer not null ,
  "perjuridica" integer not null ,
  "autocreeID" varchar(3) ,
  "ctadtofinancliID" varchar(15) ,
  "tipocalcdtofin" integer not null ,
  "reteivadescontID" varchar(3) ,
  "reteicadescontID" varchar(3) ,
  "reteftedescontID" varchar(3) 
);

CREATE TABLE "estadisticas1" (
  "vendedorID" varchar(15) primary key not null ,
  "cuota" float not null ,
  "venta" float not null ,
  "clientes" integer not null ,
  "efectivos" integer not null ,
  "recaudos" float not null 
);

CREATE TABLE "estadisticas2" (
  "id" integer primary key not null ,
  "vendedorID" varchar(20) not null ,
  "casa" varchar(40) not null ,
  "cuota" float not null ,
  "venta" float not null ,
  "clientes" integer not null ,
  "efectivos" integer not null 
);

CREATE TABLE "fpago" (
  "codigo" varchar(3) primary key not null ,
  "detalle" varchar(50) not null ,
  "cuentaID" varchar(15) not null ,
  "enfaventa" integer not null ,
  "enfapos" integer not null ,
  "enrbopag" integer not null ,
  "encompegr" integer not null ,
  "enpedido" integer not null ,
  "tipopago" integer ,
  "escuentaporcobrar" integer ,
  "tipo" integer 
);

CREATE TABLE "grupo" (
  "codigo" varchar(8) primary key not null ,
  "nombre" varchar(50) not null ,
  "grupopadre" varchar(8) 
);

CREATE TABLE "grupopromo" (
  "id" integer primary key not null ,
  "nombre" varchar(100) not null ,
  "activo" integer not null 
);

CREATE TABLE "itart" (
  "id" integer primary key autoincrement not null ,
  "documentID" integer not null ,
  "orden" integer not null ,
  "articuloID" varchar(25) ,
  "detalle" varchar(300) ,
  "presentacion" varchar(60) ,
  "factorpres" integer not null ,
  "cantidadpres" float not null ,
  "peso" float not null ,
  "vrcosto" float not null ,
  "vrprecio" float not null ,
  "vrunit" float not null ,
  "vrunitextranjero" float ,
  "vrtotal" float not null ,
  "vrcostototal" float not null ,
  "vrtotalextranjero" float ,
  "vriva" float not null ,
  "piva" float not null ,
  "vrico" float not null ,
  "vricouni" float not null ,
  "vrreteiva" float not null ,
  "vrdto" float not null ,
  "vrdtoglobal" float ,
  "pdto" float not null ,
  "pdto1" float not null ,
  "pdto2" float not null ,
  "pdto3" float not null ,
  "pdtoe" float ,
  "terceroID1" varchar(20) ,
  "ccostoID" varchar(6) ,
  "tarivaID" varchar(3) ,
  "bodegaID" varchar(6) ,
  "vrvalor1" float ,
  "vrvalor2" float ,
  "vrvalor3" float ,
  "ref1" varchar(80) ,
  "ref2" varchar(80) ,
  "ref3" varchar(80) ,
  "listprecioID" varchar(6) ,
  "cantidadsugerida" float ,
  "especial" integer ,
  "promosaplicadas" varchar ,
  "noaplicarpromos" integer ,
  "areadatosID" integer not null ,
  "empresaID" integer not null ,
  "inventdimID" integer ,
  "tipoit" integer not null ,
  "ordenpadre" integer ,
  "articulobasevarianteID" integer ,
  "tareterentaID" varchar(3) ,
  "grupoimptoID" integer ,
  "vribuaicui" float not null ,
  "tipodevolventa" integer 
);

CREATE TABLE "itcontab" (
  "id" integer primary key autoincrement not null ,
  "documentID" integer not null ,
  "orden" integer not null ,
  "cuentaID" varchar(15) not null ,
  "debito" float not null ,
  "credito" float not null ,
  "valorex" float ,
  "terceroID" varchar(20) ,
  "ccostoID" varchar(6) ,
  "docrelaID" integer ,
  "cuotadocr" varchar(4) ,
  "detalle" varchar(300) ,
  "ref1" varchar(80) ,
  "ref2" varchar(80) ,
  "ref3" varchar(80) ,
  "auto" integer not null ,
  "areadatosID" integer not null ,
  "empresaID" integer not null ,
  "tdr" varchar(4) ,
  "numdocr" varchar(10) ,
  "base" float not null ,
  "base2" float ,
  "vendedorID" varchar ,
  "itcrelaordenfvid" integer 
);

CREATE TABLE "itfpago" (
  "id" integer primary key autoincrement not null ,
  "documentID" integer not null ,
  "orden" integer not null ,
  "num" varchar(4) not null ,
  "vrfpago" float not null ,
  "vrfpagoex" float ,
  "fechaven" bigint ,
  "fpagoID" varchar(3) not null ,
  "ccostoID" varchar(6) ,
  "terceroID" varchar(20) ,
  "plazo" integer not null ,
  "pdtocond" float not null ,
  "vrdtocond" float not null ,
  "chequeID" varchar(36) ,
  "condipagoID" varchar(4) ,
  "areadatosID" integer not null ,
  "empresaID" integer not null ,
  "voucher" varchar(50) ,
  "transacbancariacliente" integer ,
  "fechatransacbancaria" bigint ,
  "bancotransacbancariaID" varchar(20) 
);

CREATE TABLE "itimptorete" (
  "id" integer primary key autoincrement not null ,
  "empresaID" integer not null ,
  "documentoID" integer not null ,
  "orden" integer not null ,
  "tareteID" varchar(3) ,
  "vrimpuesto" float not null ,
  "vrbaseimponible" float not null ,
  "porcevalor" float not null ,
  "itartID" integer ,
  "itcontabID" integer 
);

CREATE TABLE "linea" (
  "codigo" varchar(7) primary key not null ,
  "nombre" varchar(50) not null 
);

CREATE TABLE "listprecio" (
  "codigo" varchar(6) primary key not null ,
  "nombre" varchar(80) not null ,
  "inactivo" integer not null ,
  "esprebase" integer not null 
);

CREATE TABLE "marca" (
  "codigo" varchar(8) primary key not null ,
  "nombre" varchar(50) not null ,
  "observacion" varchar(2147483647) 
);

CREATE TABLE "paramconfig" (
  "id" varchar(100) primary key not null ,
  "valor" varchar(1000) 
);

CREATE TABLE "pda" (
  "codigo" varchar(4) primary key not null ,
  "nombre" varchar(50) not null ,
  "vendedorID" varchar(20) ,
  "enviadocsauto" integer not null ,
  "bodegaID" varchar(6) ,
  "empresaID" integer not null 
);

CREATE TABLE "devolcausal" (
  "id" integer primary key not null ,
  "codigo" varchar(50) not null ,
  "nombre" varchar(200) not null ,
  "empresaID" integer not null 
);

CREATE TABLE "logoempresa" (
  "id" integer primary key not null ,
  "logo" varchar ,
  "empresaID" integer not null 
);

CREATE TABLE "precio" (
  "id" integer primary key not null ,
  "articuloid" varchar(35) not null ,
  "presentacionid" integer ,
  "listprecioID" varchar(6) ,
  "cantidad" float not null ,
  "valor" float not null ,
  "espos" integer not null ,
  "valormiva" float not null 
);

CREATE TABLE "presentacion" (
  "id" integer primary key not null ,
  "articuloID" varchar(35) not null ,
  "nombrepres" varchar(60) not null ,
  "factor" integer not null ,
  "esembalaje" integer not null ,
  "predet" integer not null 
);

CREATE TABLE "promocion" (
  "id" integer primary key not null ,
  "grupopromoID" integer not null ,
  "activa" integer not null ,
  "acumulable" integer not null ,
  "nombre" varchar(100) not null ,
  "tipobeneficio" varchar(1) not null ,
  "lun" integer not null ,
  "mar" integer not null ,
  "mie" integer not null ,
  "jue" integer not null ,
  "vie" integer not null ,
  "sab" integer not null ,
  "dom" integer not null ,
  "fdesde" bigint ,
  "fhasta" bigint ,
  "hdesde" varchar(8) ,
  "hhasta" varchar(8) 
);

CREATE TABLE "rutaven" (
  "id" integer primary key not null ,
  "nombre" varchar(100) not null ,
  "vendedorID" varchar(20) not null 
);

CREATE TABLE "rutavendet" (
  "id" integer primary key not null ,
  "rutavenID" integer not null ,
  "clienteID" varchar(20) not null ,
  "orden" integer not null ,
  "frecuencia" varchar(15) not null ,
  "diasemana" integer not null ,
  "semana" integer ,
  "tipoprogramacion" varchar(1) not null 
);

CREATE TABLE "rutavenprogramaciondia" (
  "id" integer primary key autoincrement not null ,
  "rutavenprogramacionID" integer not null ,
  "rutavendetID" integer not null ,
  "rutavenID" integer not null ,
  "nomRuta" varchar(200) ,
  "vendedorID" varchar(20) ,
  "nomVendedor" varchar(200) ,
  "clienteID" varchar(20) ,
  "nomCliente" varchar(200) ,
  "direccion" varchar(120) ,
  "telefono" varchar(50) ,
  "ubicacionDireccion" varchar(80) ,
  "fechaInicio" bigint ,
  "fechaFin" bigint ,
  "ordenVisita" integer ,
  "geocoordenadas" varchar(100) 
);

CREATE TABLE "saldosart" (
  "action" varchar(10) not null ,
  "id" integer ,
  "articuloID" varchar(35) not null ,
  "cantidad" float ,
  "bodegaID" varchar(6) not null ,
  "fupdate" bigint ,
  "articuloID1" varchar(35) ,
  "bodegaID1" varchar(6) ,
  primary key ("articuloID", "bodegaID")
);

CREATE TABLE "saldoscxc" (
  "id" integer primary key autoincrement not null ,
  "tipo" varchar(4) ,
  "numero" varchar(10) ,
  "docrelaID" integer ,
  "fechadoc" bigint not null ,
  "fechaven" bigint ,
  "cuentaid" varchar(15) ,
  "terceroID" varchar(20) ,
  "cuota" varchar(4) ,
  "saldo" float ,
  "plazo" integer ,
  "vrtotal" float not null ,
  "vrsubtotal" float not null ,
  "vriva" float not null ,
  "numexterno" varchar(12) ,
  "mora" integer ,
  "vendedorID" varchar(20) ,
  "sucursalID" varchar(20) ,
  "areadatosID" integer 
);

CREATE TABLE "seguimientoimagen" (
  "id" integer primary key not null ,
  "articuloID" varchar(35) not null ,
  "fechahora" bigint ,
  "sincronizada" integer not null 
);

CREATE TABLE "tarbomb" (
  "codigo" varchar(3) primary key not null ,
  "nombre" varchar(30) not null ,
  "porcentaje" float not null 
);

CREATE TABLE "tarete" (
  "codigo" varchar(3) primary key not null ,
  "nombre" varchar(60) not null ,
  "porcentaje" float not null ,
  "baseminima" float not null ,
  "tiporetencion" integer not null ,
  "claseimpuesto" integer ,
  "cuentaID" varchar(15) ,
  "impuestoID" integer 
);

CREATE TABLE "tarica" (
  "codigo" varchar(3) primary key not null ,
  "detalle" varchar(60) not null ,
  "pica" float not null ,
  "monto" float not null ,
  "ctareticaID" varchar(15) not null ,
  "tarbombID" varchar(3) ,
  "tiporetencion" integer not null ,
  "impuestoID" integer 
);

CREATE TABLE "tariva" (
  "codigo" varchar(3) primary key not null ,
  "nombre" varchar(60) not null ,
  "piva" float not null ,
  "baseminima" float not null ,
  "letra" varchar(1) ,
  "datosextra" varchar(4000) ,
  "impuestoID" integer 
);

CREATE TABLE "itartimpto" (
  "id" integer primary key autoincrement not null ,
  "documentID" integer not null ,
  "itartID" integer not null ,
  "imptoimpuestoID" integer not null ,
  "tasa" float not null ,
  "vrbase" float not null ,
  "imptoundvalor" float not null ,
  "imptoundcantidad" float not null ,
  "vrimpuesto" float not null 
);

CREATE TABLE "imptoimpuesto" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(20) not null ,
  "nombre" varchar(200) not null ,
  "impuestobaseID" integer ,
  "claseimpuesto" integer 
);

CREATE TABLE "imptovalorimpuesto" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "impuestoID" integer not null ,
  "fechadesde" bigint not null ,
  "fechahasta" bigint not null ,
  "limiteminimo" float not null ,
  "limitesuperior" float not null ,
  "valor" float not null 
);

CREATE TABLE "grupoctas" (
  "id" varchar(6) primary key not null ,
  "nombre" varchar(50) not null ,
  "clase" varchar(1) not null 
);

CREATE TABLE "grupoimpto" (
  "Id" integer primary key not null ,
  "nombre" varchar(300) not null 
);

CREATE TABLE "grupoimptodetalle" (
  "Id" integer primary key not null ,
  "grupoimptoID" integer not null ,
  "imptoimpuestoID" integer not null 
);

CREATE TABLE "tercerobase" (
  "id" integer primary key not null 
);

CREATE TABLE "tercero" (
  "id" varchar(20) primary key not null ,
  "idpadre" varchar(20) ,
  "claseid" varchar(1) ,
  "inactivo" integer not null ,
  "digver" varchar(1) ,
  "perjuridic" integer not null ,
  "nombrec" varchar(100) ,
  "nombrecompleto" varchar(143) ,
  "nombre" varchar(80) not null ,
  "nombre2" varchar(20) ,
  "apellido1" varchar(20) ,
  "apellido2" varchar(20) ,
  "direccion" varchar(250) ,
  "direccion2" varchar(250) ,
  "barrioID" varchar(8) ,
  "ciudadID" varchar(8) ,
  "telefono" varchar(22) ,
  "telefono2" varchar(22) ,
  "movil" varchar(22) ,
  "email" varchar(50) ,
  "codigo" varchar(15) ,
  "encargado" varchar(30) ,
  "observa" varchar(2147483647) ,
  "escliente" integer not null ,
  "esproveedor" integer not null ,
  "esvendedor" integer not null ,
  "esvendedorexterno" integer not null ,
  "esempleado" integer not null ,
  "espcliente" integer not null ,
  "escobrador" integer not null ,
  "esbanco" integer not null ,
  "estranspor" integer not null ,
  "essucursal" integer not null ,
  "retefte" integer not null ,
  "regimen" varchar(1) ,
  "grancontr" integer not null ,
  "noiva" integer not null ,
  "taricaID" varchar(3) ,
  "nacio" bigint ,
  "sitioweb" varchar(100) ,
  "condipagoID" varchar(4) ,
  "fcreo" bigint ,
  "factorprecio" float not null ,
  "geocoordenadas" varchar(50) ,
  "retetodo" integer not null 
);

CREATE TABLE "grupoter" (
  "codigo" varchar(8) primary key not null ,
  "nombre" varchar(50) not null 
);

CREATE TABLE "tergrupo" (
  "id" integer primary key not null ,
  "terceroID" varchar(20) not null ,
  "grupoterID" varchar(8) not null ,
  "predet" integer not null 
);

CREATE TABLE "dircontactbase" (
  "id" integer primary key not null ,
  "dircontactbasepadreID" integer ,
  "descripcion" varchar(60) ,
  "esdireccion" integer not null ,
  "fechacreacion" bigint not null ,
  "creadopor" varchar(25) not null ,
  "fechamodifica" bigint not null ,
  "modificadopor" varchar(25) not null 
);

CREATE TABLE "direccionpostal" (
  "id" integer primary key not null ,
  "dircontactbaseID" integer not null ,
  "calle" varchar(250) not null ,
  "numcalle" varchar(20) ,
  "direccion" varchar(250) not null ,
  "latitud" float not null ,
  "longitud" float not null ,
  "validodesde" bigint not null ,
  "validohasta" bigint not null ,
  "ciudadID" varchar(8) 
);

CREATE TABLE "tipodoc" (
  "codigo" varchar(4) primary key not null ,
  "nombre" varchar(50) not null ,
  "consec" float not null ,
  "inactivo" integer not null ,
  "consecman" integer not null ,
  "clasedoc" varchar(2) not null ,
  "modo" varchar(1) ,
  "noimpdoc" integer not null ,
  "encabe1" varchar(4000) ,
  "encabe2" varchar(40) ,
  "encabe3" varchar(50) ,
  "encabe4" varchar(50) ,
  "bodegaitem" integer not null ,
  "fpagoID" varchar(3) ,
  "bodegaID" varchar(6) ,
  "ccostoID" varchar(6) ,
  "forfpago" integer not null ,
  "forbodega" integer not null ,
  "forvende" integer not null ,
  "noiva" integer not null ,
  "inveperio" integer not null ,
  "vendedorID" varchar(20) ,
  "listprecioID" varchar(6) ,
  "maneserv" integer not null ,
  "preconiva" integer not null ,
  "retiva" integer not null ,
  "listpreciofij" integer not null ,
  "maxitems" integer ,
  "terceroID" varchar(20) ,
  "resoldian" varchar(15) ,
  "fechresol" bigint ,
  "resoldesde" varchar(12) ,
  "resolhasta" varchar(12) ,
  "prefijoresol" varchar(4) ,
  "tareteID" varchar(3) ,
  "lretefte" integer not null ,
  "lreteiva" integer not null ,
  "lreteica" integer not null ,
  "piepagina" varchar(4000) ,
  "tareteIvaID" varchar(3) ,
  "utilizaref1" integer ,
  "utilizaref2" integer ,
  "utilizaref3" integer ,
  "nomref1" varchar(30) ,
  "nomref2" varchar(30) ,
  "nomref3" varchar(30) ,
  "areadatosID" integer not null ,
  "aplicatasacambio" integer not null ,
  "fechadocserv" integer not null ,
  "eselectronica" integer not null ,
  "resolclaveelectro" varchar(100) 
);

CREATE TABLE "versiontabla" (
  "nombre" varchar(70) primary key not null ,
  "version" integer not null 
);

CREATE TABLE "zona" (
  "codigo" varchar(3) primary key not null ,
  "nombre" varchar(50) 
);

CREATE TABLE "categoriagasto" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(30) not null ,
  "nombre" varchar(60) not null ,
  "usoproyecto" integer not null ,
  "usogasto" integer not null ,
  "usoproduccion" integer not null ,
  "areadatosID" integer not null ,
  unique ("codigo", "empresaID")
);

CREATE TABLE "categoriaproyecto" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "categoriagastoID" integer not null ,
  "tipo" integer not null 
);

CREATE TABLE "inventsitio" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(10) not null ,
  "nombre" varchar not null ,
  unique ("codigo", "empresaID")
);

CREATE TABLE "inventalmacen" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(10) not null ,
  "nombre" varchar not null ,
  "tipoalmacen" integer not null ,
  "inventsitioID" integer ,
  unique ("codigo", "empresaID")
);

CREATE TABLE "inventdim" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(20) not null ,
  "inventalmacenID" integer ,
  "configuracionID" integer ,
  "estiloID" integer ,
  "tamanoID" integer ,
  "colorID" integer ,
  "inventsitioID" integer ,
  unique ("codigo", "empresaID")
);

CREATE TABLE "inventdimcombinacion" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "articuloID" varchar(35) not null ,
  "inventdimID" integer not null ,
  "articulobasevarianteID" integer not null ,
  unique ("inventdimID", "empresaID", "articuloID"),
  unique ("articulobasevarianteID")
);

CREATE TABLE "docuref" (
  "id" integer primary key autoincrement not null ,
  "empresaID" integer not null ,
  "reftabla" integer ,
  "refid" integer ,
  "refstrid" varchar(50) ,
  "nombre" varchar(50) ,
  "tipo" varchar(50) ,
  "url" varchar ,
  unique ("refstrid", "refid", "reftabla", "nombre", "empresaID")
);

CREATE TABLE "gsgrupoobjetoservicio" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar not null ,
  "descripcion" varchar not null ,
  "fechacreacion" bigint not null 
);

CREATE TABLE "gsobjetoservicio" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(20) not null ,
  "descripcion" varchar(60) not null ,
  "grupoobjetoservicioID" integer not null ,
  "articuloID" varchar(35) ,
  "fechacreacion" bigint not null 
);

CREATE TABLE "gstareaservicio" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(10) not null ,
  "descripcion" varchar(60) not null 
);

CREATE TABLE "gsetapareparacion" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(10) not null ,
  "nombre" varchar(60) not null ,
  "finalizada" integer not null 
);

CREATE TABLE "gsareasintoma" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(10) not null ,
  "nombre" varchar(60) not null 
);

CREATE TABLE "gssintoma" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(10) not null ,
  "nombre" varchar(60) not null ,
  "areasintomaID" integer not null 
);

CREATE TABLE "gsareadiagnostico" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(10) not null ,
  "nombre" varchar(60) not null 
);

CREATE TABLE "gsdiagnostico" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(10) not null ,
  "nombre" varchar(60) not null ,
  "areadiagnosticoID" integer not null 
);

CREATE TABLE "gsresolucion" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(10) not null ,
  "nombre" varchar(60) not null 
);

CREATE TABLE "gscondicion" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "codigo" varchar(10) not null ,
  "nombre" varchar(60) not null 
);

CREATE TABLE "gsrelacionobjetoservicio" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "serie" varchar(10) not null ,
  "objetoservicioID" integer not null ,
  "tablarela" integer not null ,
  "llaverela" varchar not null ,
  "inventdimID" integer ,
  unique ("serie", "tablarela", "empresaID")
);

CREATE TABLE "gspedidoservicio" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "numero" varchar(10) not null ,
  "clienteID" varchar(20) not null ,
  "observacion" varchar(60) not null ,
  "direccionpostalservID" integer not null ,
  "idexterno" integer ,
  "estadolocal" varchar(1) 
);

CREATE TABLE "gsitpedidoservicio" (
  "id" integer primary key autoincrement not null ,
  "empresaID" integer not null ,
  "pedidoservicioID" integer not null ,
  "orden" integer not null ,
  "tipotransaccion" integer not null ,
  "objetoservicioID" integer ,
  "tareaservicioID" integer ,
  "idexterno" integer ,
  "categoriaproyectoID" integer ,
  "descripcion" varchar(1000) ,
  "cantidad" float not null ,
  "cantestimada" float not null ,
  "fechahorainicio" bigint ,
  "vrtotal" float not null ,
  "fechahorafinal" bigint ,
  "articuloID" varchar(35) ,
  "horaempezardespues" bigint ,
  "horaterminaantes" bigint ,
  "trabajadorID" varchar(20) not null ,
  "inventdimID" integer ,
  "relacionobjetoservicioID" integer ,
  "estadolocal" varchar(1) not null ,
  "registrado" integer not null 
);

CREATE TABLE "gsitreparapedidoservicio" (
  "id" integer primary key autoincrement not null ,
  "empresaID" integer not null ,
  "idexterno" integer ,
  "pedidoservicioID" integer not null ,
  "orden" integer not null ,
  "relacionobjetoservicioID" integer not null ,
  "objetoservicioID" integer not null ,
  "etapareparacionID" integer ,
  "areadiagnosticoID" integer ,
  "diagnosticoID" integer ,
  "sintomaID" integer ,
  "areasintomaID" integer ,
  "condicionID" integer ,
  "descripcion" varchar(60) ,
  "resolucionID" integer ,
  "trabajadorID" varchar(20) ,
  "fechacreacion" bigint ,
  "fechafinalizacion" bigint 
);

CREATE TABLE "refarchivo" (
  "id" integer primary key autoincrement not null ,
  "idremoto" integer ,
  "tamano" integer not null ,
  "categoria" varchar not null ,
  "nombre" varchar not null ,
  "tipo" varchar(5) not null ,
  "uri" varchar not null ,
  "uriesabsoluto" integer not null ,
  "reladoctipo" varchar(4) not null ,
  "reladocnumero" varchar(10) not null ,
  "estado" integer not null ,
  "operacion" integer not null ,
  "miniatura" varchar not null 
);

CREATE TABLE "emisiondocumentodian" (
  "id" integer primary key autoincrement not null ,
  "doctipo" varchar(4) not null ,
  "docnumero" varchar(10) not null ,
  "estado" integer not null ,
  "respuestaservidor" varchar 
);

CREATE TABLE "separacionmercancia" (
  "id" integer primary key autoincrement not null ,
  "doctipo" varchar(4) not null ,
  "docnumero" varchar(10) not null ,
  "estado" integer not null ,
  "respuestaservidor" varchar 
);

CREATE TABLE "inventsum" (
  "id" integer primary key not null ,
  "empresaID" integer not null ,
  "cantdisponible" float not null ,
  "inventdimID" integer not null ,
  "articuloID" varchar not null 
);

CREATE TABLE "seguimientoruta" (
  "id" integer primary key autoincrement not null ,
  "fechahora" bigint not null ,
  "geocoordenada" varchar(50) ,
  "terceroID" varchar(20) not null ,
  "vendedorID" varchar(20) not null ,
  "observacion" varchar(1000) ,
  "tipo" varchar(4) ,
  "numero" varchar(10) ,
  "empresaID" integer not null ,
  "geocoordenadarv" varchar(50) ,
  "origen" varchar(20) ,
  "extraruta" integer not null 
);

CREATE INDEX "IX_SchemaVersion___VERSION" ON "__VERSION" ("SchemaVersion");
CREATE INDEX "IX_codigo2_articulo" ON "articulo" ("codigo2");
CREATE INDEX "IX_detalle_articulo" ON "articulo" ("detalle");
CREATE INDEX "IX_codbar_articuloID" ON "codbar" ("articuloID");
CREATE INDEX "IX_codbar_codbarra" ON "codbar" ("codbarra");
CREATE INDEX "IX_articuloID_precio" ON "precio" ("articuloid", "espos");
CREATE INDEX "IX_listprecio_precio" ON "precio" ("listprecioID");
CREATE INDEX "IX_articuloID_seguimientoimagen" ON "seguimientoimagen" ("articuloID");
CREATE INDEX "IX_fechahora_seguimientoimagen" ON "seguimientoimagen" ("fechahora");
CREATE INDEX "IX_nombrecompleto_tercero" ON "tercero" ("nombrecompleto");

COMMIT;
