/*
 * Builds fully populated prescription-package (PaketReceptov) and dispensing (IzdajaZdravila)
 * documents with fixed field values. The two top-level WithId methods assemble a document from
 * smaller factories for the patient, the doctor or pharmacist, the institution and the medicine
 * line items. Where a config element is passed, each non-empty string in it replaces the matching
 * default, and a null element leaves every default in place. No state is shared, so each call
 * returns new objects, and every timestamp is read from DateTime.Now at the moment of the call.
 */
using IKReceptiTest.Configuration;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using System;

namespace IKReceptiTest
{
    public static class TestData
    {
        /// <summary>
        /// The document date and each item's Datum read DateTime.Now separately, so they can differ
        /// by a few ticks. Both line items are ZeleniRecept and differ only in national code, name
        /// and patient instruction.
        /// </summary>
        public static PaketReceptov CreateTestPaketReceptovWithId(string id, InstitucijaConfigElement zd, UporabnikConfigElement zdravnik)
        {           
            var paketReceptov = new PaketReceptov();
            paketReceptov.Id = id;
            paketReceptov.TipDokumenta = S01TipDokumenta.PaketReceptov;
            paketReceptov.DatumDokumenta = DateTime.Now;
            // The patient's ZZZSId is fixed, and CreateTestIzdajaZdravilaWithId passes the same
            // value, so both document kinds refer to one patient identifier.
            paketReceptov.Pacient = CreateTestPacient("444466666", "Janez", "Novak");
            paketReceptov.Zdravnik = CreateTestZdravnik(zdravnik);
            paketReceptov.Institucija = CreateTestInstitucijaZD(zd);
            paketReceptov.PredpisanaZdravila = new PredpisanoZdravilo[]
            {
                CreateTestPredpisanoZdravilo(S02VrstaListine.ZeleniRecept,"046035","LEXILIUM","3x na dan 2 tableti po jedi"),
                CreateTestPredpisanoZdravilo(S02VrstaListine.ZeleniRecept,"008559","Aspirin","po potrebi neodvisno od hrane")                
            };
            return paketReceptov;
        }

        /// <summary>
        /// Only the ZZZS id and the two name parts come from the caller; every other field is
        /// fixed. DatumRojstva is today's date minus five years, so on a 29 February AddYears
        /// yields 28 February.
        /// </summary>
        public static Pacient CreateTestPacient(string zzzsId, string ime, string priimek)
        {
            return new Pacient
            {
                ZZZSId = zzzsId,
                Ime = ime,
                Priimek = priimek,
                Telefon = "+386 1 123-1212-12",
                Email = "janez.novak@test.com",
                EMSO = "0304963500646",
                DatumRojstva = DateTime.Now.Date.AddYears(-5),
                DrugiId = "424242EE33232",
                Novorojencek = false,
                Spol = S08Spol.Moski,
                SifraDrzave = "040",
                PodlagaZavarovanja = "999999",
                PZZSifraPolice = "1 sifra police",
                PZZSifraZavarovalnice = "2 sifra zavarovalnice",
                PZZSifraZavarovanja = "3 sifra zavarovanja",
                RegistrskaStevilkaNosilcaZavarovanja = "4 reg st nosilca",  
                Naslov = new Naslov
                {
                    Ulica="Cesta na klanec",
                    HisnaStevilka="1",
                    Posta = new Posta
                    {
                        Sifra = "1000",
                        Naziv = "Ljubljana"
                    },
                    Drzava = new Drzava
                    {
                        Sifra="705",
                        Naziv="Slovenija"
                    }
                },
            };
        }

