/*
 * Turns a list of dispatch item lines into grouped shipment rows with weights, declared values, a
 * transport service and a package type, and then writes them to a spreadsheet for a carrier.
 * LoadInfoThirdServiceTransport reads the transporter's tercero record and the service settings
 * kept in its extra data: volume divisors and factors, the messenger weight limit and the
 * flat-file layout. CalculateTransportation loads those settings on first use and keeps them on
 * the instance. It builds one result per item, filters by value-voucher flag and destination city,
 * merges items by document and recipient, sums their figures, chooses the service and packaging
 * and composes an observation text. ExportToExcel reads the same cached settings to pick the
 * column layout, so they must be loaded before it runs. It writes one row per shipment, then a
 * sheet with one row per item and a sheet of totals per article, and saves the workbook.
 */
using Microsoft.EntityFrameworkCore;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ERP.Constants;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Core;
using ERP.Core.DatosExtra;
using ERP.Entities.Results.CEDI;
using ERP.Entities.Results.Document;
using Fennetix.Common.Serialization;
using static ERP.Core.DatosExtra.DatosExtraHelper;
using System.Linq.Expressions;
using System.Text.RegularExpressions;




namespace ERP.Core
{
  /// <summary>
  /// Class extending specific members for TransportShippingManagement logic
  /// </summary>
  public class TransportShippingManagement
  {
    /// <summary>
    /// Unit of work whose DC context supplies the tercero and fideprograma queries. It is set once
    /// in the constructor.
    /// </summary>
    private UnitOfWorkEF UoW;

    /// <summary>
    /// Transporter record from the last LoadInfoThirdServiceTransport call. It is null when no
    /// tercero matched the id.
    /// </summary>
    private tercero ThirdTransport;
    /// <summary>
    /// Per-item results from the latest CalculateTransportation call, before grouping. Each call
    /// clears it first, so it holds only the last call's items, including items whose group was
    /// later dropped by the service filter.
    /// </summary>
    public List<PlaniEntregaDetResult> PlaniEntregaDetDetailsResults { get; set; }

    /// <summary>
    /// Service settings taken from the transporter's extra data. CalculateTransportation loads them
    /// only while this is null, so on one instance the settings of the first transporter stay in
    /// use for later calls that pass another id.
    /// </summary>
    public DatosExtra.TerceroServiciosTransporte ThirdServiceTransport { get; set; }

    /// <summary>
    /// Keeps the unit of work and starts with an empty per-item list. No transporter data is loaded
    /// until a method asks for it.
    /// </summary>
    public TransportShippingManagement(UnitOfWorkEF UoW)
    {
      this.UoW = UoW;
      PlaniEntregaDetDetailsResults = new List<PlaniEntregaDetResult>();
    }

    /// <summary>
    /// Reads the transporter without change tracking. SingleOrDefaultAsync throws if more than one
    /// tercero has the id. When none matches, the method returns and leaves ThirdServiceTransport
    /// as it was. When one matches but its extra data has no TerceroServiciosTransporte object, it
    /// throws ApplicationException.
    /// </summary>
    public async Task LoadInfoThirdServiceTransport(string ThirdpartyTransporterID)
    {

      var AuxThirdTransport = await UoW.DC.tercero.Where(t => t.id == ThirdpartyTransporterID).AsNoTracking().SingleOrDefaultAsync();

      ThirdTransport = AuxThirdTransport;

      if (ThirdTransport == null)
        return;

      ThirdServiceTransport = DatosExtraHelper.FindObject<DatosExtra.TerceroServiciosTransporte>(ThirdTransport.datosextra);

      if (ThirdServiceTransport == null)
        throw new ApplicationException("No se encontró información del servicio de transporte en el catalogo de terceros para el transportadora: " + ThirdpartyTransporterID);

    }

