/*
 * Prints a cash receipt for one stored document on a POS printer, then records that it was
 * printed. ImprimirDocumento drives the flow: Initialize loads the document with its accounting
 * and payment lines, the client, the collector, the document type and the company through the
 * shared unit of work. Next the header, detail and footer sections are written, in that order,
 * inside a using block over the printer socket. Finally the document's print counter is
 * incremented and saved. The column widths come from the printer's AnchoCols and are shared by the
 * header title and the detail values.
 */
using Fennetix.Common.Core;
using Fennetix.Common.Data.Core.Repositories;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile
{
	public class PrintCashReceipt
	{
		public enum FormatoFV
		{
			Formato_1 = 0,
			Formato_2 = 1,
			Formato_3 = 2
		}

		/// <summary>
		/// Passed on to ColaFV, which prints it in the footer after "V".
		/// </summary>
		private int versionCode;

		private SalesCompanySettings SalesCompanySett;

		private ITerceroRepository TerceroRep;

		private IDocumentoRepository DocumentoRep;

		public POSPrinter CurrentPOSPrinter { get; set; }

		private IUnitOfWork UoW { get; set; }

		private empresa oEmpresa { get; set; }

		public tipodoc Tipodoc { get; set; }

		public documento Documento { get; set; }

		/// <summary>
		/// Reads through Documento, so it is only usable after Initialize has loaded the document.
		/// </summary>
		public string tipo => Documento.tipo;

		public string numero => Documento.numero;

		public int DocumentoID { get; set; }

		public IEnumerable<itcontab> Itcontabs => Documento.itcontabs.AsEnumerable();

		public IEnumerable<itfpago> Itfpagosdoc => Documento.itfpagos.AsEnumerable();

		public tercero TerceroCliente { get; set; }

		public tercero Cobrador { get; set; }

		public string pFormatoTiqueteVentapp { get; set; }

		/// <summary>
		/// Only stores its arguments; nothing is read from the database until Initialize runs.
		/// </summary>
		public PrintCashReceipt(int documentoID, IUnitOfWork OC, POSPrinter POSPrint, int versionCode)
		{
			UoW = OC;
			CurrentPOSPrinter = POSPrint;
			DocumentoID = documentoID;
			this.versionCode = versionCode;
		}

		public async Task Initialize()
		{
			SalesCompanySett = new SalesCompanySettings(UoW, null, false);
			DocumentoRep = UoW.GetRepository<documento>() as IDocumentoRepository;
			TerceroRep = UoW.GetRepository<tercero>() as ITerceroRepository;
			Documento = await DocumentoRep.GetWithDetailsAsync(DocumentoID, false, true, true, true, true, true, false, false, false, false, true, false, false);
			// Depends on Documento from the previous line, because tipo reads Documento.tipo.
			Tipodoc = UoW.GetRepository<tipodoc>().Get((tipodoc td) => td.codigo.Equals(tipo));
			TerceroCliente = TerceroRep.Get((tercero ter) => ter.id.Equals(Documento.terceroID1));
			// The client's city is fetched separately and attached to the client object by hand.
			TerceroCliente.ciudad = UoW.GetRepository<ciudad>().Get((ciudad ciu) => ciu.codigo.Equals(TerceroCliente.ciudadID));
			// Cobrador may be null; ColaFV skips the "Elaboro" line in that case.
			Cobrador = TerceroRep.Get((tercero vend) => vend.id.Equals(Documento.cobradorID));
			oEmpresa = UoW.GetRepository<empresa>().Get((empresa e) => e.id == Documento.empresaID);
			pFormatoTiqueteVentapp = SalesCompanySett.FormatosImpresionMovil.Value;
		}

		private string colDetalle
		{
			get
			{
				return "DETALLE";
			}
		}

		private string colVrPago
		{
			get
			{
				// Two spaces plus "VALOR" give 7 characters, and this value also sets
				// AnchoFijoEncab.
				return StringHelper.Duplicate(" ", 2) + "VALOR";
			}
		}

		private int AnchoFijoEncab
		{
			get
			{
				return colVrPago.Length;
			}
		}

		private int AnchoColDetalle
		{
			get
			{
				// With AnchoCols 32 the width is 32 - 7 = 25. Any result below 3, negatives
				// included, becomes 4: AnchoCols 8 gives 1, which is replaced by 4.
				int ancho = checked(CurrentPOSPrinter.AnchoCols - AnchoFijoEncab);
				if (ancho < 0 | (ancho < 3))
				{
					ancho = 4;
				}

				return ancho;
			}
		}

		public string TituloColumnasReciboCaja
		{
			get
			{
				// With AnchoCols 32, "DETALLE" is padded to 25 characters, so the title fills
				// exactly 32 columns with VALOR at the right edge.
				return colDetalle.PadRight(AnchoColDetalle) + colVrPago;
			}
		}

		/// <summary>
		/// Prints the company block, the document type's header lines, the void mark, the document
		/// number, the dates and the client, and ends with the underlined column title.
		/// </summary>
		private async Task Encabezado()
		{
			await Task.Delay(300);
			CurrentPOSPrinter.PrintText(" ");
			CurrentPOSPrinter.CurrentTextAlignment = TextAlignment.Center;
			CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Large);
			CurrentPOSPrinter.SetFontWeightBold(val: true);
			// The nombrec name is printed above nombre only when the two differ.
			if (oEmpresa.nombrec != oEmpresa.nombre)
			{
				CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Large);
				CurrentPOSPrinter.SetFontWeightBold(val: true);
				CurrentPOSPrinter.PrintText(oEmpresa.nombrec);
			}

			CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Large);
			CurrentPOSPrinter.SetFontWeightBold(val: true);
			CurrentPOSPrinter.PrintText(oEmpresa.nombre);
			CurrentPOSPrinter.SetFontWeightBold(val: false);
			CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Small);
			// The check digit is appended after a dash only when digver is not empty.
			CurrentPOSPrinter.PrintText("Nit: " + oEmpresa.nit + ((!string.IsNullOrEmpty(oEmpresa.digver) && !string.IsNullOrEmpty(oEmpresa.digver)) ? ("-" + oEmpresa.digver) : ""));
			if (!string.IsNullOrEmpty(oEmpresa.regimen) && !string.IsNullOrEmpty(oEmpresa.regimen))
			{
				// C and S map to named regimes, and any other non-empty code prints "Regimen
				// desconocido". An empty code prints nothing.
				CurrentPOSPrinter.PrintText((oEmpresa.regimen == "C") ? "Regimen Común " : ((oEmpresa.regimen == "S") ? "Regimen Simplificado" : "Regimen desconocido"));
			}

			CurrentPOSPrinter.PrintText(oEmpresa.direccion.Trim());
			CurrentPOSPrinter.PrintText("Tel: " + oEmpresa.telefono1);
			if (!string.IsNullOrEmpty(Tipodoc.encabe1))
			{
				CurrentPOSPrinter.PrintText(Tipodoc.encabe1);
			}

			if (!string.IsNullOrEmpty(Tipodoc.encabe2))
			{
				CurrentPOSPrinter.PrintText(Tipodoc.encabe2);
			}

			if (Documento.anulado)
			{
				CurrentPOSPrinter.PrintText("\r\n");
				CurrentPOSPrinter.PrintText("**ANULADO**");
			}

			int numeroEntero = 0;
			string numeroDoc = null;
			// Numeric numbers lose their leading zeros, so "000123" prints as "123". Non-numeric
			// values, or values beyond int range, print as stored.
			if (int.TryParse(Documento.numero, out numeroEntero))
			{
				numeroDoc = numeroEntero.ToString().Trim();
			}
			else
			{
				numeroDoc = Documento.numero;
			}

			CurrentPOSPrinter.CurrentTextAlignment = TextAlignment.Left;
			CurrentPOSPrinter.SetFontWeightBold(val: true);
			CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Large);
			CurrentPOSPrinter.PrintText(string.Format(Tipodoc.nombre + " No.{0}", Documento.tipo + " " + numeroDoc));
			CurrentPOSPrinter.SetFontWeightBold(val: false);
			CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Small);
			// The creation timestamp, with its time, is preferred; otherwise only the document
			// date is printed.
			if (Documento.logfecreopkt.HasValue)
			{
				CurrentPOSPrinter.PrintText("Fecha  : " + Documento.logfecreopkt.Value.ToString("MMM-dd-yy") + " Hora: " + Documento.logfecreopkt.Value.ToString("hh:mm:ss tt"));
			}
			else
			{
				CurrentPOSPrinter.PrintText("Fecha  : " + Documento.fecha.ToString("MMM-dd-yy"));
			}

			if (Documento.fecha1.HasValue)
			{
				CurrentPOSPrinter.PrintText("Fecha real pago: " + Documento.fecha1.Value.ToString("MMM-dd-yy"));
			}

			// Both branches print the same client line. A client with idpadre also gets the fixed
			// branch label.
			if (string.IsNullOrEmpty(TerceroCliente.idpadre))
			{
				CurrentPOSPrinter.PrintText("Cliente: " + TerceroCliente.nombrecompleto);
				CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Small);
			}
			else
			{
				CurrentPOSPrinter.PrintText("Cliente: " + TerceroCliente.nombrecompleto);
				CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Small);
				CurrentPOSPrinter.PrintText("Suc/Pto: Nombre sucursal ...");
			}

			CurrentPOSPrinter.PrintText("Nit/CC : " + Documento.terceroID1);
			CurrentPOSPrinter.SetFontWeightBold(val: true);
			CurrentPOSPrinter.DibujarCadenaSubrayada(TituloColumnasReciboCaja);
			CurrentPOSPrinter.SetFontWeightBold(val: false);
		}

		/// <summary>
		/// Each accounting line is printed as its detail text, ". ", and its net value.
		/// </summary>
		private async Task Detalle()
		{
			string valor = string.Empty;
			int nfila = 0;
			foreach (itcontab Itcontab in Itcontabs)
			{
				nfila = checked(nfila + 1);
				string detalle = Itcontab.detalle;
				// The net value is debito minus credito, with group separators and up to two
				// decimals in the current culture, left-padded to 6 characters. For example, 500
				// becomes "   500", while 1500000 becomes "1,500,000" with no padding.
				valor = (Itcontab.debito - Itcontab.credito).ToString("#,0.##").PadLeft(checked(colVrPago.Length - 1));
				string linea = detalle + ". " + valor;
				CurrentPOSPrinter.PrintText(linea);
				// Pauses one second after every tenth line.
				if (nfila % 10 == 0)
				{
					await Task.Delay(1000);
				}
			}

			CurrentPOSPrinter.DibujarLineaConRaya();
		}

		/// <summary>
		/// Prints the total, each payment method with its reference and cheque data, the
		/// observation, the collector, the signature lines, the document type's footer and the cut
		/// mark.
		/// </summary>
		private async Task ColaFV(int versionCode)
		{
			await Task.Delay(300);
			CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Large);
			CurrentPOSPrinter.SetFontWeightBold(val: true);
			// For example, 1234.5 prints as "Total: $1,234.5", right-aligned.
			string total = "Total: " + Documento.vrtotal.ToString("$#,0.##");
			CurrentPOSPrinter.PrintText(total, TextAlignment.Right);
			CurrentPOSPrinter.SetFontWeightBold(val: false);
			CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Small);
			foreach (itfpago pago in Itfpagosdoc)
			{
				CurrentPOSPrinter.PrintText(" ");
				CurrentPOSPrinter.PrintText("FORMA DE PAGO: " + pago.fpago.detalle);
				if (!string.IsNullOrEmpty(pago.voucher))
				{
					CurrentPOSPrinter.PrintText("\r\n");
					CurrentPOSPrinter.PrintText("Ref.externa: " + pago.voucher);
				}

				if (pago.chequeID.HasValue)
				{
					// The cheque is loaded for each payment that references one, to get its number
					// and date.
					cheque chequePago = UoW.GetRepository<cheque>().GetById(pago.chequeID);
					CurrentPOSPrinter.PrintText("Numero cheque: " + chequePago.chequenum);
					CurrentPOSPrinter.PrintText("Fecha cheque: " + chequePago.fecha.ToString("dd-MMM-yyyy"));
				}

				// Pauses one second after each payment.
				await Task.Delay(1000);
			}

			if (!string.IsNullOrEmpty(Documento.observac))
			{
				CurrentPOSPrinter.PrintText("Observación: " + Documento.observac);
			}

			if (Cobrador != null)
			{
				string nombrecompleto = Cobrador.nombrecompleto;
				CurrentPOSPrinter.PrintText($"Elaboro: {nombrecompleto} ");
			}

			CurrentPOSPrinter.PrintText("\r\n");
			// Each line is padded with underscores to the full printer width. With AnchoCols 32,
			// that is "Recibi: " followed by 24 underscores.
			CurrentPOSPrinter.PrintText("Recibi: ".PadRight(CurrentPOSPrinter.AnchoCols, '_'));
			CurrentPOSPrinter.PrintText("C.C.No.:".PadRight(CurrentPOSPrinter.AnchoCols, '_'));
			await Task.Delay(1000);
			if (!string.IsNullOrEmpty(Tipodoc.piepagina))
			{
				CurrentPOSPrinter.PrintText("\r\n");
				CurrentPOSPrinter.PrintText(Tipodoc.piepagina.Trim());
			}

			CurrentPOSPrinter.PrintText($"www.fennetix.com | V {versionCode}");
			CurrentPOSPrinter.PrintText(" ");
			CurrentPOSPrinter.PrintText(" ");
			CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Large);
			CurrentPOSPrinter.SetFontWeightBold(val: false);
			CurrentPOSPrinter.PrintText("---- Cut Here ----", TextAlignment.Center);
			CurrentPOSPrinter.PrintText("\r\n");
		}

		/// <returns>si la impresión fue exitosa o no</returns>
		public async Task<bool> ImprimirDocumento()
		{
			// The data is reloaded on every call, so each print reflects the current database
			// state.
			await Initialize();
			// The socket is disposed when the block exits, including the early return when
			// Inicializar fails. That return also skips the print counter update.
			using (CurrentPOSPrinter.PrintSocket)
			{
				if (!CurrentPOSPrinter.Inicializar())
				{
					return false;
				}

				await Task.Delay(1000);
				await Encabezado();
				await Task.Delay(1000);
				await Detalle();
				await Task.Delay(1000);
				await ColaFV(versionCode);
				await Task.Delay(1000);
				CurrentPOSPrinter.FinalizarPagina();
			}

			// The counter only changes after every section has been sent. If the save fails, the
			// receipt has already been printed and the error is rethrown with a descriptive
			// message.
			try
			{
				// The checked addition throws on overflow, and that error is wrapped by the catch
				// below.
				Documento.numimpre = checked(Documento.numimpre + 1);
				DocumentoRep.Update(Documento);
				UoW.Save();
			}
			catch (Exception ex)
			{
				throw new Exception("Error guardando número de impresiones del documento", ex);
			}

			return true;
		}
	}
}
