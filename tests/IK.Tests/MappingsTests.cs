/*
 * Checks Mappings in both directions. A ReceptIskalniFilter becomes a PrescriptionQuery that
 * survives XML with only the dates that were set. Query records that come back map to typed
 * responses with status, consultation and system-message values.
 */
using System;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.External;
using TALRITIX.eHealth.IK.Model.Recepti;
using Xunit;

namespace IK.Tests
{
    public class MappingsTests
    {
        [Fact]
        public void SearchFilterAndRegisterRecordsMapBothWays()
        {
            // The filter travels as XML; an absent date is left out of the query.
            string zahteva = SerializationHelper.Serialize(Mappings.MapReceptIskalniFilter(new ReceptIskalniFilter { ZZZSIdPacienta = "444466666", DatumOd = new DateTime(2024, 3, 1) }));
            // Reading the serialised request back checks the query as it would travel.
            var poizvedba = SerializationHelper.Deserialize<PrescriptionQuery>(zahteva);
            Assert.Equal("444466666", poizvedba.idPacienta);
            Assert.True(poizvedba.datumOdSpecified);
            Assert.Equal(new DateTime(2024, 3, 1), poizvedba.datumOd);
            Assert.DoesNotContain("datumDo", zahteva);

            // Record 1 sets every optional field together with its Specified flag; record 2 has a
            // status text no enum value matches and no flags.
            poizvedba.record = new[]
            {
                new PrescriptionQueryRecordType { idPredpisa = "1", status = "VPripravi", konzultacija = PrescriptionQueryRecordTypeKonzultacija.N, konzultacijaSpecified = true, sistemskoSporocilo = PrescriptionQueryRecordTypeSistemskoSporocilo.R, sistemskoSporociloSpecified = true },
                new PrescriptionQueryRecordType { idPredpisa = "2", status = "neznan" }
            };
            var odgovor = SerializationHelper.Deserialize<PrescriptionQuery>(SerializationHelper.Serialize(poizvedba));

            var rezultat = Mappings.MapPrescriptionQuery2Response(odgovor);
            // MapPrescriptionQueryResponse keeps record order. In the typed mapping N becomes
            // Neodgovorjeno and R becomes Prebrano, while record 2 falls to S07StatusRecepta.Null
            // and the Brez values.
            Assert.Equal(new[] { "1", "2" }, Array.ConvertAll(Mappings.MapPrescriptionQueryResponse(odgovor), r => r.IdPredpisaZdravila));
            Assert.Equal(S07StatusRecepta.VPripravi, rezultat[0].Status);
            Assert.Equal(TipKonzultacije.Neodgovorjeno, rezultat[0].TipKonzultacije);
            Assert.Equal(TipSistemskegaSporocila.Prebrano, rezultat[0].TipSistemskegaSporocila);
            Assert.Equal(S07StatusRecepta.Null, rezultat[1].Status);
            Assert.Equal(TipKonzultacije.Brez, rezultat[1].TipKonzultacije);
            Assert.Equal(TipSistemskegaSporocila.Brez, rezultat[1].TipSistemskegaSporocila);
        }
    }
}