    /// <summary>
    /// Listado de logica para calcular lo transportable, para saber cuanto cuesta el despacho o transporte
    /// Considerando la logica de manejo, calcula los pesos, volumenes y , metodos de envio y tipo de empaquetado
    /// Exclusiva para las Solicitudes Despachos de transporte
    /// Lista de asignaciones: 
    /// - CalcularTransporte
    /// - Lista: PlaniEntregaDetResult
    /// </summary>
    /// <param name="ThirdpartyTransporterID"></param>
    /// <param name="servicesToCalculate"></param>
    /// <param name="originCityID"></param>
    /// <param name="destinationsCitiesIds"></param>
    /// <param name="exclusiveConditionCity"></param>
    /// <param name="itartGeneralDespachoEnProcesoTransporteResults"></param>
    /// <returns></returns>
    public async Task<List<PlaniEntregaDetResult>> CalculateTransportation(string ThirdpartyTransporterID, TipoServicioTransporte[] servicesToCalculate, string originCityID, List<string> destinationsCitiesIds, bool exclusiveConditionCity, List<ItartGeneralResult> itartGeneralDespachoEnProcesoTransporteResults)
    {

      // The settings are loaded only once per instance. Every weight calculation and the
      // observation layout below divide or branch on ThirdServiceTransport, so it has to be set
      // before the item loop runs.
      if (this.ThirdServiceTransport == null)
      {
        await this.LoadInfoThirdServiceTransport(ThirdpartyTransporterID);
      }

      var planiEntregaDetGroupResults = new List<PlaniEntregaDetResult>();

      // Cleared so the grouping below sees only this call's items.
      PlaniEntregaDetDetailsResults.Clear();

      // Program ids are gathered from every item's document extra data first, so one query can
      // resolve all loyalty programs. The loop below then looks each one up in memory.
      List<int> fideProgramaIdsExternos = new List<int>();
      foreach (var itArt in itartGeneralDespachoEnProcesoTransporteResults)
      {
        var pedidoVentaValemaDatosExtra = DatosExtraHelper.FindObject<PedidoVentaCyrivikDatosExtra>(itArt.DatosExtraDoc);
        if (pedidoVentaValemaDatosExtra != null)
        {
          if (pedidoVentaValemaDatosExtra.IdPrograma != null)
            fideProgramaIdsExternos.Add(pedidoVentaValemaDatosExtra.IdPrograma.Value);
        }
      }

      //Obtein The information concern with the program id stored of external info
      var fideProgramaResult = (await UoW.DC.fideprograma.Where(s => 
        fideProgramaIdsExternos.Contains(Convert.ToInt32(s.codigo))
      ).AsNoTracking().ToListAsync());

      // One PlaniEntregaDetResult is built per input item, and later steps may skip it.
      // Int32.Parse throws FormatException when NumeroDocumento is not an integer. The .Value
      // reads of vrtotal, vriva and cantidad throw InvalidOperationException when any of them is
      // null.
      foreach (var item in itartGeneralDespachoEnProcesoTransporteResults)
      {
        // Each result starts as Mensajeria. Only the value-voucher branch or the weight check
        // below changes it.
        var planiEntregaDetResult = new PlaniEntregaDetResult();
        planiEntregaDetResult.serviciotransporte = TipoServicioTransporte.Mensajeria;
        planiEntregaDetResult.documentID = Convert.ToInt32(item.documentID);
        planiEntregaDetResult.tipodocsk = item.TipoDocumento;
        planiEntregaDetResult.numerodocsk = item.NumeroDocumento;
        planiEntregaDetResult.numerodocint = Int32.Parse(item.NumeroDocumento);

        planiEntregaDetResult.ciudadorigenID = originCityID;
        // Declared value includes tax, for example vrtotal 100000 plus vriva 19000 gives 119000.
        planiEntregaDetResult.valordeclarado = item.vrtotal.Value + item.vriva.Value;
        planiEntregaDetResult.cantidad = item.cantidad.Value;
        // Set to 1 so that summing over a group counts its item lines. That count later decides
        // the packaging type.
        planiEntregaDetResult.conteoitems = 1;
        planiEntregaDetResult.nombredestinatario = item.NomTerceroDoc;
        planiEntregaDetResult.dirdestinatario = item.DireccionTerceroDoc;
        // Landline and mobile are joined by one space. The mobile number is appended only when it
        // is not empty.
        planiEntregaDetResult.teldestinatario = item.TelefonoTerceroDoc + (!string.IsNullOrEmpty(item.MovilTerceroDoc) ? " " + item.MovilTerceroDoc : "");
        planiEntregaDetResult.ciudaddestinoID = item.CiudadIDTerceroDoc;
        planiEntregaDetResult.NomCiudadDestino = item.NomCiudadTerceroDoc;

        //Classify the destination is a BONO VALOR or NOT
        if (servicesToCalculate.Contains(TipoServicioTransporte.Valores))
        {
          //Only the items with the quality true
          if (!item.ArticuloPesoVolumen.esbonovalor)
            continue;
          else
            planiEntregaDetResult.serviciotransporte = TipoServicioTransporte.Valores;
        }
        else if (item.ArticuloPesoVolumen.esbonovalor)
          continue;



        // The volume is the unit volume times the line quantity, like the real weight below.
        var volumenCubico = item.ArticuloPesoVolumen.alto * item.ArticuloPesoVolumen.ancho * item.ArticuloPesoVolumen.profundidad * (item.cantidad.GetValueOrDefault());

        // Items reach this point only after the voucher filter: when Valores is requested only
        // voucher items remain, and they are marked Valores, otherwise voucher items are skipped.
        // Valores items get no weight figures, so their weights stay at the object's initial
        // values.
        if (planiEntregaDetResult.serviciotransporte != TipoServicioTransporte.Valores)
        {
          //Calcular pesos y predominios según la logica actual.
          planiEntregaDetResult.pesovolumenmensajeriakg = decimal.Round((volumenCubico / this.ThirdServiceTransport.DivisorPesoVolumenMensajeria) * this.ThirdServiceTransport.FactorPesoVolumenMensajeria, 2);
          // Volume is alto × ancho × profundidad × quantity, then divided by the transporter's
          // divisor and multiplied by its factor, rounded to 2 decimals. For example, 10 × 20 × 30
          // × 2 = 12000, and with divisor 5000 and factor 1 that gives 2.40. Both the messenger
          // and parcel figures are computed, so either can be used later.
          planiEntregaDetResult.pesovolumenpaqueteokg = decimal.Round((volumenCubico / this.ThirdServiceTransport.DivisorPesoVolumenPaqueteo) * this.ThirdServiceTransport.FactorPesoVolumenPaqueteo, 2);
          // The weight used for the shipment defaults to the messenger figure. It switches to the
          // parcel figure only if the service becomes Paqueteo.
          planiEntregaDetResult.pesovolumenkg = planiEntregaDetResult.pesovolumenmensajeriakg;

          // Real weight is the unit weight times the line quantity, rounded to 2 decimals. A null
          // quantity counts as 0.
          planiEntregaDetResult.pesorealkg = decimal.Round(item.ArticuloPesoVolumen.peso * (item.cantidad.GetValueOrDefault()), 2);

          //Si supera el maximo de peso volumen de mensajeria se reclasifica como paqueteo.
          if (planiEntregaDetResult.pesovolumenmensajeriakg > ThirdServiceTransport.MaximoPesoVolumenMensajeria)
          {
            // Only a messenger volume weight strictly above MaximoPesoVolumenMensajeria moves the
            // item to Paqueteo. A weight equal to the limit stays Mensajeria.
            planiEntregaDetResult.serviciotransporte = TipoServicioTransporte.Paqueteo;
            planiEntregaDetResult.pesovolumenkg = planiEntregaDetResult.pesovolumenpaqueteokg;
          }
        }

        // Each per-item result carries just its own item id. The grouped result later concatenates
        // these lists to know which items it contains.
        planiEntregaDetResult.ItartsContieneIds.Add(item.id);

        //Datos en planiEntregaDetResult
        var pedidoVentaDatExtraValem = DatosExtraHelper.FindObject<PedidoVentaCyrivikDatosExtra>(item.DatosExtraDoc);
        // Document-level extra data overrides the recipient name. If it carries a program id, that
        // id must match a fideprograma codigo, otherwise the whole calculation stops with
        // ApplicationException. SingleOrDefault throws if two programs convert to the same code.
        if (pedidoVentaDatExtraValem != null)
        {
          planiEntregaDetResult.nombredestinatario = pedidoVentaDatExtraValem.NombrePersonaReclama;
          if (pedidoVentaDatExtraValem.IdPrograma != null)
          {
            var fideProgramaEntity = fideProgramaResult.SingleOrDefault(t => Convert.ToInt32(t.codigo) == pedidoVentaDatExtraValem.IdPrograma);
            if (fideProgramaEntity != null)
              planiEntregaDetResult.fideprogramaID = fideProgramaEntity.id;
            else
              throw new ApplicationException($"No se encontró en la base de datos un programa de fidelización con el codigo: {pedidoVentaDatExtraValem.IdPrograma}");
          }
        }


        //Datos Externos en DatosExtra del detalle del itart
        var pedidoVentaCyrivikDatosExtra = DatosExtraHelper.FindObject<ItartPedidoVentaCyrivikDatosExtra>(item.DatosExtra);
        // Item-level extra data is applied after the document-level data, so its address, phones
        // and city win over both the document and the tercero values. Substring drops the first
        // two characters of CodCiudad, so "XY123" becomes "123", and it throws
        // ArgumentOutOfRangeException when CodCiudad is shorter than two characters.
        if (pedidoVentaCyrivikDatosExtra != null)
        {
          planiEntregaDetResult.dirdestinatario = pedidoVentaCyrivikDatosExtra.Direccion;
          planiEntregaDetResult.teldestinatario = pedidoVentaCyrivikDatosExtra.Telefono1 + (!string.IsNullOrEmpty(pedidoVentaCyrivikDatosExtra.Telefono2) ? " " + pedidoVentaCyrivikDatosExtra.Telefono2 : "");
          planiEntregaDetResult.ciudaddestinoID = pedidoVentaCyrivikDatosExtra.CodCiudad.Substring(2, pedidoVentaCyrivikDatosExtra.CodCiudad.Length - 2);
          planiEntregaDetResult.NomCiudadDestino = pedidoVentaCyrivikDatosExtra.Ciudad;
        }

        //Verify the city destination no be included 
        if (exclusiveConditionCity)
        {
          //The same city is forbidden
          if (destinationsCitiesIds.Contains(planiEntregaDetResult.ciudaddestinoID))
            continue;
        }
        else
        {
          //Strictly destinations filtered
          if (!destinationsCitiesIds.Contains(planiEntregaDetResult.ciudaddestinoID))
            continue;
        }


        // The city filter above runs after all overrides, so it tests the final destination. With
        // exclusiveConditionCity true, items bound to a listed city are dropped. With it false,
        // only items bound to a listed city are kept.
        PlaniEntregaDetDetailsResults.Add(planiEntregaDetResult);

      }

      //Agrupa por documento y datos del destinatario
      var grupssByDocAndCli = from t in PlaniEntregaDetDetailsResults
                              group t by new { documentID = t.documentID, nombredestinatario = t.nombredestinatario, dirdestinatario = t.dirdestinatario, teldestinatario = t.teldestinatario,
                                tipodocsk = t.tipodocsk, numerodocsk = t.numerodocsk, ciudaddestinoID = t.ciudaddestinoID, NomCiudadDestino = t.NomCiudadDestino,
                                ciudadorigenID = t.ciudadorigenID,
                                fideprogramaID = t.fideprogramaID} into Group
                              let documentID = Group.Key.documentID
                              let nombredestinatario = Group.Key.nombredestinatario
                              let dirdestinatario = Group.Key.dirdestinatario
                              let teldestinatario = Group.Key.teldestinatario
                              let tipodocsk = Group.Key.tipodocsk
                              let numerodocsk = Group.Key.numerodocsk
                              let ciudaddestinoID = Group.Key.ciudaddestinoID
                              let NomCiudadDestino = Group.Key.NomCiudadDestino
                              let ciudadorigenID = Group.Key.ciudadorigenID
                              let fideprogramaID = Group.Key.fideprogramaID
                              let valordeclarado = Group.Sum(t => t.valordeclarado)
                              let pesovolumenmensajeriakg = Group.Sum(t => t.pesovolumenmensajeriakg)
                              let pesovolumenpaqueteokg = Group.Sum(t => t.pesovolumenpaqueteokg)
                              let pesovolumenkg = Group.Sum(t => t.pesovolumenkg)
                              let pesorealkg = Group.Sum(t => t.pesorealkg)
                              let cantidad = Group.Sum(t => t.cantidad)
                              let conteoitems = Group.Sum(t => t.conteoitems)
                              select new
                              {
                                // Items are merged only when all ten key fields match. Two lines
                                // of the same document whose phones differ therefore become
                                // separate shipments. Value, weights, quantity and line count are
                                // summed per group, and the group itself is kept so its item ids
                                // can be collected.
                                documentID,
                                nombredestinatario,
                                dirdestinatario,
                                teldestinatario,
                                tipodocsk,
                                numerodocsk,
                                ciudaddestinoID,
                                NomCiudadDestino,
                                ciudadorigenID,
                                fideprogramaID,
                                valordeclarado,
                                pesovolumenmensajeriakg,
                                pesovolumenpaqueteokg,
                                pesovolumenkg,
                                pesorealkg,
                                cantidad,
                                conteoitems,
                                Group
                              };


      // Each group becomes one shipment row. Its service is decided again from the summed figures,
      // because the per-item services are not carried into the group.
      foreach (var it in grupssByDocAndCli)
      {
        //Base to Add a PlaniEntregaDetResult item
        var newPlaniEntregaDtResult = new PlaniEntregaDetResult()
        {
          documentID = it.documentID,
          tipodocsk = it.tipodocsk,
          numerodocsk = it.numerodocsk,
          nombredestinatario = it.nombredestinatario,
          fideprogramaID = it.fideprogramaID,
          dirdestinatario = it.dirdestinatario,
          ciudadorigenID = it.ciudadorigenID,
          ciudaddestinoID = it.ciudaddestinoID,
          NomCiudadDestino = it.NomCiudadDestino,
          cantidad = it.cantidad,
          conteoitems = it.conteoitems,
          pesorealkg = it.pesorealkg,
          pesovolumenmensajeriakg = it.pesovolumenmensajeriakg,
          pesovolumenpaqueteokg = it.pesovolumenpaqueteokg,
          pesovolumenkg = it.pesovolumenkg,
          valordeclarado = it.valordeclarado,
          teldestinatario = it.teldestinatario
        };


        // Grouped results start as Mensajeria regardless of what their items were.
        newPlaniEntregaDtResult.serviciotransporte = TipoServicioTransporte.Mensajeria;



        if (servicesToCalculate.Contains(TipoServicioTransporte.Valores))
        {
            // When Valores is requested every group is Valores, which matches the item filter that
            // kept only voucher items in that case.
            newPlaniEntregaDtResult.serviciotransporte = TipoServicioTransporte.Valores;
        }

        //Verify the weigth , if don't understand the criteria of Mensajeria define Paqueteo
        if (newPlaniEntregaDtResult.serviciotransporte != TipoServicioTransporte.Valores && newPlaniEntregaDtResult.pesovolumenmensajeriakg > ThirdServiceTransport.MaximoPesoVolumenMensajeria)
        {
          // The limit is checked on the summed messenger weight. For example, with a limit of 5,
          // two items of 3 and 4 kg are each Mensajeria but their group of 7 becomes Paqueteo, and
          // the shipment weight switches to the summed parcel weight.
          newPlaniEntregaDtResult.serviciotransporte = TipoServicioTransporte.Paqueteo;
          newPlaniEntregaDtResult.pesovolumenkg = newPlaniEntregaDtResult.pesovolumenpaqueteokg;
        }



        // Only groups whose final service was requested are returned. With only Mensajeria
        // requested, a group moved to Paqueteo is dropped. With more than one item line the
        // package type is set to Embalaje, otherwise it keeps the object's initial value.
        if (servicesToCalculate.Contains(newPlaniEntregaDtResult.serviciotransporte))
        {
          //Cual de los 3 usar 
          if (it.conteoitems > 1)
            newPlaniEntregaDtResult.tipoempaque = TipoEmpaqueTransporte.Embalaje;

          //Collect the articles of this group
          foreach (var itm in it.Group)
          {
              // Each member contributes its single item id. The full id list is then serialized as
              // JSON into itartcontieneidscad, and the service and package types get their enum
              // descriptions for display and export.
              newPlaniEntregaDtResult.ItartsContieneIds.AddRange(itm.ItartsContieneIds);
          }

          //Calcular el total de items contenidos por los ids de  itarts
          newPlaniEntregaDtResult.itartcontieneidscad = JsonSerialization.Serialize(newPlaniEntregaDtResult.ItartsContieneIds);

          //Obtengo las descripciones
          newPlaniEntregaDtResult.DescripServicioTransporte = ConstantsHelper.GetDescription(newPlaniEntregaDtResult.serviciotransporte);
          newPlaniEntregaDtResult.DescripTipoEmpaque = ConstantsHelper.GetDescription(newPlaniEntregaDtResult.tipoempaque);

          //Listado de Itarts y cantidades por Big group
          var articulosYCantidades = (from t in itartGeneralDespachoEnProcesoTransporteResults
                                      where newPlaniEntregaDtResult.ItartsContieneIds.Contains(t.id)
                                      group t by t.ArticuloPesoVolumen.nombre into g
                                      select new
                                      {
                                        g,
                                        Key = g.Key
                                      } into a
                                      select new
                                      {
                                        a,
                                        Cantidad = (from t in a.g select t.cantidad).Sum()

                                      } into b
                                      select new
                                      {
                                        // Lists the original input items whose ids belong to this
                                        // shipment, grouped by article name with their quantities
                                        // summed. Two lines of the same article therefore appear
                                        // once in the observation text.
                                        NomArticulo = b.a.Key,
                                        Cantidad = b.Cantidad
                                      }).ToList();

          // Total units in the package across all articles. For example, 2 of one article and 3 of
          // another give 5. It stays 0 when no article matched.
          decimal totalArticulosEnPaqueteCount = 0;
          if (articulosYCantidades.Any())
            totalArticulosEnPaqueteCount = (from t in articulosYCantidades
                                            select t.Cantidad.Value).Sum();
          foreach (var itm in articulosYCantidades)
          {

            // The first article opens the text with a layout-specific prefix, and three of those
            // prefixes include the package total. Every later article is appended as ", quantity
            // name". With the default layout and 2 of A and 1 of B this gives "Contiene: 2 A, 1
            // B". The "#,0.##" format uses the current culture's separators and shows at most two
            // decimals.
            if (string.IsNullOrEmpty(newPlaniEntregaDtResult.observac))
            {
              switch (this.ThirdServiceTransport.PlanoServicioTransportadora)
              {
                case TipoArchivoPlanoServicioTransportadora.Deprisa:
                  newPlaniEntregaDtResult.observac = $"Contiene {totalArticulosEnPaqueteCount.ToString("#,0.##")} articulos: {itm.Cantidad.GetValueOrDefault().ToString("#,0.##")} {itm.NomArticulo}";
                  break;
                case TipoArchivoPlanoServicioTransportadora.Miranda:
                  newPlaniEntregaDtResult.observac = $" {totalArticulosEnPaqueteCount.ToString("#,0.##")} articulos {itm.Cantidad.GetValueOrDefault().ToString("#,0.##")} {itm.NomArticulo}";
                  break;
                case TipoArchivoPlanoServicioTransportadora.Interrapidisimo:
                  newPlaniEntregaDtResult.observac = $"CONTIENE: {totalArticulosEnPaqueteCount.ToString("#,0.##")} articulos {itm.Cantidad.GetValueOrDefault().ToString("#,0.##")} {itm.NomArticulo}";
                  break;
                default:
                  newPlaniEntregaDtResult.observac = "Contiene: " + itm.Cantidad.GetValueOrDefault().ToString("#,0.##") + " " + itm.NomArticulo;
                  break;
              }

            }
            else
              newPlaniEntregaDtResult.observac = newPlaniEntregaDtResult.observac + ", " + itm.Cantidad.GetValueOrDefault().ToString("#,0.##") + " " + itm.NomArticulo;

          }

          // Only shipments that passed the service filter are added.
          planiEntregaDetGroupResults.Add(newPlaniEntregaDtResult);

        }

      }

      // Returns the grouped shipments. The per-item breakdown stays available in
      // PlaniEntregaDetDetailsResults.
      return planiEntregaDetGroupResults;
    }

