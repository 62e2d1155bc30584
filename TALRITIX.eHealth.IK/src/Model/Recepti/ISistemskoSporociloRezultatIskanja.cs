/*
 * Read-write shape of a system-message search result: the text, sender and sender institution by
 * BPI and name, a timestamp, prescription and patient ids, and a TipSistemskegaSporocila state. It
 * matches ISporociloRezultatIskanja except for that last property.
 */
using System;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Recepti
{
    public interface ISistemskoSporociloRezultatIskanja
    {
        string Sporocilo { get; set; }

        string PosiljateljBPI { get; set; }

        string PosiljateljNaziv { get; set; }

        string InstitucijaPosiljateljaBPI { get; set; }

        string InstitucijaPosiljateljaNaziv { get; set; }

        DateTime CasSporocila { get; set; }

        string PredpisId { get; set; }

        string PacientId { get; set; }

        string PacientNaziv { get; set; }

        TipSistemskegaSporocila TipSistemskegaSporocila { get; set; }
    }
}
