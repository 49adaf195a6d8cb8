/*
 * Defines the shapes exchanged as JSON with the delivery service: a user account, a carrier's
 * zones, a full delivery record and the smaller record sent back to update one delivery. RsManager
 * reads Utente, ZonaVettore lists and Consegna lists from its GET calls, and sends a ConsegnaUpd
 * in a PUT, reading another one back from the reply. Json.NET binds these properties by name, so
 * renaming one changes the JSON field it maps to.
 */
using System;
namespace LorvaVel.Core
{
    public class RsData
    {
        #region Definizioni
        /// <summary>
        /// The quoted separators make ':' literal, so the output ignores the current culture's time
        /// separator; the trailing Z is literal text and does not convert the value to UTC.
        /// </summary>
        public const string DateTimeUTCStrigFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'";
        #endregion



        #region Tipi
        /// <summary>
        /// Type of the login call's result and of AppGlobal.UtenteLogin; CodVettore links the
        /// account to one carrier.
        /// </summary>
        public class Utente {
            public int      Id { get; set; }
            public string   UserName { get; set; }
            public string   Password { get; set; }
            public string   NomeUtenteEsteso { get; set; }
            public string   EmailAccount { get; set; }
            public bool     Attivo { get; set; }
            public bool     Islogged { get; set; }
            public string   CodVettore { get; set; }
        }

        /// <summary>
        /// One carrier and zone pair as returned by GetZoneVettore, and the type held in
        /// AppGlobal.ZonaSelez.
        /// </summary>
        public class ZonaVettore {
            public string CodVettore { get; set; }
            public string DescrVettore { get; set; }
            public string CodZona { get; set; }
            public string DescrZona { get; set; }
            public string Baia { get; set; }
        }


        /// <summary>
        /// Full delivery row returned by GetConsegneByZona: document number, series and date,
        /// customer and address, parcels, plus the outcome fields that ConsegnaUpd also carries.
        /// </summary>
        public class Consegna {
            public string   CodVettore { get; set; }
            public string   CodZona { get; set; }
            public string   UserName { get; set; }
            public int      NumeroDDT { get; set; }
            public string   SerieDDT { get; set; }
            public DateTime DataDDT { get; set; }
            public string   CodiceCliente { get; set; }
            public string   DescrizioneCliente { get; set; }

            public string   Indirizzo { get; set; }
            public string   Localita { get; set; }
            public string   Provincia { get; set; }
            public string   Cap { get; set; }

            public string   Telefono { get; set; }
            public string   NotaCliente { get; set; }
            public int      NrColli { get; set; }
            public string   ListaColli { get; set; }
            public string   MattinaPomeriggio { get; set; }
            public string   ConsegnaRitiro { get; set; }
            public DateTime DataElaborazione { get; set; }
            public int      NrBorderaux { get; set; }

            /// <summary>
            /// Delivered and not delivered are two independent flags, so this type alone allows
            /// both true or both false.
            /// </summary>
            public bool     MerceConsegnataSI { get; set; }

            public bool     MerceConsegnataNO { get; set; }  

            public bool     InAssenzaPersonale { get; set; }

            /// <summary>
            /// DateTime is not nullable, so when the JSON has no value this stays
            /// DateTime.MinValue.
            /// </summary>
            public DateTime DataOraConsegna { get; set; }

            public bool     AccettazioneConRiserva { get; set; }

            public string   NotaCorriere { get; set; }
    }

        /// <summary>
        /// Pairs Consegna's document fields and NrBorderaux with its outcome fields; the PUT reply
        /// is deserialized into this same type, so FlgUpdareErr can come back filled by the
        /// service.
        /// </summary>
        public class ConsegnaUpd {
            public int      NumeroDDT { get; set; }
            public string   SerieDDT { get; set; }
            public DateTime DataDDT { get; set; }
            public int      NrBorderaux { get; set; }
            public string   UserName { get; set; }
            public string   MattinaPomeriggio { get; set; }
            public DateTime DataElaborazione { get; set; }
            public bool     MerceConsegnataSI { get; set; }
            public bool     MerceConsegnataNO { get; set; }
            public bool     InAssenzaPersonale { get; set; }
            public DateTime DataOraConsegna { get; set; }
            public bool     AccettazioneConRiserva { get; set; }
            public string   NotaCorriere { get; set; }
            public string   FlgUpdareErr { get; set; }
        }




        #endregion
    }
}
