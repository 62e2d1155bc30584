/*
 * Each S23 member carries an XmlValue code and a description. Members 0 to 5 map to codes 01 to 06
 * in order, and members 6 to 11 are Obsolete aliases that reuse the same six codes, so every code
 * belongs to two members. For example, code 03 is both NeIzvajamoStoritve (2) and
 * StoritevNiPodprta (8).
 */
using System;
using System.ComponentModel;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    /// <summary>
    /// S23 - šifrant Statusi termina
    /// </summary>
    public enum S23StatusTermina
    {
        /// <summary>
        /// TocniTermin is 0, so it is also the value of an unset S23StatusTermina field.
        /// </summary>
        [XmlValue(Value = "01")]
        [Description("Točni termin")]
        TocniTermin = 0,
        [XmlValue(Value = "02")]
        [Description("Okvirni termin")]
        OkvirniTermin = 1,
        [XmlValue(Value = "03")]
        [Description("Ne izvajamo storitve")]
        NeIzvajamoStoritve = 2,
        [XmlValue(Value = "04")]
        [Description("Ni terminov")]
        NiTerminov = 3,
        [XmlValue(Value = "05")]
        [Description("Prosti sprejem, naročanje ni potrebno")]
        ProstiSprejemNarocanjeNiPotrebno = 4,
        [XmlValue(Value = "06")]
        [Description("Izvajamo v okviru hierarhije")]
        IzvajamoVOkviruHierarhije = 5,

        /// <summary>
        /// This alias of TocniTermin has its own value, 6, so a numeric or == comparison treats the
        /// two as different even though both carry code 01. A test for TocniTermin alone misses
        /// this alias.
        /// </summary>
        [Obsolete("Ekvivalentno vrednosti TocniTermin")]
        [XmlValue(Value = "01")]
        [Description("Obstaja prost termin; ekvivalentno vrednosti TocniTermin")]
        ObstajaProstTermin = 6,
        [Obsolete("Ekvivalentno vrednosti OkvirniTermin")]
        [XmlValue(Value = "02")]
        [Description("Rezervacija v bolnici; ekvivalentno vrednosti OkvirniTermin")]
        RezervacijaVBolnici = 7,
        [Obsolete("Ekvivalentno vrednosti NeIzvajamoStoritve")]
        [XmlValue(Value = "03")]
        [Description("Storitev ni podprta; ekvivalentno vrednosti NeIzvajamoStoritve")]
        StoritevNiPodprta = 8,
        [Obsolete("Ekvivalentno vrednosti NiTerminov")]
        [XmlValue(Value = "04")]
        [Description("Ni prostih terminov; ekvivalentno vrednosti NiTerminov")]
        NiProstihTerminov = 9,
        [Obsolete("Ekvivalentno vrednosti ProstiSprejemNarocanjeNiPotrebno")]
        [XmlValue(Value = "05")]
        [Description("Naročanje ni potrebno; ekvivalentno vrednosti ProstiSprejemNarocanjeNiPotrebno")]
        NarocanjeNiPotrebno = 10,
        [Obsolete("Ekvivalentno vrednosti IzvajamoVOkviruHierarhije")]
        [XmlValue(Value = "06")]
        [Description("Storitev se izvaja znotraj druge storitve; ekvivalentno vrednosti IzvajamoVOkviruHierarhije")]
        StoritevSeIzvajaZnotrajDrugeStoritve = 11
    }
}