        /// <summary>
        /// Starts from the parameterless defaults and overlays the config. An empty or null config
        /// string keeps the default, so the config can never clear a field to empty. VrstaZdravnika
        /// is never taken from config.
        /// </summary>
        public static Zdravnik CreateTestZdravnik(UporabnikConfigElement zdravnik)
        {
            Zdravnik z = CreateTestZdravnik();

            if (zdravnik != null)
            {
                // For example, a config with IdBPI "" and Ime "X" gives IdBPI "80000" from the
                // defaults and Ime "X".
                z.IdBPI = string.IsNullOrEmpty(zdravnik.IdBPI) ? z.IdBPI : zdravnik.IdBPI;
                z.Ime = string.IsNullOrEmpty(zdravnik.Ime) ? z.Ime : zdravnik.Ime;
                z.Priimek = string.IsNullOrEmpty(zdravnik.Priimek) ? z.Priimek : zdravnik.Priimek;
                z.Predpona = string.IsNullOrEmpty(zdravnik.Predpona) ? z.Predpona : zdravnik.Predpona;
                z.Pripona = string.IsNullOrEmpty(zdravnik.Pripona) ? z.Pripona : zdravnik.Pripona;
                z.Email = string.IsNullOrEmpty(zdravnik.Email) ? z.Email : zdravnik.Email;
                z.Telefon = string.IsNullOrEmpty(zdravnik.Telefon) ? z.Telefon : zdravnik.Telefon;
            }

            return z;
        }

        /// <summary>
        /// Pripona defaults to an empty string, which the overlay above treats as absent, so a
        /// config can only replace it with non-empty text.
        /// </summary>
        public static Zdravnik CreateTestZdravnik()
        {
            return new Zdravnik
            {
                IdBPI = "80000",
                Ime="Test",
                Priimek="Zdravnik",
                Predpona = "Prof. Dr.",
                Pripona = "",
                Email = "test.zdravnik@test.com",
                VrstaZdravnika = S04VrstaZdravnika.Null,
                Telefon = "+386 1 555 55 55"
            };
        }

        /// <summary>
        /// Same overlay rule as CreateTestZdravnik(UporabnikConfigElement). Farmacevt has no
        /// VrstaZdravnika set here.
        /// </summary>
        public static Farmacevt CreateTestFarmacevt(UporabnikConfigElement farmacevt)
        {
            Farmacevt f = CreateTestFarmacevt();
            if (farmacevt != null)
            {
                f.IdBPI = string.IsNullOrEmpty(farmacevt.IdBPI) ? f.IdBPI : farmacevt.IdBPI;
                f.Ime = string.IsNullOrEmpty(farmacevt.Ime) ? f.Ime : farmacevt.Ime;
                f.Priimek = string.IsNullOrEmpty(farmacevt.Priimek) ? f.Priimek : farmacevt.Priimek;
                f.Predpona = string.IsNullOrEmpty(farmacevt.Predpona) ? f.Predpona : farmacevt.Predpona;
                f.Pripona = string.IsNullOrEmpty(farmacevt.Pripona) ? f.Pripona : farmacevt.Pripona;
                f.Email = string.IsNullOrEmpty(farmacevt.Email) ? f.Email : farmacevt.Email;
                f.Telefon = string.IsNullOrEmpty(farmacevt.Telefon) ? f.Telefon : farmacevt.Telefon;
            }
            return f;
        }

        public static Farmacevt CreateTestFarmacevt()
        {
            return new Farmacevt
            {
                IdBPI = "80001",
                Ime = "Test",
                Priimek = "Farmacevt",
                Predpona = "Prof. Dr.",
                Pripona = "",
                Email = "test.farmacevt@test.com",
                Telefon = "+386 1 555 55 55"
            };
        }

        /// <summary>
        /// The default IdBPI "85000" is used only when the config gives no non-empty IdBPI.
        /// </summary>
        public static Institucija CreateTestInstitucijaZD(InstitucijaConfigElement institucija)
        {
            return CreateTestInstitucija(institucija, "85000");
        }

        /// <summary>
        /// Differs from CreateTestInstitucijaZD only in the default IdBPI "85001". Naziv and the
        /// address defaults are identical unless the config overrides them.
        /// </summary>
        public static Institucija CreateTestInstitucijaLekarna(InstitucijaConfigElement institucija)
        {
            return CreateTestInstitucija(institucija, "85001");
        }

