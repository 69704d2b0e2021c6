/*
 * Creates postal-address and contact-info entities from integration input and links them to a
 * third party, a sales order, or both. Each record hangs off a new dircontactbase, and esdireccion
 * tells the two kinds apart. terdircontactrela rows link a tercero's tercerobase to that base, so
 * one link type serves both kinds. With BatchMode on, postal addresses and their third-party links
 * wait in two lists until ConfirmBatchOperation passes them to the repositories. Contact info and
 * its links go straight to their repositories in either mode.
 */
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using Microsoft.EntityFrameworkCore;
using System.IO.Compression;
using System.Linq;

namespace ERP.Core
{
	public class AddressCRUDHelper
	{
		ERPContext OC;
		UnitOfWorkEF UoW;

		/// <summary>
		/// Postal addresses held back for ConfirmBatchOperation; filled only while BatchMode is
		/// true.
		/// </summary>
		List<direccionpostal> DireccionesPostales { get; set; }

		/// <summary>
		/// Third-party links for held-back addresses; each points at an address's dircontactbase,
		/// so both lists are handed over in the same confirm call.
		/// </summary>
		List<terdircontactrela> DireccionesPostalesContactoTercero { get; set; }

		/// <summary>
		/// Set this before the create calls; switching it partway through splits entities between
		/// the lists and direct repository adds.
		/// </summary>
		public bool BatchMode { get; set; }

		public AddressCRUDHelper(ERPContext OC)
		{
			this.OC = OC;

			UoW = UnitOfWorkEFFactory.Create(OC);

			DireccionesPostales = new List<direccionpostal>();

			DireccionesPostalesContactoTercero = new List<terdircontactrela>();
		}

		/// <summary>
		/// Call after the last batched create; empty lists are skipped, and nothing here empties
		/// the lists afterwards.
		/// </summary>
		public void ConfirmBatchOperation()
		{
			if (DireccionesPostales.Any())
			{
				UoW.direccionpostalRepo.Add(DireccionesPostales);
			}

			if (DireccionesPostalesContactoTercero.Any())
			{
				UoW.terdircontactrelaRepo.Add(DireccionesPostalesContactoTercero);
			}
		}

		public direccionpostal CreatePostalAddress(ERP.Entities.Integration.DireccionPostal direccion)
		{
			dircontactbase dircontactbase = new dircontactbase();
			dircontactbase.descripcion = direccion.descripcion;
			dircontactbase.esdireccion = true;
			dircontactbase.creadopor = "user";
			dircontactbase.fechacreacion = DateTime.Now;
			dircontactbase.fechamodifica = DateTime.Now;
			dircontactbase.modificadopor = "user";

			direccionpostal dirpost = new direccionpostal();
			dirpost.dircontactbase = dircontactbase;

			dirpost.codigopostal = direccion.codigopostal;
			dirpost.codigoexterno = direccion.codigoexterno;

            // With direccion "Calle 5", direccion2 "Apto 2" and nomciudad "Cali", a set ciudadID
            // gives "CALLE 5 - APTO 2 CALI" and a null one gives "CALLE 5 - APTO 2"; a null
            // direccion2 prints as empty but leaves the " - " in place.
            if(direccion.ciudadID == null)
            {
                dirpost.direccion = (direccion.direccion + " - " + direccion.direccion2).ToUpper();
            }
            else
            {
                dirpost.direccion = $"{direccion.direccion} - {direccion.direccion2} {direccion.nomciudad}".ToUpper();

                dirpost.ciudadID = direccion.ciudadID;
            }

			dirpost.calle = "0";
			dirpost.latitud = 0;
			dirpost.longitud = 0;
			dirpost.validodesde = DateTime.Now;
			// validohasta is midnight today plus 100 years, while validodesde keeps the current
			// time of day.
			dirpost.validohasta = DateTime.Now.Date.AddYears(100);

			if (BatchMode)
			{
				DireccionesPostales.Add(dirpost);
			}
			else
			{
				UoW.direccionpostalRepo.Add(dirpost);
			}

			return dirpost;
		}

