/*
 * A message search result with the same members as ISistemskoSporociloRezultatIskanja, except that
 * its state is TipKonzultacije. CasSporocila is a non-nullable DateTime, so an unset time is
 * DateTime.MinValue.
 */
using TALRITIX.eHealth.IK.Model.Enum;
using System;

namespace TALRITIX.eHealth.IK.Model.Recepti
{
    public interface ISporociloRezultatIskanja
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

        TipKonzultacije TipKonzultacije { get; set; }
    }
}