        /// <summary>
        /// The nested assignments rely on CreateTestInstitucija(string) always creating Naslov and
        /// Naslov.Posta; without them they would throw NullReferenceException. Telefon,
        /// SpletnaStranURL, HisnaStevilka and Drzava are never overridden from config.
        /// </summary>
        public static Institucija CreateTestInstitucija(InstitucijaConfigElement institucija,string idBpi)
        {
            Institucija inst = CreateTestInstitucija(idBpi);

            if(institucija != null)
            {
                inst.IdBPI = string.IsNullOrEmpty(institucija.IdBPI) ? inst.IdBPI : institucija.IdBPI;
                inst.Naziv = string.IsNullOrEmpty(institucija.Naziv) ? inst.Naziv : institucija.Naziv;
                inst.KodaLokacije = string.IsNullOrEmpty(institucija.KodaLokacije) ? inst.KodaLokacije : institucija.KodaLokacije;
                inst.Naslov.Ulica = string.IsNullOrEmpty(institucija.Ulica) ? inst.Naslov.Ulica : institucija.Ulica;
                inst.Naslov.Posta.Sifra = string.IsNullOrEmpty(institucija.PostaSifra) ? inst.Naslov.Posta.Sifra : institucija.PostaSifra;
                inst.Naslov.Posta.Naziv = string.IsNullOrEmpty(institucija.PostaNaziv) ? inst.Naslov.Posta.Naziv : institucija.PostaNaziv;
            }

            return inst;
        }

        /// <summary>
        /// Builds a new address graph on each call, so overlays on one institution never affect
        /// another.
        /// </summary>
        public static Institucija CreateTestInstitucija(string idBpi)
        {
            return new Institucija
            {
                IdBPI = idBpi,
                Telefon = "+386 1 121-21-21",
                Naziv = "ZD Ljubljana",
                KodaLokacije = "1234",                
                SpletnaStranURL = "http://www.google.com",
                Naslov = new Naslov
                {
                    Ulica = "Stefanova ulica",
                    HisnaStevilka = "22",
                    Posta = new Posta
                    {
                        Sifra = "1000",
                        Naziv = "Ljubljana"
                    },
                    Drzava = new Drzava
                    {
                        Sifra = "705",
                        Naziv = "Slovenija"
                    }
                }
            };
        }

        /// <summary>
        /// Only the document type, national code, name and patient instruction vary; quantities,
        /// flags and enum choices are the same for every item. Zdravilo gets a pharmaceutical form
        /// name and code here, unlike the dispensed item.
        /// </summary>
        public static PredpisanoZdravilo CreateTestPredpisanoZdravilo(S02VrstaListine vrstaListine, string nacionalnaSifra, string poimenovanjeZdravila, string navodiloPacientu)
        {
            return new PredpisanoZdravilo
            {
                Zdravilo = new Zdravilo
                {
                    PoimenovanjeZdravila = poimenovanjeZdravila,
                    NacionalnaSifra = nacionalnaSifra,
                    FarmacevtskaOblikaNaziv = "kompozitna tableta",
                    FarmacevtskaOblikaKoda = 123
                },
                Datum = DateTime.Now,                
                InterakcijePreverjene=true,
                NacinDoplacila=S00NacinDoplacila.Null,
                NavodiloFarmacevtu="navodilo farmacevtu",
                NavodiloPacientu = navodiloPacientu,
                NeZamenjuj = true,
                NazivPotiUporabe = "peroralno",                
                Nujno = true,
                PredpisanaEnotaMere = "tableta",
                PredpisanaKolicinaZdravila = 223,
                PrekoracitevOdmerka = true,
                RazlogObravnave = S14RazlogObravnave.Null,
                TipKolicineZdravila = S05TipKolicineZdravila.PoOdmernihEnotah,
                SteviloOsnovnihEnot = "3",
                TipRecepta = S03TipRecepta.Neobnovljiv,
                SteviloPredpisanihPonovitev = 1,
                TipTerapije = S13TipTerapije.Akutna,
                VRokeZdravniku = true,
                VrstaListine = vrstaListine,
                LokalniId = "LOKALNI ID 123",
                TipPredpisa = S15TipPredpisa.LastniskoIme,
                Placnik = S16Placnik.Drugo,
                Frekvenca = 7
            };
        }

