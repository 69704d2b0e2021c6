namespace ERP.Sales.Mobile
{
    // Lenguajes que entienden las impresoras
    // http://www.bixolon.com/download/SPP-R200III_Programming_Manual_International(v1.00).pdf
    // https://www.zebra.com/content/dam/zebra_new_ia/en-us/manuals/printers/lp2844/lp-dev-4219761-t.pdf
    public enum PrinterLanguage
    {
        /// <summary>
        /// Command language used to build the print output for each printer brand.
        /// </summary>
        CPCL, // Comandos Zebra
        BXL, // Comandos Bixolon
        ESC, // Comandos EscPos.
    }
}
