/*
 * Holds data types for flat-file operations on documents, plus three small factories.
 * ConfigurationOperationChangeStatusDocument groups NewStatusForItart entries, and each entry
 * pairs a list of integer IDs with an optional EstadoDocumento and an observation.
 * ProvartCostoDetallex is a bindable record in which only the two date properties raise change
 * notifications. The factories pass their arguments to the constructors of DocCompra,
 * DocumentBuilderBase and InventoryNoteDocument and return the result. One overload builds from an
 * existing documento, and the other builds from a tipodocID and a machine name.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using ERP.Entities;
using ERP.DAL.Repositories;
using ERP.Constants;
using Fennetix.Common.Core.Extensions;
using ERP.Core.Exceptions;
using ERP.Core.Helpers;

#endregion

namespace ERP.Core
{
    //Configuración para cambio de estado de documentos con flat file
    public class ConfigurationOperationChangeStatusDocument
    {
        /// <summary>
        /// Lista de itarts PedidoVentas a impactar
        /// </summary>
        public List<NewStatusForItart> NewStatusForItartsPedidoVentas { get; set;}

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigurationOperationChangeStatusDocument()
        {
            // The list is created here, so a freshly built configuration has an empty list rather
            // than null. NewStatusForItart initializes its ID list inline in the same way, so
            // entries can be added at once.
            this.NewStatusForItartsPedidoVentas = new List<NewStatusForItart>();
        }
    }

    /// <summary>
    /// Nuevo estado sobre cada itart PedidoVentas
    /// </summary>
    public class NewStatusForItart
    {
        /// <summary>
        /// Identificadores de los itart a los que se les aplicará el nuevo estado
        /// </summary>
        public List<int> ItartsIDToApplyNewStatus { get; set; } = new List<int>();

        /// <summary>
        /// Nuevo estado
        /// </summary>
        public EstadoDocumento? NewStatus { get; set; }

        /// <summary>
        /// Observaciones
        /// </summary>
        public string Observation { get; set; }
    }

    /// <summary>
    /// Flat file para costoprovarts document
    /// </summary>
    public class ProvartCostoDetallex : Fennetix.Common.Core.BindableBase
    {
        /// <summary>
        /// Backing fields for the two notifying properties. Until a value is assigned they hold
        /// DateTime.MinValue, the DateTime default.
        /// </summary>
        private DateTime _fechadesde;
        private DateTime _fechahasta;
        #region Properties

        /// <summary>
        /// fechadesde
        /// </summary>
        public DateTime fechadesde
        {
            get
            {
                return _fechadesde;
            }
            // The setter stores the value and then raises OnPropertyChanged with the property name
            // as a string literal. It notifies on every assignment, even when the value does not
            // change. If the property is renamed, the string must be renamed with it, or bound
            // listeners keep waiting on the old name.
            set { _fechadesde = value; OnPropertyChanged("fechadesde"); }
        }

        /// <summary>
        /// fechahasta
        /// </summary>
        public DateTime fechahasta
        {
            get
            {
                return _fechahasta;
            }
            // Same pattern as fechadesde. The remaining properties below are auto-properties, so
            // changing them raises no notification to bound views.
            set { _fechahasta = value; OnPropertyChanged("fechahasta"); }
        }

        /// <summary>
        /// activo
        /// </summary>
        public bool activo { get; set; }

        /// <summary>
        /// vrcosto
        /// </summary>
        public decimal? vrcosto { get; set; }

        /// <summary>
        /// pdtoc1
        /// </summary>
        public decimal? pdtoc1 { get; set; }

        /// <summary>
        /// pdtoc2
        /// </summary>
        public decimal? pdtoc2 { get; set; }

        /// <summary>
        /// pdtoc3
        /// </summary>
        public decimal? pdtoc3 { get; set; }

        /// <summary>
        /// pdtof1
        /// </summary>
        public decimal? pdtof1 { get; set; }

        /// <summary>
        /// pdtof2
        /// </summary>
        public decimal? pdtof2 { get; set; }

        /// <summary>
        /// pdtof3
        /// </summary>
        public decimal? pdtof3 { get; set; }
    
        /// <summary>
        /// ciudad id
        /// </summary>
        public string ciudadID { get; set; }

        #endregion
    }
    #region Doc. Factories

    #region DocCompra
    //Patrón factory 
    //Estas clases se pueden mover a su propio archivo si se desea pero necesitan estar en este mismo namespace
    /// <summary>
    /// Factory method. Corresponde al patrón creacional Factory method
    /// </summary>
    public class DocCompraFactory
    {
        /// <summary>
        /// Documento a partir de un documento existente 
        /// </summary>
        public static ERP.Core.DocCompra Create(ERP.Entities.documento doc, ERP.DAL.Repositories.UnitOfWorkEF UoW, Func<UnitOfWorkEF>  delegateCreateUoW)
        {
            // The constructor takes the arguments in the order doc, UoW, delegate.
            // DocumentBuilderBase takes UoW first, so the two calls are not interchangeable.
            ERP.Core.DocCompra item = new ERP.Core.DocCompra(doc, UoW, delegateCreateUoW );
            bool IsNew = item.IsNewDocument;

            return item;
        }


        /// <summary>
        /// Documento a partir de un tipo de documento existente y el nombre de la maquina, calcula un nuevo consecutivo y fecha
        /// </summary>
        public static ERP.Core.DocCompra Create(ERP.DAL.Repositories.UnitOfWorkEF UoW , string tipodocID, string machineName, Func<UnitOfWorkEF> delegateCreateUoW)
        {
            // This overload takes a document type identifier and a machine name instead of an
            // existing entity. The UoW and the unit-of-work delegate are passed through unchanged.
            ERP.Core.DocCompra item = new ERP.Core.DocCompra(UoW, tipodocID, machineName, delegateCreateUoW);
            bool IsNew = item.IsNewDocument;
            return item;
        }
    }
    #endregion


    #region DocumentBuilderBase
    //Patrón factory 
    //Estas clases se pueden mover a su propio archivo si se desea pero necesitan estar en este mismo namespace
    /// <summary>
    /// Factory method. Corresponde al patrón creacional Factory method
    /// </summary>
    public class DocumentBuilderBaseFactory
    {
        /// <summary>
        /// Documento a partir de un documento existente 
        /// </summary>
        public static ERP.Core.DocumentBuilderBase Create(ERP.Entities.documento doc, ERP.DAL.Repositories.UnitOfWorkEF UoW, Func<UnitOfWorkEF> delegateCreateUoW)
        {
            // Argument order here is UoW, doc, delegate, which differs from the DocCompra
            // constructor above.
            ERP.Core.DocumentBuilderBase item = new ERP.Core.DocumentBuilderBase(UoW, doc, delegateCreateUoW); 
            bool IsNew = item.IsNewDocument;

            return item;
        }


        /// <summary>
        /// Documento a partir de un tipo de documento existente y el nombre de la maquina, calcula un nuevo consecutivo y fecha
        /// </summary>
        public static ERP.Core.DocumentBuilderBase Create(ERP.DAL.Repositories.UnitOfWorkEF UoW , string tipodocID, string machineName, Func<Fennetix.Common.Data.Core.Repositories.IUnitOfWork> delegateCreateUoW)
        {
            // This overload's delegate is typed to return the general IUnitOfWork, while every
            // other overload returns UnitOfWorkEF. Any unit-of-work factory is accepted here.
            ERP.Core.DocumentBuilderBase item = new ERP.Core.DocumentBuilderBase(UoW, tipodocID, machineName, delegateCreateUoW); 
            bool IsNew = item.IsNewDocument;
            return item;
        }
    }
    #endregion

    #region InventoryNoteDocument
    //Factory pattern 
    //Estas clases se pueden mover a su propio archivo si se desea pero necesitan estar en este mismo namespace
    /// <summary>
    /// Factory method. Corresponde al patrón creacional Factory method
    /// </summary>
    public class InventoryNoteDocumentFactory
    {
        /// <summary>
        /// Unlike the other factories, Create is an instance method, so a factory object must be
        /// built first. The initializer dereferences doc.tipodoc, so a document whose tipodoc is
        /// null fails with a NullReferenceException after construction.
        /// </summary>
        public InventoryNoteDocument Create(ERP.Entities.documento doc, ERP.DAL.Repositories.UnitOfWorkEF UoW, Func<UnitOfWorkEF> delegateCreateUoW)
        {
            // The object initializer runs after the constructor. CalcIvaConsu takes the document
            // type's ivaconsumo flag, and CalcularCostoPorFactorPres is set to true, replacing any
            // value the constructor gave either property.
            ERP.Core.InventoryNoteDocument ret = new ERP.Core.InventoryNoteDocument(UoW, doc, delegateCreateUoW)
            {
                CalcIvaConsu = doc.tipodoc.ivaconsumo,
                CalcularCostoPorFactorPres = true
            };

            return ret;
        }
    }
    #endregion

    #endregion
}