        /// <summary>
        /// IdPaketaReceptov and IdPredpisaZdravila link the dispensed item back to a package and a
        /// prescription. Only the name and national code of Zdravilo are set, so its other
        /// properties keep their type defaults. NacinIzdajeZdravila is Delno, with 4 units
        /// dispensed against a prescribed quantity of 223.
        /// </summary>
        public static IzdanoZdravilo CreateTestIzdanoZdravilo(string nacionalnaSifra, string poimenovanjeZdravila, string navodiloPacientu, string idPaketaReceptov, string idPredpisaZdravila)
        {
            return new IzdanoZdravilo
            {
                Zdravilo = new Zdravilo
                {
                    PoimenovanjeZdravila = poimenovanjeZdravila,
                    NacionalnaSifra = nacionalnaSifra,
                },
                IdPaketaReceptov = idPaketaReceptov,
                IdPredpisaZdravila = idPredpisaZdravila,
                Datum = DateTime.Now,
                InterakcijePreverjene = true,
                ObvestiloZdravniku = "obvestilo zdravniku",
                NavodiloPacientu = navodiloPacientu,
                NazivPotiUporabe = "peroralno",
                PredpisanaEnotaMere = "tableta",
                PredpisanaKolicinaZdravila = 223,
                TipKolicineZdravila = S05TipKolicineZdravila.PoOdmernihEnotah,
                SteviloOsnovnihEnot = "6",                
                IzdanaKolicinaZdravila = 4,
                NacinIzdajeZdravila = S12NacinIzdajeZdravila.Delno,
                TipPredpisa = S15TipPredpisa.LastniskoIme,
                ZamenjavaPredpisanegaZdravila = true,
                RazlogPresegaNPV = "razlog presega",
                LokalniId = "LOKALNI ID IZDAJE",  
                IzdajaBrezElektronskegaPredpisa = false
            };
        }

        /// <summary>
        /// The single dispensed item uses the same code, name and instruction as the first item of
        /// CreateTestPaketReceptovWithId, so given that package's ids it matches the prescribed
        /// item. The patient shares the package's ZZZSId, but the surname differs.
        /// </summary>
        public static IzdajaZdravila CreateTestIzdajaZdravilaWithId(string id, string idPaketaReceptov, string idPredpisaZdravila, InstitucijaConfigElement lekarna, UporabnikConfigElement farmacevt)
        {
            var izdajaZdravila = new IzdajaZdravila();
            izdajaZdravila.Id = id;
            izdajaZdravila.TipDokumenta = S01TipDokumenta.IzdajaZdravila;
            izdajaZdravila.DatumDokumenta = DateTime.Now;
            izdajaZdravila.Pacient = CreateTestPacient("444466666", "Janez", "Testni");
            izdajaZdravila.Farmacevt = CreateTestFarmacevt(farmacevt);
            izdajaZdravila.Institucija = CreateTestInstitucijaLekarna(lekarna);
            izdajaZdravila.IzdanaZdravila = new IzdanoZdravilo[]
            {
                CreateTestIzdanoZdravilo("046035","LEXILIUM","3x na dan 2 tableti po jedi", idPaketaReceptov,idPredpisaZdravila)
            };
            
            return izdajaZdravila;
        }

        public static IzdajaZdravila CreateTestIzdajaZdravilaWithId(string id, InstitucijaConfigElement institucija, UporabnikConfigElement farmacevt)
        {
            // Two fresh GUID strings stand in for the package and prescription ids, so the
            // dispensed item references ids that no package built here carries.
            return CreateTestIzdajaZdravilaWithId(id, Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), institucija, farmacevt);
        }
    }
}