		public direccionpostal CreatePostalAddressRelatingThird(ERP.Entities.Integration.DireccionPostal direccion, tercero terceroR)
		{
			// The address takes the same BatchMode path as a standalone create, so the link below
			// follows it into the same buffer or repository.
			direccionpostal dirpost = CreatePostalAddress(direccion);

			terdircontactrela terdc = new terdircontactrela();
			terdc.tercerobase = terceroR.tercerobase;
			terdc.dircontactbase = dirpost.dircontactbase;

			if (BatchMode)
			{
				DireccionesPostalesContactoTercero.Add(terdc);
			}
			else
			{
				UoW.terdircontactrelaRepo.Add(terdc);
			}

			return dirpost;
		}

		public direccionpostal CreatePostalAddressRelatingSalesOrder(ERP.Entities.Integration.DireccionPostal direccion, documento pedido)
		{
			direccionpostal dirpost = CreatePostalAddress(direccion);

			// Only the order's shipping reference is set; no third-party link is made and the
			// order itself is not added here.
			pedido.direccionpostalenvio = dirpost;

			return dirpost;
		}
		/// <summary>
		/// Makes the third-party link and sets the address as the order's shipping
		/// address.
		/// </summary>
		public direccionpostal CreatePostalAddressRelatingThirdAndSalesOrder(ERP.Entities.Integration.DireccionPostal direccion, tercero terceroR, documento pedidoR)
		{
			direccionpostal dirpost = CreatePostalAddressRelatingThird(direccion, terceroR);

			pedidoR.direccionpostalenvio = dirpost;

			return dirpost;
		}

		/// <summary>
		/// Ignores BatchMode: the new entity goes to the repository at once.
		/// </summary>
		infocontacto CreateContactInfo(ERP.Entities.Integration.InformacionContacto infocontacto)
		{
			dircontactbase dircontactbase = new dircontactbase();
			dircontactbase.descripcion = infocontacto.Descripcion;
			dircontactbase.esdireccion = false;
			dircontactbase.creadopor = "user";
			dircontactbase.fechacreacion = DateTime.Now;
			dircontactbase.fechamodifica = DateTime.Now;
			dircontactbase.modificadopor = "user";

			ERP.Entities.infocontacto infoc = new ERP.Entities.infocontacto();
			infoc.dircontactbase = dircontactbase;

			int maxlength = 60;
			infoc.descripcion = $"Tel: {infocontacto.Telefono},{infocontacto.Telefono2} Email: {infocontacto.Email}".Left(maxlength);
			infoc.esprincipal = true;
			infoc.tipo = 1; //Teléfono

			UoW.infocontactoRepo.Add(infoc);

			return infoc;
		}

		public infocontacto CreateContactInfoRelatingThird(ERP.Entities.Integration.InformacionContacto infocontacto, tercero terceroR)
		{
			ERP.Entities.infocontacto infoc = CreateContactInfo(infocontacto);

			terdircontactrela terdc = new terdircontactrela();
			terdc.tercerobase = terceroR.tercerobase;
			terdc.dircontactbase = infoc.dircontactbase;

			// Added directly even in BatchMode, unlike the link made for a postal address.
			UoW.terdircontactrelaRepo.Add(terdc);

			return infoc;
		}

		infocontacto CreateContactInfoRelatingSalesOrder(ERP.Entities.Integration.InformacionContacto infocontacto, documento pedido)
		{
			ERP.Entities.infocontacto infoc = CreateContactInfo(infocontacto);

			pedido.infocontactoenvio = infoc;

			return infoc;
		}

		public infocontacto CreateContactInfoRelatingThirdAndSalesOrder(ERP.Entities.Integration.InformacionContacto infocontacto, tercero terceroR, documento pedido)
		{
			ERP.Entities.infocontacto infoc = CreateContactInfoRelatingThird(infocontacto, terceroR);

			pedido.infocontactoenvio = infoc;

			return infoc;
		}
	}
}
