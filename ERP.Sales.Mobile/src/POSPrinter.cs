/*
 * Drives a receipt printer over an IPrintSocket, turning text and formatting requests into command
 * strings or bytes for one of three printer languages, chosen from the model code in the
 * constructor. Inicializar must run first: it opens the page, sets the margin and loads the column
 * width that the font builders copy into AnchoCols. PrintText then sets the font through
 * SetFontPrintX, aligns the text by padding it (CPCL) or by an alignment command (BXL, ESC), and
 * writes it with a line break. The last font string and the column count are state shared between
 * calls, and FinalizarPagina closes a CPCL page.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using System;

namespace ERP.Sales.Mobile
{
    public class POSPrinter
    {
        #region Parameters
        private const char ESC_Chr = (char)27;                               //* Caracter de control ESC.
        private const char ESC_StyleMode = (char)33;                         //* Caracter ! utilizado para impirmir modo negrita, cursiva, etc
        #endregion

        #region Properties
        public string PosPrinterName { get; set; }                          //* Nombre de la impresora de POS seleccionada.
        public IPrintSocket PrintSocket { get; }                            //* Handle de la impresora de POS seleccionada.
        /// <summary>
        /// Written only by the ArmarFuente* builders, which copy AnchoColsA into it, so it stays 0
        /// until the first SetFontPrintX call after Inicializar; centering, right alignment and
        /// dash rows all size themselves from it.
        /// </summary>
        public int AnchoCols { get; private set; }                          //* Columnas disponibles de acuerdo al ancho y fuente.            
        public PrinterLanguage CurrentPrinterLanguage { get; set; }         //* Ultimo lenguaje de impresión utilizado
        public TextAlignment CurrentTextAlignment { get; set; }             //* Ultima alineación de impresión utilizada
        /// <summary>
        /// Used only by the CPCL commands (LMARGIN at start and before each printed line); the BXL
        /// and ESC margin commands send zero instead.
        /// </summary>
        private int MargenIzquierdo { get; set; } = 25;                     //* Ancho del margen izquierdo inicial en impresión
        public bool ActivarTotalGrande;
        public bool ActivarOriginalCliente;
        public bool ActivarFVContingencia;
        public bool ActivarObservaciones;
        private string modeloImpresora;
        /// <summary>
        /// The ESC font bytes compare these fields to the literals "Pequeno", "Grande" and "Tipo
        /// A", so the values passed to the constructor must match those exact strings for size or
        /// type to change.
        /// </summary>
        private string tamanoFuente = TamanosFuenteImpresion.Normal.Codigo;
        private string TipoFuente = TiposFuenteImpresion.TipoA.Codigo;
        /// <summary>
        /// Last font string built by SetFontPrintX; DibujarLinea writes it back after its own line
        /// font so the text font is restored.
        /// </summary>
        private string fuenteImpresion;
        private int anchoImpresion;
        /// <summary>
        /// AnchoColsA is the width every font builder copies into AnchoCols, filled by Inicializar
        /// from anchoImpresion.
        /// </summary>
        private int AnchoColsA;
        private int AnchoColsB;
        #endregion

        #region Constructors

        /// <summary>
        /// Stores the settings as given and picks the printer language from the model code: Zebra
        /// to CPCL, Bixolon to BXL and the ESC model to ESC. Any other code leaves
        /// CurrentPrinterLanguage at its default enum value, and the language switches below act on
        /// that value.
        /// </summary>
        public POSPrinter(IPrintSocket printSocket, string modeloImpresora, string tamanoFuenteImpresion, string tipoFuenteImpresion, int anchoImpresion, bool activarTotalGrande, bool activarFVContingencia, bool activarObservaciones, bool activarOriginalCliente)
        {
            PrintSocket = printSocket;
            this.modeloImpresora = modeloImpresora;
            this.tamanoFuente = tamanoFuenteImpresion;
            this.TipoFuente = tipoFuenteImpresion;
            this.anchoImpresion = anchoImpresion;
            this.ActivarTotalGrande = activarTotalGrande;
            this.ActivarFVContingencia = activarFVContingencia;
            this.ActivarObservaciones = activarObservaciones;
            this.ActivarOriginalCliente = activarOriginalCliente;

            // Exact string equality with the constant codes, so a code differing in case or
            // spacing falls through all three branches.
            if (modeloImpresora == TipoModeloImpresora.Zebra.Codigo)
            {
                CurrentPrinterLanguage = PrinterLanguage.CPCL;
            }
            else if (modeloImpresora == TipoModeloImpresora.Bixolon.Codigo)
            {
                CurrentPrinterLanguage = PrinterLanguage.BXL;
            }
            else if (modeloImpresora == TipoModeloImpresora.ESC.Codigo)
            {
                CurrentPrinterLanguage = PrinterLanguage.ESC;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Order matters: the page-start and margin commands go out before anything else, and
        /// AnchoColsA must be set before any font builder copies it into AnchoCols, otherwise text
        /// is aligned and dash rows sized against a width of 0. Returns true whenever it does not
        /// throw.
        /// </summary>
        public bool Inicializar()
        {
            ComenzarPagina();
            SetMargenIzquierdo();

            try
            {
                AnchoColsA = anchoImpresion;
                AnchoColsB = AnchoColsA;
            }
            catch (Exception e2)
            {
                throw new Exception("Error inicializando impresora", e2);
            }

            return true;
        }       //* Inicialización de lenguaje de impresión para el modelo utilizado.

        /// <summary>
        /// Null writeData is ignored, while an empty string still produces a blank line. Any
        /// exception, including one from the socket, is rethrown wrapped with the message below.
        /// </summary>
        public void PrintText(string writeData, TextAlignment alignment = TextAlignment.DefaultAlignment, bool SinCrlf = false, GenericFontSize font = GenericFontSize.Font_EscSmall, DoubleSize doubleSize = DoubleSize.No, IsPrincipalTitle isPrincipalTitle = IsPrincipalTitle.No)
        {
            try
            {
                if (writeData == null)
                {
                    return;
                }

                // For the main title with contingency on, "CONTINGENCIA" is inserted before the
                // first "No.": "FACTURA DE VENTA No. 000000" becomes "FACTURA DE VENTA
                // CONTINGENCIA No. 000000". The text must contain "No.", or Textos has one element
                // and Textos[1] throws.
                if (isPrincipalTitle == IsPrincipalTitle.Yes && ActivarFVContingencia)
                {
                    string TituloFactura = "CONTINGENCIA";
                    string[] Textos = writeData.Split(new string[] { "No." }, StringSplitOptions.None);
                    writeData = Textos[0] + TituloFactura + " No." + Textos[1];
                }

                // DefaultAlignment means use CurrentTextAlignment, which this class only receives
                // through its public setter.
                if (alignment == TextAlignment.DefaultAlignment)
                {
                    alignment = this.CurrentTextAlignment;
                }

                // The font goes first because for CPCL it also sets AnchoCols, which the padding
                // below relies on, and the font command must reach the printer before the text.
                SetFontPrintX(font, doubleSize);

                switch (CurrentPrinterLanguage)
                {
                    case PrinterLanguage.CPCL:
                        // CPCL gets no alignment command here; the text itself is padded to
                        // AnchoCols, and Left or any other value leaves it unchanged.
                        switch (alignment)
                        {
                            case TextAlignment.Center:
                                writeData = writeData.AlignCenter(AnchoCols);
                                break;
                            case TextAlignment.Right:
                                writeData = writeData.AlignRight(AnchoCols);
                                break;
                        }
                        break;
                    case PrinterLanguage.BXL:
                        // BXL and ESC send an ESC a alignment command before the text.
                        SetAlignment(alignment);
                        break;
                    case PrinterLanguage.ESC:
                        SetAlignment(alignment);
                        break;
                }

                // With SinCrlf the text is written bare, with no line break and no CPCL margin
                // prefix, so the next write continues on the same line.
                if (SinCrlf)
                {
                    PrintSocket.Write(writeData);
                }
                else
                {
                    string textoConSalto = string.Empty;

                    switch (CurrentPrinterLanguage)
                    {
                        case PrinterLanguage.CPCL:
                            // Each CPCL line is preceded by a utility line that reapplies the left
                            // margin and a line-feed height of 20, so a SetInterlineado value does
                            // not carry over into PrintText lines.
                            textoConSalto = $"! U1 LMARGIN {MargenIzquierdo} ! U1 SETLF {20}" + "\r\n";
                            break;
                        case PrinterLanguage.BXL:
                            break;
                        case PrinterLanguage.ESC:
                            break;
                    }

                    textoConSalto += writeData + "\r\n";
                    PrintSocket.Write(textoConSalto);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error en la funcion ImpPos.Imprime", ex);
            }
        }                          //* Enviar una cadena de texto a la impresora

        /// <summary>
        /// Sends a fixed CPCL label with placeholder text, each command ending in CR LF. It
        /// does not depend on CurrentPrinterLanguage.
        /// </summary>
        public void ImprimirCodigoBarras()
        {
            PrintSocket.Write("! 0 200 200 102 1\r\n");
            PrintSocket.Write("T 7 0 10 0 line1\r\n");
            PrintSocket.Write("B 128 1 1 29 10 26 barcode1\r\n");
            PrintSocket.Write("T 7 0 10 58 line2\r\n");
            PrintSocket.Write("T 7 0 10 78 line3\r\n");
            PrintSocket.Write("PRINT\r\n");
        }

        /// <summary>
        /// CPCL gets a BEGIN-PAGE utility line; BXL and ESC get ESC @, which in ESC/POS resets the
        /// printer to its defaults and so clears font, bold and alignment set earlier. Inicializar
        /// calls it before any other command.
        /// </summary>
        public void ComenzarPagina()
        {
            try
            {
                switch (CurrentPrinterLanguage)
                {
                    case PrinterLanguage.CPCL:
                        {
                            string page = "! U1 BEGIN-PAGE" + "\r\n";
                            PrintSocket.Write(page);
                            break;
                        }
                    case PrinterLanguage.BXL:
                        {
                            char ESC = (char)27;
                            string A = ESC + "@";

                            PrintSocket.Write(A);
                            break;
                        }
                    case PrinterLanguage.ESC:
                        {
                            char ESC = (char)27;
                            string A = ESC + "@";

                            PrintSocket.Write(A);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error comenzando pagina", ex);
            }
        }          //* Comenzar la impresion de una pagina

        /// <summary>
        /// Only CPCL sends an END-PAGE line; BXL and ESC send nothing. The test print calls it
        /// last.
        /// </summary>
        public void FinalizarPagina()
        {
            try
            {
                if (CurrentPrinterLanguage == PrinterLanguage.CPCL)
                {
                    PrintSocket.Write("! U1 END-PAGE");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error finalizando pagina", ex);
            }
        }           //* Indica el fin del texto para ser enviado a la impresora y generar los cortes necesarios

        /// <summary>
        /// Only for CPCL. The custom format "###.##" drops trailing zeros and the point, so 576
        /// becomes "576" and 384.50 becomes "384.5"; a width of 0 formats as an empty string.
        /// </summary>
        public void AnchoPagina(decimal ancho)
        {
            try
            {
                if (CurrentPrinterLanguage == PrinterLanguage.CPCL)
                {
                    string data = $"! U1 PW {ancho.ToString("###.##")}";
                    PrintSocket.Write(data);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error estableciendo ancho de pagina", ex);
            }
        }

        /// <summary>
        /// Only for CPCL; the decimal is appended with its default ToString, so the default 20
        /// sends "SETLF 20". Each CPCL PrintText line resets it to 20.
        /// </summary>
        public void SetInterlineado(decimal unidadAltura = 20)
        {
            try
            {
                if (CurrentPrinterLanguage == PrinterLanguage.CPCL)
                {
                    string data = $"! U1 SETLF " + unidadAltura;  //0 Mínimo - 255 Máximo                        
                    PrintSocket.Write(data);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error estableciendo interlineado para el texto", ex);
            }
        }     //* Ajustar el interlineado para el Texto

        public void SetMargenIzquierdo()
        {
            try
            {
                switch (CurrentPrinterLanguage)
                {
                    case PrinterLanguage.CPCL:
                        string indent = $"! U1 LMARGIN {MargenIzquierdo}";
                        PrintSocket.Write(indent);
                        break;
                    // BXL and ESC send GS L with the margin split into nL = value % 256 and nH =
                    // value / 256, so 300 would give 44 and 1. The value here is 0, so both bytes
                    // are 0 and the margin is set to zero dots.
                    case PrinterLanguage.BXL:
                        {
                            int Indent = 0;
                            byte[] buf = { 29, 76, 0, 0 }; // GS L nL nH  : Set the left  margin in dot units
                            // nL + (nH x 256) ranges from 0 to 1302      
                            buf[2] = (byte)(Indent % 256);
                            buf[3] = Convert.ToByte((Indent / 256));

                            PrintSocket.Write(buf);
                            break;
                        }
                    case PrinterLanguage.ESC:
                        {
                            int margenIzq = 0;
                            byte[] buf = { 29, 76, 0, 0 }; // GS L nL nH  : Set the left  margin in dot units
                            // nL + (nH x 256) ranges from 0 to 1302      
                            buf[2] = (byte)(margenIzq % 256);
                            buf[3] = Convert.ToByte((margenIzq / 256));

                            PrintSocket.Write(buf);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error estableciendo margen izquierdo para la impresión", ex);
            }
        }                        //* Desplazar el margen izquierdo de la impresión

        /// <summary>
        /// CPCL sends SETBOLD 1 or 0; BXL and ESC send ESC followed by the characters 'E' and '1'
        /// or '0'. The setting stays until changed, so callers turn it off after the bold text, as
        /// SetFuentePredeterminada does.
        /// </summary>
        public void SetFontWeightBold(bool val = true)
        {
            try
            {
                switch (CurrentPrinterLanguage)
                {
                    case PrinterLanguage.CPCL:
                        {
                            string data = "! U1 SETBOLD " + ((val) ? "1" : "0");
                            PrintSocket.Write(data);
                            break;
                        }
                    case PrinterLanguage.BXL:
                        {
                            string activar = "E1";
                            string desactivar = "E0";
                            string data = ESC_Chr + (val ? activar : desactivar);
                            PrintSocket.Write(data);
                            break;
                        }
                    case PrinterLanguage.ESC:
                        {
                            string activar = "E1";
                            string desactivar = "E0";
                            string data = ESC_Chr + (val ? activar : desactivar);
                            PrintSocket.Write(data);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error ejecutando Negrita", ex);
            }
        }                   //* Activar / Desactivar negrilla en las proximas impresiones de texto

        /// <summary>
        /// Only BXL and ESC send ESC a n, with n the underlying numeric value of align; CPCL and
        /// any other language send nothing, since PrintText pads CPCL text instead.
        /// </summary>
        public void SetAlignment(TextAlignment align)
        {
            try
            {
                switch (CurrentPrinterLanguage)
                {
                    case PrinterLanguage.BXL:
                        {
                            byte[] align2 = new byte[] { 27, 97, 0 };
                            align2[2] = System.Convert.ToByte(align);
                            PrintSocket.Write(align2);
                            break;
                        }
                    case PrinterLanguage.ESC:
                        {
                            byte[] align2 = new byte[] { 27, 97, 0 };
                            align2[2] = System.Convert.ToByte(align);
                            PrintSocket.Write(align2);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error ejecutando SetAlignment", ex);
            }
        }

        /// <summary>
        /// Builds one command for the requested alignment and language. The ESC language, and
        /// alignments other than Left, Center and Right, leave dataCmd empty, and the empty string
        /// is still written. Unlike SetAlignment, BXL here gets ESC plus the character 'a' and '0',
        /// '1' or '2'.
        /// </summary>
        public void Justificar(TextAlignment align)
        {
            string dataCmd = string.Empty;

            try
            {
                switch (align)
                {
                    case TextAlignment.Left:
                        switch (CurrentPrinterLanguage)
                        {
                            case PrinterLanguage.CPCL:
                                dataCmd = "! U1 LEFT\r\n";
                                break;
                            case PrinterLanguage.BXL:
                                {
                                    string cmd = "a0";
                                    dataCmd = ((char)27) + cmd;
                                    break;
                                }
                        }
                        break;
                    case TextAlignment.Center:
                        switch (CurrentPrinterLanguage)
                        {
                            case PrinterLanguage.CPCL:
                                dataCmd = "! U1 CENTER\r\n";
                                break;
                            case PrinterLanguage.BXL:
                                {
                                    string cmd = "a1";
                                    dataCmd = ((char)27) + cmd;
                                    break;
                                }
                        }
                        break;
                    case TextAlignment.Right:

                        switch (CurrentPrinterLanguage)
                        {
                            case PrinterLanguage.CPCL:
                                dataCmd = "! U1 RIGHT\r\n";
                                break;
                            case PrinterLanguage.BXL:
                                {
                                    string cmd = "a2";
                                    dataCmd = ((char)27) + cmd;
                                    break;
                                }
                        }
                        break;
                }

                PrintSocket.Write(dataCmd);
            }
            catch (Exception ex)
            {
                throw new Exception("Error ejecutando Alinear", ex);
            }
        }

        /// <summary>
        /// Sets the font for the next text and, through the ArmarFuente* helpers, sets AnchoCols.
        /// Languages other than the three return without writing anything.
        /// </summary>
        public void SetFontPrintX(GenericFontSize fn, DoubleSize doubleSize = DoubleSize.No)                      //* Imprimir con una fuente en especifico
        {
            switch (CurrentPrinterLanguage)
            {
                default:
                    return;
                case PrinterLanguage.CPCL:
                    {
                        // CPCL sends SETLP with the cached Zebra font string chosen for fn.
                        fuenteImpresion = ArmarFuenteCPCL(fn);
                        string data = "! U1 SETLP " + fuenteImpresion;
                        PrintSocket.Write(data);
                        break;
                    }
                case PrinterLanguage.BXL:
                    {
                        // BXL always sends ESC "M1", whatever fn is.
                        fuenteImpresion = ArmarFuenteBXL(fn);
                        string data = ESC_Chr + fuenteImpresion;
                        PrintSocket.Write(data);
                        break;
                    }
                case PrinterLanguage.ESC:
                    {
                        // The string built here only matters for its AnchoCols side effect and for
                        // fuenteImpresion; the bytes sent come from the constructor settings
                        // below, not from fn.
                        fuenteImpresion = ArmarFuenteESC(fn);
                        byte ESC = 0x1B;

                        byte M = 0x4D;        //Tipo de Letra M => 0 => A => Normal         || 1 => B => Pequeño
                        byte tipoLetra = 0x00;
                        // Any font type other than the exact text "Tipo A" selects ESC M 1.
                        if (TipoFuente != "Tipo A")
                        {
                            tipoLetra = 0x01;
                        }

                        byte n = 0x21;       //Tamaño de letra n => Alto 0 otro = 16... Ancho 0 otro = 32   // h => 17   // (17)  W => 33   // (33)
                        int AltoLetra = 0;
                        // Only the exact text "Pequeno" puts 1 in the ESC ! bytes; every other
                        // size keeps 0.
                        if (tamanoFuente == "Pequeno")
                        {
                            AltoLetra = 0x01;
                        }

                        int AltoLetraGrande = 0x00;
                        int AnchoLetraGrande = 0x00;

                        // Default sequence: ESC M with the type, then four ESC ! commands. Each
                        // ESC ! replaces the whole print mode, so only the last, carrying
                        // AltoLetra, stays in force.
                        byte[] data2 = { ESC, M, tipoLetra, ESC, n, (byte)AltoLetra, ESC, n, (byte)AltoLetraGrande, ESC, n, (byte)AnchoLetraGrande, ESC, n, (byte)AltoLetra };

                        // The large sequences end with one ESC ! that combines double height
                        // (0x10) and double width (0x20), so both stay in force.
                        if(tamanoFuente == "Grande")
                        {
                            // A "Grande" font size enlarges every line, whatever doubleSize the
                            // caller passes.
                            AltoLetraGrande = 0x10;
                            AnchoLetraGrande = 0x20;
                            // 0x10 | 0x20 gives 0x30 in the final byte.
                            byte[] data3 = { ESC, M, tipoLetra, ESC, n, (byte)AltoLetra, ESC, n, (byte)AltoLetraGrande, ESC, n, (byte)(AltoLetraGrande | AnchoLetraGrande) };
                            data2 = data3;
                        }
                        else if (ActivarTotalGrande && doubleSize != DoubleSize.No)
                        {
                            // Otherwise enlargement is per call: only when the total-grande option
                            // is on and the caller passes a DoubleSize other than No, as the test
                            // print does for its total line.
                            AltoLetraGrande = 0x10;
                            AnchoLetraGrande = 0x20;
                            byte[] data3 = { ESC, M, tipoLetra, ESC, n, (byte)AltoLetra, ESC, n, (byte)AltoLetraGrande, ESC, n, (byte)(AltoLetraGrande | AnchoLetraGrande) };
                            data2 = data3;
                        }

                        PrintSocket.Write(data2);
                        break;
                    }
            }
        }

        /// <summary>
        /// Each Zebra_* property builds a fixed three-number, space-separated CPCL font string on
        /// first read and caches it in its backing field; ArmarFuenteCPCL picks among them.
        /// </summary>
        public string Zebra_FuenteA7_Tam0_Warwick
        {
            get
            {
                if (_Zebra_FuenteA7_Tam0_Warwick == null)
                {
                    _Zebra_FuenteA7_Tam0_Warwick = "7" + " " + "0" + " " + "8";
                }

                return _Zebra_FuenteA7_Tam0_Warwick;
            }
        }      //* Fuente A7 Tamanio 0 Warwick                                                                                                                                                                     
        public string Zebra_FuenteA7_Tam3_Warwick
        {
            get
            {
                if (_Zebra_FuenteA7_Tam3_Warwick == null)
                {
                    _Zebra_FuenteA7_Tam3_Warwick = "7" + " " + "3" + " " + "30";
                }

                return _Zebra_FuenteA7_Tam3_Warwick;
            }
        }     //* Fuente A7 Tamanio 3 Warwick                                                                                                                                                                     
        private string _Zebra_FuenteA7_Tam0_Warwick;
        private string _Zebra_FuenteA7_Tam3_Warwick;

        public string Zebra_FuenteB5_Tam2_Manhattan
        {
            get
            {
                if (_Zebra_FuenteB5_Tam2_Manhattan == null)
                {
                    _Zebra_FuenteB5_Tam2_Manhattan = "5" + " " + "2" + " " + "46";
                }

                return _Zebra_FuenteB5_Tam2_Manhattan;
            }
        }      //* Fuente B5 Tamanio 2 Manhattan
        private string _Zebra_FuenteB5_Tam2_Manhattan;

        private string Zebra_FuenteB5_Tam0_Manhattan
        {
            get
            {
                if (_Zebra_FuenteB5_Tam0_Manhattan == null)
                {
                    _Zebra_FuenteB5_Tam0_Manhattan = "5" + " " + "0" + " " + "8";
                }

                return _Zebra_FuenteB5_Tam0_Manhattan;
            }
        }      //* Fuente B5 Tamanio 0 Manhattan                                                                                                                                                                             
        private string _Zebra_FuenteB5_Tam0_Manhattan;

        public string Zebra_FuenteA0_Tam2_Standar
        {
            get
            {
                if (_Zebra_FuenteA0_Tam2_Standar == null)
                {
                    _Zebra_FuenteA0_Tam2_Standar = "0" + " " + "2" + " " + "9";
                }

                return _Zebra_FuenteA0_Tam2_Standar;
            }
        }        //* Fuente A0 Tamanio 2 Standard
        private string _Zebra_FuenteA0_Tam2_Standar;

        /// <summary>
        /// Maps the generic size to a cached Zebra font string; every size, unlisted ones included
        /// through default, sets AnchoCols to AnchoColsA, so the column count does not change with
        /// the font.
        /// </summary>
        private string ArmarFuenteCPCL(GenericFontSize f)
        {
            string fuente = string.Empty;
            switch (f)
            {
                case GenericFontSize.Font_Large:
                    fuente = Zebra_FuenteA7_Tam3_Warwick;
                    AnchoCols = AnchoColsA;
                    break;
                case GenericFontSize.Font_VerySmall:
                    fuente = Zebra_FuenteA0_Tam2_Standar;
                    AnchoCols = AnchoColsA;
                    break;
                case GenericFontSize.Font_Small:
                    fuente = Zebra_FuenteA7_Tam0_Warwick;                             //* Font_Small, font_8;
                    AnchoCols = AnchoColsA;
                    break;
                default:
                    fuente = Zebra_FuenteA7_Tam0_Warwick;
                    AnchoCols = AnchoColsA;
                    break;
            }
            return fuente;
        }
        /// <summary>
        /// Returns "0" for Large and EscMedium and "1" for EscSmall; any other size returns null
        /// and leaves AnchoCols as it was.
        /// </summary>
        private string ArmarFuenteESC(GenericFontSize f)
        {
            int fuenteA = 0x00;
            int fuenteB = 0x01;
            string fuente = null;

            switch (f)
            {
                case GenericFontSize.Font_Large:
                    fuente = fuenteA.ToString();
                    AnchoCols = AnchoColsA;
                    break;
                case GenericFontSize.Font_EscMedium:
                    fuente = fuenteA.ToString();
                    AnchoCols = AnchoColsA;
                    break;
                case GenericFontSize.Font_EscSmall:
                    fuente = fuenteB.ToString();
                    AnchoCols = AnchoColsA;
                    break;
            }

            return fuente;
        }

        /// <summary>
        /// Returns "M1" for every size and sets AnchoCols to AnchoColsA.
        /// </summary>
        private string ArmarFuenteBXL(GenericFontSize f)
        {
            string fuenteB = "M1";

            AnchoCols = AnchoColsA;

            return fuenteB;
        }

        /// <summary>
        /// Only turns bold off; font and alignment stay as last set.
        /// </summary>
        public void SetFuentePredeterminada()
        {
            SetFontWeightBold(false);
        }

        /// <summary>
        /// Writes the text, padded to AnchoCols when centrar is true, then a row of AnchoCols
        /// dashes, for example 32 dashes at a width of 32. It sends no font or alignment command,
        /// so the printer's last settings apply.
        /// </summary>
        public void DibujarCadenaSubrayada(string cadena, bool centrar = false)
        {
            var StringPrint = "";

            if (centrar == false)
                StringPrint = cadena + "\r\n";
            else
                StringPrint = cadena.AlignCenter(AnchoCols) + "\r\n";

            StringPrint = StringPrint + StringHelper.Duplicate("-", AnchoCols) + "\r\n";

            try
            {
                PrintSocket.Write(StringPrint);
            }
            catch (Exception ex)
            {
                throw new Exception("Error ejecutando DibujarCadenaSubrayada", ex);
            }
        }

        /// <summary>
        /// One row of AnchoCols dashes plus a line break, sent the same way for every language.
        /// </summary>
        public void DibujarLineaConRaya()
        {
            var StringPrint = "";
            StringPrint = StringPrint + StringHelper.Duplicate("-", AnchoCols) + "\r\n";
            try
            {
                PrintSocket.Write(StringPrint);
            }
            catch (Exception ex)
            {
                throw new Exception("Error ejecutando DibujarLineaConRaya", ex);
            }
        }

        /// <summary>
        /// Ancho 0 means use AnchoCols. For CPCL it switches to a fixed line font, prints Ancho
        /// underscores, then resends fuenteImpresion so later text keeps the font last set by
        /// SetFontPrintX. For BXL and ESC cmd stays null and is passed to Write as is.
        /// </summary>
        public void DibujarLinea(int Ancho = 0)
        {
            if (Ancho == 0) Ancho = AnchoCols;

            string cmd = null;
            switch (CurrentPrinterLanguage)
            {
                case PrinterLanguage.CPCL:
                    cmd = "! U1 SETLP 5 0 2\r\n";
                    cmd = cmd + StringHelper.Duplicate("_", Ancho) + "\r\n";
                    cmd = cmd + "! U1 SETLP " + fuenteImpresion + "\r\n";
                    break;
                case PrinterLanguage.BXL:
                    break;
                case PrinterLanguage.ESC:
                    break;
            }

            try
            {
                PrintSocket.Write(cmd);
            }
            catch (Exception ex)
            {
                throw new Exception("Error ejecutando DibujarLinea", ex);
            }
        }

        /// <summary>
        /// Only CPCL builds a LINE command, with fixed coordinates and GrosorLinea as its last
        /// value; other languages pass null to Write.
        /// </summary>
        public void LineaReal(int GrosorLinea = 2)
        {
            try
            {
                string data = null;
                switch (CurrentPrinterLanguage)
                {
                    case PrinterLanguage.CPCL:
                        data = "! U1 LINE 0 0 200 200 " + GrosorLinea.ToString();
                        break;
                    case PrinterLanguage.BXL:
                        break;
                    case PrinterLanguage.ESC:
                        break;
                }
                PrintSocket.Write(data);
            }
            catch (Exception ex)
            {
                throw new Exception("Error ejecutando LineaReal", ex);
            }
        }

        #endregion
    }
}
