/*
 * Holds app-wide constants for the search result limit and the date, time and money display
 * formats, plus static state for the logged-in user, the chosen carrier zone and the chosen
 * delivery position.
 */
using System;
using static LorvaVel.Core.RsData;
using static LorvaVel.Core.RsDataAS400;

namespace LorvaVel.Core
{
    public static class AppGlobal {
        #region Definizioni
        public const int SearchArtMaxResult = 200;
        public const string DisplayFormatMoney = "{0:#,##0.0000 €}" ;
        public static RsData.Utente UtenteLogin ;
        public static RsData.ZonaVettore ZonaSelez;
        public static int PosizConsegnaSelez;

        public const string DataOraFormat = "dd/MM/yyyy  HH:mm";
        public const string DataFormat = "dd/MM/yyyy";
        public const string OraFormat = "HH:mm";

        #endregion

        #region Aree Funzionali
        /// <summary>
        /// Resets only the user and the zone; PosizConsegnaSelez and GiornoCorrente keep their
        /// values.
        /// </summary>
        public static void SvuotaVariabiliUtente() { UtenteLogin = null; ZonaSelez = null; }

        public static bool LoginInProgress = false;
        /// <summary>
        /// Set once to the date part when the class is first initialized; nothing in this class
        /// moves it forward.
        /// </summary>
        public static DateTime GiornoCorrente = DateTime.Now.Date;

        #endregion
    }
}
