/*
 * Prints a sample invoice through a POSPrinter so the configured model, fonts and width can be
 * checked on paper. It calls Inicializar first, then mostly PrintText with a bold title, and ends
 * with AnchoCols and twice that value next to matching dash rows. The using block disposes the
 * printer's socket when printing ends or throws.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile
{
    public class PrintTestConfiguration
    {
        private POSPrinter POSPrint;
        public PrintTestConfiguration(POSPrinter POSPrint)
        {
            this.POSPrint = POSPrint;
        }
        public void Print()
        {
            using (POSPrint.PrintSocket)
            {
                // Must come first: it sets AnchoColsA, which the PrintText calls copy into
                // AnchoCols for centering and for the column lines below.
                POSPrint.Inicializar();

                POSPrint.PrintText("==== Prueba Factura ====", TextAlignment.Center, false, GenericFontSize.Font_EscSmall);
                // An empty string, not null, so PrintText writes a blank line.
                POSPrint.PrintText("", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                POSPrint.PrintText("Nit: 000000000-0", TextAlignment.Center, false, GenericFontSize.Font_EscSmall);
                POSPrint.PrintText("Regimen Simplificado", TextAlignment.Center, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                POSPrint.PrintText("CRA 0 No 00-00 Zona", TextAlignment.Center, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                POSPrint.PrintText("", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);

                POSPrint.SetFontWeightBold(true);
                // Marked as main title: with contingency on it prints "FACTURA DE VENTA
                // CONTINGENCIA No. 000000", and the "No." in the text is needed for that split.
                POSPrint.PrintText("FACTURA DE VENTA No. 000000", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No, IsPrincipalTitle.Yes);
                POSPrint.SetFontWeightBold(false);
                POSPrint.PrintText("Fecha    : dic.-20-31 Hora: 00:00:00 a.m.", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall);

                // The observation lines appear only when that option was passed to the POSPrinter
                // constructor.
                if (POSPrint.ActivarObservaciones)
                {
                    POSPrint.PrintText("Observac1: Prueba de Factura de Venta", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall);
                    POSPrint.PrintText("Observac2: No facturar", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall);
                }

                POSPrint.PrintText("Correo   : abcd123@dominio.com", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                POSPrint.PrintText("Cliente  : (NOMBRE CLIENTE)", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                POSPrint.PrintText("Telefono : (TELEFONO CLIENTE)", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                POSPrint.PrintText("", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);

                POSPrint.PrintText("Iva: $0", TextAlignment.Right, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                // DoubleSize.Yes enlarges the total only on ESC printers with ActivarTotalGrande
                // on; a "Grande" font size enlarges it anyway.
                POSPrint.PrintText("Total: $000.000.000", TextAlignment.Right, false, GenericFontSize.Font_EscSmall, DoubleSize.Yes, IsPrincipalTitle.No);
                POSPrint.PrintText("", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No, IsPrincipalTitle.No);

                // AnchoCols is read after earlier PrintText calls set the font, so it holds the
                // configured width; at 32 columns the rows below are 32 and 64 dashes.
                POSPrint.PrintText("Columnas: " + POSPrint.AnchoCols.ToString(), TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                POSPrint.PrintText(StringHelper.Duplicate("-", POSPrint.AnchoCols), TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                POSPrint.PrintText("Columnas x2: " + (POSPrint.AnchoCols * 2).ToString(), TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                POSPrint.PrintText(StringHelper.Duplicate("-", (POSPrint.AnchoCols * 2)), TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                POSPrint.PrintText("", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);

                POSPrint.PrintText("===== Fin =====", TextAlignment.Center, false, GenericFontSize.Font_EscSmall, DoubleSize.No);

                // Three blank lines add space after the closing line before FinalizarPagina.
                POSPrint.PrintText("", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                POSPrint.PrintText("", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);
                POSPrint.PrintText("", TextAlignment.DefaultAlignment, false, GenericFontSize.Font_EscSmall, DoubleSize.No);

                POSPrint.FinalizarPagina();
            }
        }
    }
}
