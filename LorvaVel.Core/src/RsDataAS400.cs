/*
 * Defines the shapes for order-related exchanges with the service: customer price details for an
 * article, an order header and its lines, order and order-line status, issue reports, document
 * reprint requests and a filter for querying order status. RsManager.OrdineInvia posts an
 * AS400OrdineTestata and reads back an order number. As with RsData, Json.NET maps these
 * properties by name, and every DateTime, int and decimal is non-nullable, so a value missing from
 * the JSON leaves MinValue or 0.
 */
using System;
using static LorvaVel.Core.RsData;
namespace LorvaVel.Core
{
    public class RsDataAS400
    {
        #region Tipi Stampe PDF
        /// <summary>
        /// Price, fee and price-source text for one article; decimal keeps money amounts exact, and
        /// AppGlobal.DisplayFormatMoney shows them with four decimal places.
        /// </summary>
        public class AS400ArticoloInfoPersCliente
        {
            public decimal  PrezzoUtente { get; set; }
            public decimal  Fee { get; set; }
            public string   ReperimPrezzo { get; set; }
        }
        #endregion

        #region Tipi Ordine Cliente
        /// <summary>
        /// Header posted by OrdineInvia; it holds no collection of lines, so AS400OrdineDettaglio
        /// rows carry their own UserName and CodiceCliente instead of IdCarrello.
        /// </summary>
        public class AS400OrdineTestata {
            public string   SysInfo { get; set; }
            public int      IdCarrello { get; set; }
            public string   UserName { get; set; }
            public string   CodiceCliente { get; set; }
            public string   Destinazione { get; set; }
            public string   Indirizzo { get; set; }
            public string   Localita { get; set; }
            public string   Provincia { get; set; }
            public string   Cap { get; set; }
            public string   RiferimentoCliente { get; set; }
            public bool     ConsegnaUnica { get; set; }
            /// <summary>
            /// Sent in Microsoft date format by OrdineInvia, so it travels as a
            /// /Date(milliseconds)/ string rather than ISO 8601.
            /// </summary>
            public DateTime DataConsegnaDesiderata { get; set; }
            public string   CodiceMagazzinoRitiro { get; set; }
            public string   CodiceFilialeCliente { get; set; }
        }
        /// <summary>
        /// Quantita is an integer, so quantities are whole units of UnitaMisuraVen.
        /// </summary>
        public class AS400OrdineDettaglio {
            public string   SysInfo { get; set; }
            public string   UserName { get; set; }
            public string   CodiceCliente { get; set; }
            public string   CodiceArticolo { get; set; }
            public int      Quantita { get; set; }
            public string   UnitaMisuraVen { get; set; }
            public int      NrRiga { get; set; }
        }
        /// <summary>
        /// Order-level status: number and date of the order, expected delivery date and delivery
        /// address; StatoOrdine is a string, not a code type.
        /// </summary>
        public class AS400OrdineStato
        {
            public int      NrOrdine { get; set; }
            public DateTime DataOrdine { get; set; }
            public string   RiferimentoCliente { get; set; }
            public DateTime DataConsegna { get; set; }
            public string   StatoOrdine { get; set; }
            public string   Destinazione { get; set; }
            public string   Indirizzo { get; set; }
            public string   Localita { get; set; }
            public string   Cap { get; set; }
            public string   Provincia { get; set; }
            public string   CodiceFilialeCliente { get; set; }
            public string   CodiceMagazzinoRitiro { get; set; }

        }

        /// <summary>
        /// One line's status, repeating the order key and address on every row; StatoRiga is text,
        /// while StatoRigaPerOrdinamento gives an integer to order rows by.
        /// </summary>
        public class AS400OrdineStatoRiga
        {
            public int      NrOrdine { get; set; }
            public DateTime DataOrdine { get; set; }
            public DateTime DataConsegna { get; set; }
            public string   RiferimentoCliente { get; set; }
            public string   CodiceArticolo { get; set; }
            public string   DescrizioneArticolo { get; set; }
            public string   UniMis { get; set; }
            public int      Quantita { get; set; }
            public string   StatoRiga { get; set; }
            public int      StatoRigaPerOrdinamento { get; set; }
            public decimal  ValoreRiga { get; set; }
            public string   Destinazione { get; set; }
            public string   Indirizzo { get; set; }
            public string   Localita { get; set; }
            public string   Cap { get; set; }
            public string   Provincia { get; set; }
            public string   CodiceFilialeCliente { get; set; }
            public string   CodiceMagazzinoRitiro { get; set; }
            /// <summary>
            /// Delivery document and invoice are each a date, series and number triple; a line
            /// without them comes back as DateTime.MinValue and 0 when the JSON omits them.
            /// </summary>
            public DateTime DataDocumento { get; set; }
            public string   SerieDocumento { get; set; }
            public int      NumeroDocumento { get; set; }
            public DateTime DataFattura { get; set; }
            public string   SerieFattura { get; set; }
            public int      NumeroFattura { get; set; }
        }
        #endregion

        #region Tipi Segnalazioni e Ristampe
        /// <summary>
        /// Issue report for one customer: a report code plus free text.
        /// </summary>
        public class AS400Segnalazione {
            public string   SysInfo { get; set; }
            public string   CodiceCliente { get; set; }
            public string   CodiceSegnalazione { get; set; }
            public string   Testo { get; set; }
        }
        /// <summary>
        /// Reprint request naming one document by series, date and number for one subject, with
        /// TipoStampa passed as plain text.
        /// </summary>
        public class AS400RistampaDoc {
            public string   SysInfo { get; set; }
            public string   UserName { get; set; }
            public string   CodiceSoggetto { get; set; }
            public string   TipoStampa { get; set; }
            public string   SerieDocumento { get; set; }
            public DateTime DataDocumento { get; set; }
            public int      NumeroDocumento { get; set; }
        }
        #endregion

        #region Tipi Filtri
        /// <summary>
        /// Order-status query: ElencoStatiRiga is a single string rather than a collection, so any
        /// set of line states travels as text, and unset DataOrdine or NumeroOrdine go out as
        /// MinValue and 0.
        /// </summary>
        public class AS400OrdiniStatoFilter
        {
            public string SysInfo { get; set; }
            public string UserName { get; set; }
            public string CodiceCliente { get; set; }
            public string LineaVendita { get; set; }
            public string ElencoStatiRiga { get; set; }
            public DateTime DataOrdine { get; set; }
            public int NumeroOrdine { get; set; }
            public bool FlgLoadRighe { get; set; }
        }
        #endregion

    }

}
