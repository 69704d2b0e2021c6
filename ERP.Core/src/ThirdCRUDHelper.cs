/*
 * Turns an external customer record into a third party (`tercero`) with a base record and a linked
 * `cliente`. The new entities either go straight into their repositories or, in batch mode, wait
 * in two private lists. `ConfirmBatchOperation` later hands both lists to the repositories in a
 * single call each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.Integration;

namespace ERP.Core
{
    public class ThirdCRUDHelper
    {
        private ERPContext OC;
        private UnitOfWorkEF UoW;

        /// <summary>
        /// These lists only fill while `BatchMode` is true, and they are read only by
        /// `ConfirmBatchOperation`.
        /// </summary>
        private List<tercero> TercerosAdded { get; set; }
        private List<cliente> ClientesAdded { get; set; }

        /// <summary>
        /// En modo batch, cuando se crean clientes, estos son guardados en una lista para despues insertarlos todos con el metodo ConfirmBatchOperation
        /// </summary>
        public bool BatchMode { get; set; }

        public ThirdCRUDHelper(ERPContext OC)
        {
            this.OC = OC;
            this.UoW = UnitOfWorkEFFactory.Create(OC);

            TercerosAdded = new List<tercero>();
            ClientesAdded = new List<cliente>();
        }

        /// <summary>
        /// A list is passed on only if it has entries, so calling this with nothing queued makes no
        /// repository call.
        /// </summary>
        public void ConfirmBatchOperation()
        {
            if (TercerosAdded.Any())
            {
                UoW.TerceroRepo.Add(TercerosAdded);
            }
            
            if (ClientesAdded.Any())
            {
                UoW.clienteRepo.Add(ClientesAdded);
            }
        }

        public tercerobase CreateBaseThird()
        {
            return new tercerobase();
        }

        /// <summary>
        /// Replaces whatever base record the given third party had with a new empty one, and
        /// returns that new record.
        /// </summary>
        public tercerobase CreateBaseThird(tercero tercero)
        {
            tercero.tercerobase = this.CreateBaseThird();

            return tercero.tercerobase;
        }

        public async Task<tercero> CreateCustomer(Cliente clienteexterno) {
            tercero terceroparaagregar = new tercero();
            tercerobase terbasepara = CreateBaseThird();

            // The external id is reused as the third party's id, and the external `nombre1`
            // becomes `nombre`.
            terceroparaagregar.id = clienteexterno.id;
            terceroparaagregar.nombre = clienteexterno.nombre1;
            terceroparaagregar.direccion = clienteexterno.direccion;
            terceroparaagregar.telefono = clienteexterno.telefonos;
            terceroparaagregar.email = clienteexterno.email;
            terceroparaagregar.claseid = clienteexterno.claseid;
            terceroparaagregar.escliente = true;
            // Every customer made here gets bank account type "A" and today's local date with the
            // time part removed.
            terceroparaagregar.tipoctabanco = "A";
            terceroparaagregar.fechacreacion = DateTime.Now.Date;

            // A city is set only when the code is given and a city with that code is found;
            // otherwise `ciudadID` stays unset.
            if (clienteexterno.ciudadID != null)
            {
                ciudad ciudad = UoW.CiudadRepo.Get(c => c.codigo == clienteexterno.ciudadID);

                if (ciudad != null)
                    terceroparaagregar.ciudadID = ciudad.codigo;
            }

            terceroparaagregar.tercerobase = terbasepara;

            // `BatchMode` is read here and again for the `cliente`, so both entities of one call
            // follow the same path unless the flag changes in between.
            if (this.BatchMode)
            {
                this.TercerosAdded.Add(terceroparaagregar);
            }
            else
            {
                UoW.TerceroRepo.Add(terceroparaagregar);
            }
            

            cliente cliente1 = new cliente();
            // The customer is linked through the navigation property rather than an id, so it
            // refers to the same third-party instance built above.
            cliente1.tercero = terceroparaagregar;
            cliente1.plazo = clienteexterno.plazo;
            cliente1.cupo = clienteexterno.cupo;
            cliente1.cupo2 = clienteexterno.cuponfactura;
            cliente1.listprecioID = clienteexterno.listprecioID;

            if (this.BatchMode)
            {
                this.ClientesAdded.Add(cliente1);
            }
            else
            {
                this.UoW.clienteRepo.Add(cliente1);
            }
 

            return terceroparaagregar;
        }

    }
}