    /// <summary>
    /// Exportar los datos calculados a un archivo plano Excel o CSV
    /// </summary>
    /// <param name="simpleExcel"></param>
    /// <param name="planiEntregaDetResults"></param>
    /// <param name="itartGeneralResuls"></param>
    public void ExportToExcel(SimpleExcelExporter simpleExcel, List<PlaniEntregaDetResult> planiEntregaDetResults, List<ItartGeneralResult> itartGeneralResuls)
    {
      // Sets how many article column pairs the first sheet gets, taken from the shipment with the
      // most item ids. Max throws InvalidOperationException when planiEntregaDetResults is empty.
      var maxColsItems = planiEntregaDetResults.Select(t => t.ItartsContieneIds.Count).Max();

      //Parameterize the sheet , and setting his labels
      simpleExcel.SetCurrentSheet(simpleExcel.DefaultSheetName);

      // Writes one row per shipment on the default sheet. The layout-specific columns come first,
      // then columns shared by every layout, then the article pairs.
      foreach (var plDetResult in planiEntregaDetResults)
      {

        // Selects the input items belonging to this shipment. It is used only for the article
        // columns written at the end of the row.
        var itartArticuleGroupResults = itartGeneralResuls.Where(t => plDetResult.ItartsContieneIds.Contains(t.id));


        // The transporter's configured layout decides the leading columns. A layout without a case
        // here writes only the shared columns.
        switch (this.ThirdServiceTransport.PlanoServicioTransportadora)
        {
          case TipoArchivoPlanoServicioTransportadora.Default:
            // The guide number is written as "0" and several sender and contact fields are left
            // empty in this layout.
            simpleExcel.WriteField("num_guia", "0");
            simpleExcel.WriteField("Ciud_origen", plDetResult.NomCiudadOrigen);
            simpleExcel.WriteField("Ciud_Destino", plDetResult.NomCiudadDestino);

            simpleExcel.WriteField("Nom_Destinatario", plDetResult.nombredestinatario);
            simpleExcel.WriteField("Dir_Destinatario", plDetResult.dirdestinatario);
            simpleExcel.WriteField("Tel_Destinatario", plDetResult.teldestinatario);
            simpleExcel.WriteField("Num_Unidades", 1);
            simpleExcel.WriteField("PesoReal_K", plDetResult.pesorealkg);
            simpleExcel.WriteField("PesoVolumen_K", plDetResult.pesovolumenkg);
            // Truncate drops the fractional part of the declared value, for example 1234.99
            // becomes 1234.
            simpleExcel.WriteField("ValorDeclarado", decimal.Truncate(plDetResult.valordeclarado), SimpleExcelExporter.FormatColumn.General);
            simpleExcel.WriteField("obs1", plDetResult.numerodocint);
            simpleExcel.WriteField("obs2", plDetResult.teldestinatario);

            // The batch text uses the document status date as yyyyMMdd and throws
            // InvalidOperationException when FechaEstadoDoc is null.
            simpleExcel.WriteField("obs3", $"Lote: {plDetResult.FechaEstadoDoc.Value.ToString("yyyyMMdd")} {plDetResult.cantidad.ToString("#,0.##")} Artículos");
            simpleExcel.WriteField("Detalles", plDetResult.observac);
            simpleExcel.WriteField("C.COSTO.", "");
            simpleExcel.WriteField("Email_Destinatario", "");
            simpleExcel.WriteField("Nombre_Remitente", $"CYRIVIK-{plDetResult.NomFidePrograma}");
            simpleExcel.WriteField("Direccion_Remitente", "");
            simpleExcel.WriteField("Telefono_Remitente", "");
            simpleExcel.WriteField("Almacen de cadena", "");

            break;


          case TipoArchivoPlanoServicioTransportadora.Deprisa:
            //Specific Columns for layout
            simpleExcel.WriteField("DESTINATARIO", plDetResult.nombredestinatario);
            simpleExcel.WriteField("DIRECCION", plDetResult.dirdestinatario);
            simpleExcel.WriteField("DESTINO", plDetResult.NomCiudadDestino);
            simpleExcel.WriteField("TELEFONO", plDetResult.teldestinatario);
            simpleExcel.WriteField("UNIDADES", 1);
            // The billed weight is the larger of real and volume weight, rounded to a whole
            // number. decimal.Round uses banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4.
            simpleExcel.WriteField("PESO", decimal.Round((plDetResult.pesorealkg > plDetResult.pesovolumenkg ? plDetResult.pesorealkg : plDetResult.pesovolumenkg), 0), SimpleExcelExporter.FormatColumn.Numeric0D);
            simpleExcel.WriteField("VALOR MERCANCIA", decimal.Truncate(plDetResult.valordeclarado), SimpleExcelExporter.FormatColumn.General);
            simpleExcel.WriteField("OBSERVACIONES", $"{plDetResult.numerodocint},  {plDetResult.observac}");

            break;
          case TipoArchivoPlanoServicioTransportadora.Servientrega:
            //Specific Columns for layout
            simpleExcel.WriteField("DESTINATARIO", plDetResult.nombredestinatario);
            simpleExcel.WriteField("DIRECCION", plDetResult.dirdestinatario);
            simpleExcel.WriteField("DESTINO", plDetResult.NomCiudadDestino);
            simpleExcel.WriteField("TELEFONO", plDetResult.teldestinatario);
            simpleExcel.WriteField("UNIDADES", 1);
            // This layout writes real and volume weight as two separate rounded columns instead of
            // their maximum.
            simpleExcel.WriteField("PESO_REAL", decimal.Round((plDetResult.pesorealkg), 0), SimpleExcelExporter.FormatColumn.Numeric0D);
            simpleExcel.WriteField("VALOR MERCANCIA", decimal.Truncate(plDetResult.valordeclarado), SimpleExcelExporter.FormatColumn.General);
            simpleExcel.WriteField("PesoVolumen_K", decimal.Round((plDetResult.pesovolumenkg), 0), SimpleExcelExporter.FormatColumn.Numeric0D);
            simpleExcel.WriteField("OBSERVACIONES", $"{plDetResult.numerodocint} {plDetResult.observac}");
            break;
          case TipoArchivoPlanoServicioTransportadora.Miranda:

            simpleExcel.WriteField("Nombre", plDetResult.nombredestinatario);
            simpleExcel.WriteField("Contacto", "");
            simpleExcel.WriteField("NIT", "");
            simpleExcel.WriteField("DIRECCION", plDetResult.dirdestinatario);
            simpleExcel.WriteField("CIUDAD", plDetResult.NomCiudadDestino);
            simpleExcel.WriteField("CODIGO POSTAL", "");
            simpleExcel.WriteField("TELEFONO", plDetResult.teldestinatario);
            var codServicio = "3018";
            simpleExcel.WriteField("COD SERVICIO", codServicio);
            simpleExcel.WriteField("UNIDADES", 1);
            simpleExcel.WriteField("PESO", decimal.Round((plDetResult.pesorealkg > plDetResult.pesovolumenkg ? plDetResult.pesorealkg : plDetResult.pesovolumenkg), 0), SimpleExcelExporter.FormatColumn.Numeric0D);
            simpleExcel.WriteField("MERCANCIA (SI/NO)", "SI");
            simpleExcel.WriteField("VALOR DECLARADO", decimal.Truncate(plDetResult.valordeclarado), SimpleExcelExporter.FormatColumn.General);
            simpleExcel.WriteField("OBSERVACIONES", $"{plDetResult.numerodocint},  {plDetResult.observac}");
            simpleExcel.WriteField("REFERENCIA", $"CYRIVIK-{plDetResult.NomFidePrograma}");
            break;

          case TipoArchivoPlanoServicioTransportadora.Interrapidisimo:

            // The dispatch date is the local date at the time of export, not a date stored on the
            // document.
            simpleExcel.WriteField("FECHA DESPACHO", DateTime.Now.Date, SimpleExcelExporter.FormatColumn.DateFormat);
            simpleExcel.WriteField("# DOCUMENTO", plDetResult.numerodocint);
            simpleExcel.WriteField("OTRO DOCUMENTO", 1, SimpleExcelExporter.FormatColumn.General);
            simpleExcel.WriteField("DESTINATARIO", plDetResult.nombredestinatario);
            simpleExcel.WriteField("DIRECCION", plDetResult.dirdestinatario);
            simpleExcel.WriteField("CIUDAD", plDetResult.NomCiudadDestino);
            simpleExcel.WriteField("DEPARTAMENTO", plDetResult.NomDpto);
            simpleExcel.WriteField("PESO MIN. POR UN. (NEGOCIACION)", decimal.Round((plDetResult.pesorealkg > plDetResult.pesovolumenkg ? plDetResult.pesorealkg : plDetResult.pesovolumenkg), 0), SimpleExcelExporter.FormatColumn.Numeric0D);
            simpleExcel.WriteField("UNIDADES", 1);
            simpleExcel.WriteField("V. DECLARADO", decimal.Truncate(plDetResult.valordeclarado), SimpleExcelExporter.FormatColumn.General);
            simpleExcel.WriteField("DESCRIPCION", $"CYRIVIK-{plDetResult.NomFidePrograma}");
            simpleExcel.WriteField("OBSERVACIONES", $"{plDetResult.numerodocint} - {plDetResult.observac}");
            simpleExcel.WriteField("SEGURO (0)", 0);
            simpleExcel.WriteField("FLETE (0)", 0);
            break;

        }


        // These columns are written after every layout's columns: the department, the destination
        // city id, both volume weights, the service and package descriptions and the campaign
        // name.
        simpleExcel.WriteField("Depto", plDetResult.NomDpto);
        simpleExcel.WriteField("Cod_DANE", plDetResult.ciudaddestinoID);

        //Weigths
        simpleExcel.WriteField("PesoVolumenMensajeria", plDetResult.pesovolumenmensajeriakg);
        simpleExcel.WriteField("PesoVolumenPaqueteo", plDetResult.pesovolumenpaqueteokg);
        //Metodo de Transporte según Weigths

        simpleExcel.WriteField("Servicio", plDetResult.DescripServicioTransporte);

        simpleExcel.WriteField("TipoEmpaque", plDetResult.DescripTipoEmpaque);
        simpleExcel.WriteField("Campaña", plDetResult.NomFidePrograma);

        simpleExcel.WriteField("NIT_AGENCIADIST", "0");
        simpleExcel.WriteField("NOMBREAGENCIADIST", "");
          #region Codigos y Articulos
          string nomColCodArt = "CodArt";
          string nomColNomArt = "NomArt";

          // Saves the current column position before the header pass, so the real article values
          // can start at the same column.
          var auxColCodArt = simpleExcel.PositionColumn;

          // On the first row, an empty CodArt and NomArt field is written for each pair up to
          // maxColsItems, so every pair column exists even when this shipment has fewer articles.
          if (simpleExcel.RowNumber == 1)
          {
            for (int s = 1; s <= maxColsItems; s++)
            {
              //Add the label column to default sheet
              simpleExcel.WriteField($"{nomColCodArt}{s}", "");
              simpleExcel.WriteField($"{nomColNomArt}{s}", "");
            }
          }

          // Rewinds to the saved position so the loop below overwrites those placeholder fields
          // with this shipment's articles.
          simpleExcel.PositionColumn = auxColCodArt;

          int index = 1;
          // Pairs are numbered from 1 in the order of the input list, one pair per item line, so a
          // shipment with three item lines fills CodArt1 to CodArt3.
          foreach (var itartReg in itartArticuleGroupResults)
          {
            simpleExcel.WriteField($"{nomColCodArt}{index}", itartReg.articuloID);
            simpleExcel.WriteField($"{nomColNomArt}{index}", itartReg.nomarticulo);
            index = index + 1;
          }
          #endregion

          // Ends the shipment row. The next shipment starts at the row's first column.
          simpleExcel.NewRow();

      }

      #region Segunda Hoja
      //Add the file to export details del detalle of general item or detalleitems
      simpleExcel.SetCurrentSheet("DetallexPedido_Otros");

      //Show the general description of transpor
      //Iterate the Elements with IdItart, and take for each result and show for name of each description article of itart

      List<PlaniEntregaDetResult> planiEntregaDetResultsAux = planiEntregaDetResults.Select(plResult => plResult).ToList();
      // The second sheet gets one row per item id of each shipment, repeating the shipment's order
      // number, recipient, service and package type.
      foreach (var plDetResult in planiEntregaDetResultsAux)
      {
        foreach (var itpedID in plDetResult.ItartsContieneIds)
        {
          // Every id must appear exactly once in itartGeneralResuls. SingleOrDefault throws on
          // duplicates, and a missing id raises ApplicationException with the shipment id and its
          // observation text.
          var itArt = itartGeneralResuls.SingleOrDefault(t => t.id == itpedID);

          if (itArt == null)
            throw new ApplicationException($"No se encontró el Id de item de pedido: {itpedID} asociado a un registro de la lista de transporte. Datos para encontrar el problema: planientregadt.id:{plDetResult.id}, Contiene: {plDetResult.observac} ");

          simpleExcel.WriteField("NroPedido", plDetResult.numerodocint);
          simpleExcel.WriteField("NombreBeneficiario", plDetResult.nombredestinatario);
          simpleExcel.WriteField("IDPremio_Car", itArt.articuloID);
          simpleExcel.WriteField("Producto_Carac", itArt.nomarticulo);
          simpleExcel.WriteField("Servicio", plDetResult.DescripServicioTransporte);
          simpleExcel.WriteField("TipoEmpaque", plDetResult.DescripTipoEmpaque);
          simpleExcel.WriteField("Suma de Unidades", itArt.cantidad, SimpleExcelExporter.FormatColumn.Numeric0D);
          simpleExcel.NewRow();
        }
      }
      #endregion

      #region Tercera Hoja
      simpleExcel.SetCurrentSheet("ResXProducto");
      // The third sheet totals quantity per article code and name over the whole input list,
      // including items that ended up in no shipment. Null quantities count as 0.
      var resumenItems = (from t in itartGeneralResuls
                          group t by new
                          {
                            articuloID = t.articuloID,
                            nomarticulo = t.nomarticulo
                          } into g
                          let articuloID = g.Key.articuloID
                          let nomarticulo = g.Key.nomarticulo
                          let cantidad = g.Sum(it => it.cantidad.GetValueOrDefault(0))
                          select new
                          {
                            articuloID,
                            nomarticulo,
                            cantidad
                          }).ToList();


      foreach (var it in resumenItems)
      {
        simpleExcel.WriteField("CodArt", it.articuloID);
        simpleExcel.WriteField("NombArt", it.nomarticulo);
        simpleExcel.WriteField("Suma de cantidad", it.cantidad, SimpleExcelExporter.FormatColumn.Numeric0D);
        simpleExcel.NewRow();
      }


      #endregion

      // The workbook is saved only after all three sheets are written, so an exception in any of
      // them leaves nothing saved by this call.
      simpleExcel.SaveBook();
    }

  }

}
