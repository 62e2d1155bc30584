/*
 * Describes a read-write settings object covering logging level, folder and timing diagnostics,
 * switches for installing root certificates and registering a certificate, and a security-scheme
 * URL. It also holds two wait values, PIN caching, three nested configuration objects, local and
 * remote folders, a delete-after-read switch and a remote-work switch.
 */
using System;
using TALRITIX.eHealth.IK.DigSig.PinCaching;

namespace TALRITIX.eHealth.IK.Konfiguracija
{
    public interface IKonfiguracija
    {
        int NivoLogiranja { get; set; }
        string ImenikLogiranja { get; set; }
        bool CasovnaDiagnostika { get; set; }

        bool NamestiKorenskoPotrdilo { get; set; }
        bool NamestiZZZSKorenskoPotrdilo { get; set; }
        bool NamestiPOSTArCAKorenskoPotrdilo { get; set; }
        bool RegistrirajPKPotrdilo { get; set; }

        string UrlVarnostnaShema { get; set; }
        int CakajNaSpletnoStoritev { get; set; }
        bool PinCachingEnabled { get; set; }
        /// <summary>
        /// Marked Obsolete, unlike the PinCachingEnabled switch just above it.
        /// </summary>
        [Obsolete]
        PinCacherImplementation PinCacherImplementation { get; set; }

        KonfiguracijaRecepti KonfiguracijaRecepti { get; set; }
        KonfiguracijaInterakcije KonfiguracijaInterakcije { get; set; }
        KonfiguracijaNapotnice KonfiguracijaNapotnice { get; set; }

        int CakajNaOdgovor { get; set; }
        string LokalnaMapa { get; set; }
        string OddaljenaMapa { get; set; }
        bool IzbrisiDatotekoPoBranju { get; set; }

        bool OmogociOddaljenoDelo { get; set; }
    }
}
