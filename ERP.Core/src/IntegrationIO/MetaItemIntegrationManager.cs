/*
 * Imports meta item rows from an Excel stream and exports them back to one. Import reads rows as
 * MetasExcel, turns read errors into ValidationException entries, and checks that each referenced
 * meta header, seller, group, brand and article code exists in the database. It then clears or
 * requires dimension fields according to each header's dimensionmeta, and it maps rows to
 * MetaItemResult only when ErrorValidations is empty. Export maps MetaItemResult back to
 * MetasExcel and writes the rows, keeping only two of them when a template is requested.
 */
using AutoMapper;
using Fennetix.Common.DataIO.Excel;
using ERP.Core.Exceptions;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.Results;
using ERP.Integration.Dtos;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace ERP.Core.IntegrationIO
{
    public class MetaItemIntegrationManager : EntityDataIntegration
    {
        private List<metaitem> MetaItemExistentes;
        private List<metaitem> MetaItemNuevosAImportar;

        public bool ActualizarCamposDeMetaitemExistente;
        public MetaItemIntegrationManager(UnitOfWorkEF UoW, Func<UnitOfWorkEF> createUoWEF) : base(UoW, createUoWEF)
        {
            MetaItemNuevosAImportar = new List<metaitem>();
        }
        
        /// <summary>
        /// Returns the validated rows as MetaItemResult, or an empty list whenever a read or
        /// validation error was found; callers must check ErrorValidations to tell an empty file
        /// from a rejected one.
        /// </summary>
        public async Task<List<MetaItemResult>> ImportAsMetasItemResults(Stream excelFileStream)
        {
            // Read fills this dictionary. Each entry becomes one ValidationException whose message
            // is the key and the value joined by a space.
            var errores = new Dictionary<string, string>();
            var metasExcel = await new ExcelFileManager(excelFileStream).Read<MetasExcel>(errores);

            if (errores.Any())
            {
                foreach (var error in errores)
                {
                    var ex = new ValidationException($"{error.Key} {error.Value}");
                    ErrorValidations.Add(ex);
                }
                // Read errors stop the import here, before any database query runs.
                return new List<MetaItemResult>();
            }
            // Optional codes that are null or empty are left out of these lists, so they are never
            // looked up or reported as missing.
            var metasIdParaValidarIds = metasExcel.Select(t => t.MetaID).Distinct().ToList();
            var vendedoresMetasParaValidarIds = metasExcel.Where(t => !string.IsNullOrEmpty(t.VendedorID)).Select(t => t.VendedorID).Distinct().ToList();
            var gruposParaValidarIds = metasExcel.Where(t => !string.IsNullOrEmpty(t.GrupoID)).Select(t => t.GrupoID).Distinct().ToList();
            var marcasParavalidarIds = metasExcel.Where(t => !string.IsNullOrEmpty(t.MarcaID)).Select(t => t.MarcaID).Distinct().ToList();
            var articulosParaValidarIds = metasExcel.Where(t => !string.IsNullOrEmpty(t.ArticuloID)).Select(t => t.ArticuloID).Distinct().ToList();
            // Each lookup is a single query filtered with Contains over the distinct codes, and it
            // projects only the columns the checks below use.
            var metasMetaDatos =  await OC.meta.Where(t => metasIdParaValidarIds.Contains(t.id)).Select(t => new { t.id, t.nombre, t.dimensionmeta }).ToListAsync();
            var vendedores = await OC.tercero.Where(t => vendedoresMetasParaValidarIds.Contains(t.id)).Select(t => new { t.id, t.nombrecompleto }).ToListAsync();
            var grupos = await OC.grupo.Where(t => gruposParaValidarIds.Contains(t.codigo)).Select(t => new { t.codigo, t.nombre }).ToListAsync();
            var marcas = await OC.marca.Where(t => marcasParavalidarIds.Contains(t.codigo)).Select(t => new { t.codigo, t.nombre }).ToListAsync();
            var articulos = await OC.articulo.Where(t => articulosParaValidarIds.Contains(t.codigo)).Select(t => new { t.codigo, t.detalle }).ToListAsync();

            foreach (var idPk in vendedoresMetasParaValidarIds)
            {
                // Seller, group, brand and article codes are compared case-insensitively in
                // memory, so "v01" in the sheet matches "V01" in the database; MetaID on the next
                // check uses plain equality.
                if (!vendedores.Any(t => t.id.ToLower() == idPk.ToLower())) OnMessageErrorValidation($"VendedorID {idPk} no existe en la base de datos");
            }

            foreach (var idPk in metasIdParaValidarIds)
            {
                if (!metasMetaDatos.Any(t => t.id == idPk)) OnMessageErrorValidation($"MetaID {idPk} no existe en la base de datos. Debe crear primero esta cabecera de meta");
            }

            foreach (var idPk in gruposParaValidarIds)
            {
                if (!grupos.Any(t => t.codigo.ToLower() == idPk.ToLower())) OnMessageErrorValidation($"GrupoID {idPk} no existe en la base de datos");
            }

            foreach (var idPk in marcasParavalidarIds)
            {
                if (!marcas.Any(t => t.codigo.ToLower() == idPk.ToLower())) OnMessageErrorValidation($"MarcaID {idPk} no existe en la base de datos");
            }

            foreach (var idPk in articulosParaValidarIds)
            {
                if (!articulos.Any(t => t.codigo.ToLower() == idPk.ToLower())) OnMessageErrorValidation($"ArticuloID {idPk} no existe en la base de datos");
            }


            foreach (var datImport in metasExcel)
            {
                // This check runs once per row, so three rows without a seller give three
                // messages.
                if (string.IsNullOrEmpty(datImport.VendedorID)) OnMessageErrorValidation($"La meta no puede tener vendedorID vacío");
                // Rows whose header was not found skip the dimension checks; their missing MetaID
                // has already been reported.
                var metaPadre = metasMetaDatos.Where(t => t.id == datImport.MetaID).SingleOrDefault();
                if (metaPadre != null)
                {
                    // The dimension decides which code a row keeps. With 0 all three codes are
                    // cleared, with 1 only MarcaID is kept and required, with 2 GrupoID, and with
                    // 3 ArticuloID. Any other value leaves the row as read. The rows are changed
                    // in place, so the results below show the cleared fields, while the existence
                    // checks above have already run on the original values.
                    if (metaPadre.dimensionmeta == 0)
                    {
                        datImport.GrupoID = null;
                        datImport.MarcaID = null;
                        datImport.ArticuloID = null;
                    }
                    if (metaPadre.dimensionmeta == 1)
                    {
                        datImport.GrupoID = null;
                        datImport.ArticuloID = null;
                        if (String.IsNullOrEmpty(datImport.MarcaID)) OnMessageErrorValidation($"La meta no puede tener marca vacía. {nameof(datImport.MetaID)}:{datImport.MetaID}, {nameof(datImport.ValorMeta)}:{datImport.ValorMeta}");
                    }
                    if (metaPadre.dimensionmeta == 2)
                    {
                        datImport.MarcaID = null;
                        datImport.ArticuloID = null;
                        if (String.IsNullOrEmpty(datImport.GrupoID)) OnMessageErrorValidation($"La meta no puede tener grupo vacío. {nameof(datImport.MetaID)}:{datImport.MetaID}, {nameof(datImport.ValorMeta)}:{datImport.ValorMeta}");
                    }
                    if (metaPadre.dimensionmeta == 3)
                    {
                        datImport.MarcaID = null;
                        datImport.GrupoID = null;
                        if (String.IsNullOrEmpty(datImport.ArticuloID)) OnMessageErrorValidation($"La meta no puede tener artículo vacío. {nameof(datImport.MetaID)}:{datImport.MetaID}, {nameof(datImport.ValorMeta)}:{datImport.ValorMeta}");
                    }
                }
            }
            // Any entry in ErrorValidations, however it got there, makes the import return
            // nothing.
            if (ErrorValidations.Count > 0) return new List<MetaItemResult>();
            // Counts every row read from the sheet, duplicates included.
            CountRowsToAdd = metasExcel.Count;
            // NombreMeta is not carried into the result.
            var metaItemParaRevisarExistentes = metasExcel.Select(t => new MetaItemResult() { MetaID = t.MetaID, VendedorID = t.VendedorID, Fdesde = t.FechaDesde, Fhasta = t.FechaHasta, GrupoID = t.GrupoID, MarcaID = t.MarcaID, ArticuloID = t.ArticuloID, ValorMeta = t.ValorMeta }).ToList();
            return metaItemParaRevisarExistentes;
        }

        /// <summary>
        /// Stream ownership stays with the caller, which must also position or close it.
        /// </summary>
        public void ExportFromMetaItemResults(Stream excelFileStream, List<MetaItemResult> metaItemResults, bool asTemplate = false)
        {
            // The mapping is lazy. A null Fdesde or Fhasta makes .Value throw
            // InvalidOperationException at ToList, not here, and only for rows that are actually
            // enumerated.
            IEnumerable<MetasExcel> items = metaItemResults.Select(t => new MetasExcel()
            {
                MetaID = t.MetaID,
                NombreMeta = t.NombreMeta,
                VendedorID = t.VendedorID,
                FechaDesde = t.Fdesde.Value,
                FechaHasta = t.Fhasta.Value,
                ValorMeta = t.ValorMeta,
                MarcaID = t.MarcaID,
                GrupoID = t.GrupoID,
                ArticuloID = t.ArticuloID
            });
            // A template keeps the first two rows, so with five results where the fourth has no
            // Fdesde, nothing throws. Empty input writes an empty list.
            if(asTemplate)
                items = items.Select(t => t).Take(2);

            var result = items.ToList();
            new ExcelFileManager(excelFileStream).Write(result);
            
        }
    }
}
