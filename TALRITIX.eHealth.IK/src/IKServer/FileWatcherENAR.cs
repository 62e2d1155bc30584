#region Using Directives

using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Remote;
using TALRITIX.eHealth.IK.Remote;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

#endregion Using Directives

namespace TALRITIX.eHealth.IK.IKServer
{
    // Class FileWatcherENAR
    public class FileWatcherENAR : IOperationsENAR
    {
        #region Private Fields

        /// <summary>
        /// All traffic to the integration server goes through files managed by this helper; one
        /// instance per client.
        /// </summary>
        private readonly FileSystemWatcherHelper fsWatcherHelper;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FileWatcherENAR" /> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public FileWatcherENAR(Konfiguracija.Konfiguracija settings)
        {
            // The settings decide where request and reply files are written and read.
            fsWatcherHelper = new FileSystemWatcherHelper(settings);
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Login
        /// </summary>
        /// <param name="b64EncodedCertPublicKey">Certifikat (javni del kljuca) v Base64 obliki, ki je uporabljen za dostop</param>
        /// <param name="virCertifikata">Tip certifikata</param>
        /// <param name="institucija">Institucija, v okviru katere se izvaja storitev</param>
        /// <returns>Odgovor</returns>
        public Odgovor Login(string b64EncodedCertPublicKey, S35VirCertifikata virCertifikata, Institucija institucija)
        {
            // Institucija is serialized on its own and nested as a string inside the Login
            // request, as the other complex arguments in this class are; the server must
            // deserialize it twice.
            string request = SerializationHelper.Serialize(new Login
            {
                b64EncodedCertPublicKey = b64EncodedCertPublicKey,
                virCertifikata = virCertifikata.GetValue(),
                institucija = SerializationHelper.Serialize(institucija),
                application = Model.Application.ENarocanje.GetValue()
            });

            var odgovor = RequestAndReply<Odgovor>(request);
            // The server signals a missing role as an error reply with exactly one message whose
            // code is "AddNewRole". Any other error, or that code among several messages, goes
            // back to the caller with no dialog.
            if (odgovor.Status == S11StatusOperacije.Napaka && odgovor.SeznamSporocil != null && odgovor.SeznamSporocil.Length == 1
                && odgovor.SeznamSporocil[0].Sifra == "AddNewRole")
            {
                // Blocks on a modal dialog, so Login must be called where a UI thread can show it.
                // The message text comes from the server.
                if (MessageBox.Show(odgovor.SeznamSporocil[0].Opis, "Nepooblaščen dostop",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // The Id field of this message carries a URL where the user can request the
                    // role, not a message identifier.
                    var url = odgovor.SeznamSporocil[0].Id;
                    // The URL comes from the reply file, so only absolute http or https addresses
                    // are opened. Without this check, Process.Start would run any file path or
                    // registered protocol handler it was given.
                    if (url != null && Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                        && (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp))
                    {
                        // Opens the address in the default browser. The returned Odgovor is still
                        // the error, so the caller must retry Login after the role has been
                        // granted.
                        Process.Start(uri.AbsoluteUri);
                    }
                }
            }

            // Returned unchanged whether or not the dialog was shown or the link opened.
            return odgovor;
        }

        /// <summary>
        /// Logout
        /// </summary>
        public Odgovor Logout()
        {
            string request = SerializationHelper.Serialize(new Logout()
            {
                application = Model.Application.ENarocanje.GetValue()
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// Configure
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public void Configure(string configuration)
        {
            // The configuration string is written as a request as it stands, unlike every other
            // call, which wraps its arguments in a serialized operation object. Its contents are
            // the caller's to form.
            Request(configuration);
        }

        /// <summary>
        /// Vrni institucijo
        /// </summary>
        /// <returns>Institucija</returns>
        public Institucija VrniInstitucijo()
        {
            string request = SerializationHelper.Serialize(new VrniInstitucijo()
            {
                application = Model.Application.ENarocanje.GetValue()
            });

            return RequestAndReply<Institucija>(request);
        }

        /// <summary>
        /// Vrni ID institucije
        /// </summary>
        /// <returns>ID institucije</returns>
        public string VrniIdBPI()
        {
            string request = SerializationHelper.Serialize(new VrniIdBPI()
            {
                application = Model.Application.ENarocanje.GetValue()
            });

            return RequestAndReply<string>(request);
        }

        /// <summary>
        /// Vrni ID uporabnika
        /// </summary>
        /// <returns>ID uporabnika</returns>
        public string VrniId()
        {
            string request = SerializationHelper.Serialize(new VrniId()
            {
                application = Model.Application.ENarocanje.GetValue()
            });

            return RequestAndReply<string>(request);
        }

        /// <summary>
        /// Vrni naziv uporabnika
        /// </summary>
        /// <returns>Naziv uporabnika</returns>
        public string VrniNaziv()
        {
            string request = SerializationHelper.Serialize(new VrniNaziv()
            {
                application = Model.Application.ENarocanje.GetValue()
            });

            return RequestAndReply<string>(request);
        }

        /// <summary>
        /// Is Farmacevt
        /// </summary>
        /// <returns>bool</returns>
        public bool IsFarmacevt()
        {
            string request = SerializationHelper.Serialize(new IsFarmacevt()
            {
                application = Model.Application.ENarocanje.GetValue()
            });

            // The role check arrives as a Reply whose Object is a bool; a timeout throws rather
            // than reporting "not a pharmacist".
            return RequestAndReply<Reply, bool>(request);
        }

        /// <summary>
        /// Is SestraAdministrator
        /// </summary>
        /// <returns>bool</returns>
        public bool IsSestraAdministrator()
        {
            string request = SerializationHelper.Serialize(new IsSestraAdministrator()
            {
                application = Model.Application.ENarocanje.GetValue()
            });

            // Same shape as IsFarmacevt: a timeout throws rather than returning false.
            return RequestAndReply<Reply, bool>(request);
        }

        /// <summary>
        /// Vrni vloge
        /// </summary>
        /// <returns>List<string></returns>
        public List<string> VrniVloge()
        {
            string request = SerializationHelper.Serialize(new VrniVloge()
            {
                application = Model.Application.ENarocanje.GetValue()
            });

            return RequestAndReply<List<string>>(request);
        }

        /// <summary>
        /// GetClientCertificatePublicKey
        /// </summary>
        /// <returns>string</returns>
        public string GetClientCertificatePublicKey()
        {
            string request = SerializationHelper.Serialize(new GetClientCertificatePublicKey()
            {
                application = Model.Application.ENarocanje.GetValue()
            });

            return RequestAndReply<string>(request);
        }

        /// <summary>
        /// Podpiše napotnico
        /// </summary>
        /// <param name="napotnica">Napotnica</param>
        /// <param name="ihIdentifikacija">Identifikacija IH</param>
        /// <returns>PodpisOdgovor></returns>
        public PodpisOdgovor PodpisNapotnice(string napotnica, Model.Napotnice.IHIdentifikacija ihIdentifikacija)
        {
            string request = SerializationHelper.Serialize(new PodpisNapotnice
            {
                napotnica = napotnica,
                ihIdentifikacija = SerializationHelper.Serialize(ihIdentifikacija),
            });

            // PodpisOdgovor is not Odgovor, so a timeout here throws instead of returning an error
            // status.
            return RequestAndReply<PodpisOdgovor>(request);
        }

        /// <summary>
        /// Vrni proste bloke termine
        /// </summary>
        /// <param name="regija">Regija <Regija> </param>
        /// <param name="sifraStoritve">Šifra storitve</param>
        /// <param name="stopnjaNujnosti">Stopnja nujnosti <StopnjaNujnosti> </param>
        /// <returns>VrniProsteBlokTermineOdgovor</returns>
        public VrniProsteBlokTermineOdgovor VrniProsteBlokTermine(S34Regija regija, string sifraStoritve, S22StopnjaNujnosti stopnjaNujnosti)
        {
            string request = SerializationHelper.Serialize(new vrniProsteBlokTermineOperation()
            {
                regija = regija.GetValue(),
                sifraStoritve = sifraStoritve,
                stopnjaNujnosti = stopnjaNujnosti.GetValue()
            });

            return RequestAndReply<VrniProsteBlokTermineOdgovor>(request);
        }

        /// <summary>
        /// Privlec termin
        /// </summary>
        /// <param name="sifraInstitucije">Šifra institucije</param>
        /// <param name="sifraStoritve">Šifra storitve</param>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="nujnost">Nujnost <StopnjaNujnosti> </param>
        /// <param name="zacetniDatum">Začetni datum</param>
        /// <param name="pacient">Pacient <Pacient> </param>
        /// <param name="diagnoza">Diagnoza</param>
        /// <param name="cas">Čas (opcijsko)</param>
        /// <param name="zaNavedenimCasom">Za navedenim časom (opcijsko)</param>
        /// <returns>PriklicTerminaOdgovor</returns>
        public PriklicTerminaOdgovor PriklicTermina(string sifraInstitucije, string sifraStoritve, string idNapotnice, S22StopnjaNujnosti nujnost, DateTime zacetniDatum, Pacient pacient, string diagnoza, string cas, bool? zaNavedenimCasom)
        {
            string request = SerializationHelper.Serialize(new priklicTerminaOperation()
            {
                sifraInstitucije = sifraInstitucije,
                sifraStoritve = sifraStoritve,
                idNapotnice = idNapotnice,
                nujnost = nujnost.GetValue(),
                zacetniDatum = zacetniDatum,
                pacient = SerializationHelper.Serialize(pacient),
                diagnoza = diagnoza,
                cas = cas,
                zaNavedenimCasom = zaNavedenimCasom
            });

            return RequestAndReply<PriklicTerminaOdgovor>(request);
        }

        /// <summary>
        /// Rezervira termin
        /// </summary>
        /// <param name="prostiTermin">Prosti termin <ProstiTermin> </param>
        /// <param name="pacient">Pacient <Pacient> </param>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="diagnoza">Diagnoza</param>
        /// <param name="kontrolniPregled">Kontrolni pregled</param>
        /// <param name="zahtevaPacienta">Zahteva pacienta</param>
        /// <param name="medicinskoPogojeno">Medicinsko pogojeno</param>
        /// <param name="datumRezervacije">Datum rezervacije</param>
        /// <param name="zeliDolocenegaZdravnika">Želi določenega zdravnika</param>
        /// <param name="seznanjenOstaliTermini">Seznanjeno o ostalih terminih</param>
        /// <returns>RezervirajTerminOdgovor</returns>
        public RezervirajTerminOdgovor RezervirajTermin(Model.Napotnice.ProstiTermin prostiTermin, Pacient pacient, string idNapotnice, string diagnoza, bool kontrolniPregled, S38ZeljePacienta zahtevaPacienta, S39MedicinskoPogojeno medicinskoPogojeno, DateTime datumRezervacije, bool zeliDolocenegaZdravnika, bool seznanjenOstaliTermini)
        {
            string request = SerializationHelper.Serialize(new rezervirajTerminOperation()
            {
                prostiTermin = SerializationHelper.Serialize(prostiTermin),
                pacient = SerializationHelper.Serialize(pacient),
                idNapotnice = idNapotnice,
                diagnoza = diagnoza,
                kontrolniPregled = kontrolniPregled,
                zahtevaPacienta = zahtevaPacienta.GetValue(),
                medicinskoPogojeno = medicinskoPogojeno.GetValue(),
                datumRezervacije = datumRezervacije,
                zeliDolocenegaZdravnika = zeliDolocenegaZdravnika,
                seznanjenOstaliTermini = seznanjenOstaliTermini
            });

            return RequestAndReply<RezervirajTerminOdgovor>(request);
        }

        /// <summary>
        /// Razveljavi termin
        /// </summary>
        /// <param name="rezerviranTermin">Rezerviran termin <RezerviranTermin> </param>
        /// <param name="razlogSifra">Šifra razloga <RazlogRazveljavitveNarocila> </param>
        /// <param name="razlogOpis">Opis razloga</param>
        /// <returns>Odgovor</returns>
        public Odgovor RazveljaviTermin(Model.Napotnice.RezerviranTermin rezerviranTermin, S37RazlogRazveljavitveNarocila razlogSifra, string razlogOpis)
        {
            string request = SerializationHelper.Serialize(new razveljaviTerminOperation()
            {
                rezerviranTermin = SerializationHelper.Serialize(rezerviranTermin),
                razlogSifra = razlogSifra.GetValue(),
                razlogOpis = razlogOpis
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// Ustvari obisk na napotnici
        /// </summary>
        /// <param name="rezerviranTermin">Rezerviran termin <RezerviranTermin> </param>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="diagnoza">Diagnoza</param>
        /// <param name="kontrolniPregled">Kontrolni pregled</param>
        /// <param name="zahtevaPacienta">Zahteva pacienta</param>
        /// <param name="medicinskoPogojeno">Medicinsko pogojeno</param>
        /// <param name="zeliDolocenegaZdravnika">Želi določenega zdravnika</param>
        /// <param name="seznanjenOstaliTermini">Seznanjeno o ostalih terminih</param>
        /// <returns>Odgovor</returns>
        public Odgovor UstvariObiskNaNapotnici(Model.Napotnice.RezerviranTermin rezerviranTermin, string idNapotnice, string diagnoza, bool kontrolniPregled, S38ZeljePacienta zahtevaPacienta, S39MedicinskoPogojeno medicinskoPogojeno, bool zeliDolocenegaZdravnika, bool seznanjenOstaliTermini, bool? terminPoPotekuZakonskihRokov)
        {
            string request = SerializationHelper.Serialize(new ustvariObiskNaNapotniciOperation()
            {
                rezerviranTermin = SerializationHelper.Serialize(rezerviranTermin),
                idNapotnice = idNapotnice,
                diagnoza = diagnoza,
                kontrolniPregled = kontrolniPregled,
                zahtevaPacienta = zahtevaPacienta.GetValue(),
                medicinskoPogojeno = medicinskoPogojeno.GetValue(),
                zeliDolocenegaZdravnika = zeliDolocenegaZdravnika,
                seznanjenOstaliTermini = seznanjenOstaliTermini,
                terminPoPotekuZakonskihRokov = terminPoPotekuZakonskihRokov
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// Prestavi termin
        /// </summary>
        /// <param name="rezerviranTermin">Rezerviran termin <RezerviranTermin> </param>
        /// <param name="novDatum">Nov datum</param>
        /// <param name="tipTermina">Tip termina</param>
        /// <returns>Odgovor</returns>
        public Odgovor PrestaviTermin(Model.Napotnice.RezerviranTermin rezerviranTermin, DateTime novDatum, string tipTermina)
        {
            string request = SerializationHelper.Serialize(new prestaviTerminOperation()
            {
                rezerviranTermin = SerializationHelper.Serialize(rezerviranTermin),
                novDatum = novDatum,
                tipTermina = tipTermina
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// Prestavi termin
        /// </summary>
        /// <param name="rezerviranTermin">Trenutni rezerviran termin <RezerviranTermin> </param>
        /// <param name="novRezerviranTermin">Novi rezerviran termin <RezerviranTermin> </param>
        /// <param name="zahtevaPacienta">Zahteva pacienta</param>
        /// <param name="medicinskoPogojeno">Medicinsko pogojeno</param>
        /// <returns>Odgovor</returns>
        public Odgovor PrestaviTerminV2(Model.Napotnice.RezerviranTermin rezerviranTermin, Model.Napotnice.RezerviranTermin novRezerviranTermin, S38ZeljePacienta zahtevaPacienta, S39MedicinskoPogojeno medicinskoPogojeno)
        {
            string request = SerializationHelper.Serialize(new prestaviTerminV2Operation()
            {
                rezerviranTermin = SerializationHelper.Serialize(rezerviranTermin),
                novRezerviranTermin = SerializationHelper.Serialize(novRezerviranTermin),
                zahtevaPacienta = zahtevaPacienta.GetValue(),
                medicinskoPogojeno = medicinskoPogojeno.GetValue()
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// Razveljavi obisk na napotnici
        /// </summary>
        /// <param name="rezerviranTermin">Rezerviran termin <RezerviranTermin> </param>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="razveljavitelj">Razveljavitelj</param>
        /// <param name="razlogSifra">Šifra razloga <RazlogRazveljavitveNarocila> </param>
        /// <param name="razlogOpis">Opis razloga</param>
        /// <returns>Odgovor</returns>
        public Odgovor RazveljaviObiskNaNapotnici(Model.Napotnice.RezerviranTermin rezerviranTermin, string idNapotnice, string razveljavitelj, S37RazlogRazveljavitveNarocila razlogSifra, string razlogOpis)
        {
            string request = SerializationHelper.Serialize(new razveljaviObiskNaNapotniciOperation()
            {
                rezerviranTermin = SerializationHelper.Serialize(rezerviranTermin),
                idNapotnice = idNapotnice,
                razveljavitelj = razveljavitelj,
                razlogSifra = razlogSifra.GetValue(),
                razlogOpis = razlogOpis
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// Porabi napotnico
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="zdravnikIzvajalecId">Zdravnik, ki je izvedel zadnji obisk na napotnici</param>
        /// <param name="datumIzvedbe">Datum izvedbe obiska</param>
        /// <param name="sifraStoritve">Šifra storitve, ki se beleži v čakalnici</param>
        /// <param name="datumNaslKontrolnegaPregleda">Določen čas kontrolnega pregleda za naslednji obisk</param>
        /// <param name="datumNaslKontrolnegaPregledaDolocen">določen datum naslednjega kontrolnega pregleda</param>
        /// <param name="brezNaslKontrolnegaPregleda">določen ali brez naslednjega kontrolnega pregleda</param>
        /// <param name="zacetekZdravljenja">Začetek zdravljenja</param>
        /// <returns>Odgovor</returns>
        public Odgovor NapotnicaPorabljena(string idNapotnice, string zdravnikIzvajalecId, DateTime datumIzvedbe, string sifraStoritve, DateTime datumNaslKontrolnegaPregleda, bool datumNaslKontrolnegaPregledaDolocen, bool brezNaslKontrolnegaPregleda, bool zacetekZdravljenja)
        {
            string request = SerializationHelper.Serialize(new napotnicaPorabljenaOperation()
            {
                idNapotnice = idNapotnice,
                zdravnikIzvajalecId = zdravnikIzvajalecId,
                datumIzvedbe = datumIzvedbe,
                sifraStoritve = sifraStoritve,
                datumNaslKontrolnegaPregleda = datumNaslKontrolnegaPregleda,
                datumNaslKontrolnegaPregledaDolocen = datumNaslKontrolnegaPregledaDolocen,
                brezNaslKontrolnegaPregleda = brezNaslKontrolnegaPregleda,
                zacetekZdravljenja = zacetekZdravljenja
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// Razveljavi porabo napotnice
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="razveljavitelj">Razveljavitelj</param>
        /// <returns>Odgovor</returns>
        public Odgovor RazveljaviPoraboNapotnice(string idNapotnice, string razveljavitelj)
        {
            string request = SerializationHelper.Serialize(new razveljaviPoraboNapotniceOperation()
            {
                idNapotnice = idNapotnice,
                razveljavitelj = razveljavitelj
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// Sprejem pacienta na napotnico
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="izvajalec">Izvajalec <Izvajalec> </param>
        /// <param name="datumSprejema">Datum sprejema</param>
        /// <returns>Odgovor</returns>
        public Odgovor SprejemPacientaNaNapotnico(string idNapotnice, Model.Napotnice.Izvajalec izvajalec, DateTime datumSprejema)
        {
            string request = SerializationHelper.Serialize(new sprejemPacientaNaNapotnicoOperation()
            {
                idNapotnice = idNapotnice,
                izvajalec = SerializationHelper.Serialize(izvajalec),
                datumSprejema = datumSprejema
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// Razveljavi sprejem pacienta na napotnico
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="razveljavitelj">Razveljavitelj</param>
        /// <returns>Odgovor</returns>
        public Odgovor RazveljaviSprejemPacientaNaNapotnico(string idNapotnice, string razveljavitelj)
        {
            string request = SerializationHelper.Serialize(new razveljaviSprejemPacientaNaNapotnicoOperation()
            {
                idNapotnice = idNapotnice,
                razveljavitelj = razveljavitelj
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// Oddaj prilogo na napotnici
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="priloga">Priloga</param>
        /// <param name="datumNastanka">Datum nastanka</param>
        /// <param name="metadataClassCode">Koda vrste dokumenta</param>
        /// <param name="metadataTypeCode">Koda vsebinskega tipa dokumenta</param>
        /// <param name="naslov">Naslov</param>
        /// <returns>OddajaPrilogeOdgovor</returns>
        public OddajaPrilogeOdgovor OddajPrilogoNapotnice(string idNapotnice, byte[] priloga, DateTime datumNastanka, string metadataClassCode, string metadataTypeCode, string naslov)
        {
            string request = SerializationHelper.Serialize(new oddajPrilogoNapotniceOperation()
            {
                idNapotnice = idNapotnice,
                priloga = priloga,
                datumNastanka = datumNastanka,
                metadataClassCode = metadataClassCode,
                metadataTypeCode = metadataTypeCode,
                naslov = naslov
            });

            // Attachment bytes go inside the request file, so file size grows with the attachment;
            // a timeout throws because the reply type is OddajaPrilogeOdgovor.
            return RequestAndReply<OddajaPrilogeOdgovor>(request);
        }

        /// <summary>
        /// Popravi prilogo na napotnici
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="priloga">Priloga</param>
        /// <param name="datumNastanka">Datum nastanka</param>
        /// <param name="metadataClassCode">Koda vrste dokumenta</param>
        /// <param name="metadataTypeCode">Koda vsebinskega tipa dokumenta</param>
        /// <param name="naslov">Naslov</param>
        /// <param name="ihIdentifikacija">Identifikacija IH <IHIdentifikacija> </param>
        /// <param name="razlogZaSpremembo">Razlog za spremembo</param>
        /// <returns>OddajaPrilogeOdgovor</returns>
        public OddajaPrilogeOdgovor PopraviPrilogoNapotnice(string idNapotnice, byte[] priloga, DateTime datumNastanka, string metadataClassCode, string metadataTypeCode, string naslov, Model.Napotnice.IHIdentifikacija ihIdentifikacija, string razlogZaSpremembo)
        {
            string request = SerializationHelper.Serialize(new popraviPrilogoNapotniceOperation()
            {
                idNapotnice = idNapotnice,
                priloga = priloga,
                datumNastanka = datumNastanka,
                metadataClassCode = metadataClassCode,
                metadataTypeCode = metadataTypeCode,
                naslov = naslov,
                ihIdentifikacija = SerializationHelper.Serialize(ihIdentifikacija),
                razlogZaSpremembo = razlogZaSpremembo
            });

            return RequestAndReply<OddajaPrilogeOdgovor>(request);
        }

        /// <summary>
        /// Briši prilogo napotnice
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="ihIdentifikacija">Identifikacija IH <IHIdentifikacija> </param>
        /// <param name="razlogZaBrisanje">Razlog za brisanje</param>
        /// <returns>Odgovor</returns>
        public Odgovor BrisiPrilogoNapotnice(string idNapotnice, Model.Napotnice.IHIdentifikacija ihIdentifikacija, string razlogZaBrisanje)
        {
            string request = SerializationHelper.Serialize(new brisiPrilogoNapotniceOperation()
            {
                idNapotnice = idNapotnice,
                ihIdentifikacija = SerializationHelper.Serialize(ihIdentifikacija),
                razlogZaBrisanje = razlogZaBrisanje
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// Vrni pripeto prilogo napotnice
        /// </summary>
        /// <param name="ihIdentifikacija">Identifikacija IH <IHIdentifikacija> </param>
        /// <param name="idNapotnice">ID napotnice (opcijsko)</param>
        /// <returns>VrniPrilogoOdgovor</returns>
        public VrniPrilogoOdgovor VrniPrilogoNapotnice(Model.Napotnice.IHIdentifikacija ihIdentifikacija, string idNapotnice)
        {
            // idNapotnice may be null; the attachment is identified by ihIdentifikacija.
            string request = SerializationHelper.Serialize(new vrniPrilogoNapotniceOperation()
            {
                ihIdentifikacija = SerializationHelper.Serialize(ihIdentifikacija),
                idNapotnice = idNapotnice
            });

            return RequestAndReply<VrniPrilogoOdgovor>(request);
        }

        /// <summary>
        /// Vrni vse prilogov napotnice
        /// </summary>
        /// <param name="idNapotnice">ID napotnice (opcijsko)</param>
        /// <returns>VrniVsePrilogeOdgovor</returns>
        public VrniVsePrilogeOdgovor VrniVsePrilogeNapotnice(string idNapotnice)
        {
            string request = SerializationHelper.Serialize(new vrniVsePrilogeNapotniceOperation()
            {
                idNapotnice = idNapotnice
            });

            return RequestAndReply<VrniVsePrilogeOdgovor>(request);
        }

        /// <summary>
        /// Vizualizacija napotnice
        /// </summary>
        /// <param name="napotnica">Napotnica</param>
        /// <param name="tipVizualizacije">Tip vizualizacije <OperacijeNapotnica> </param>
        /// <returns>VizualizacijaOdgovor</returns>
        public VizualizacijaOdgovor VizualizacijaNapotnice(string napotnica, Model.Napotnice.OperacijeNapotnica tipVizualizacije)
        {
            string request = SerializationHelper.Serialize(new vizualizacijaNapotniceOperation()
            {
                napotnica = napotnica,
                tipVizualizacije = tipVizualizacije.GetValue()
            });

            return RequestAndReply<VizualizacijaOdgovor>(request);
        }

        /// <summary>
        /// Preveri smernico za napotitev na storitve
        /// </summary>
        /// <param name="sifraStoritve">Šifra storitve</param>
        /// <returns>PreveriSmerniceZaStoritevOdgovor</returns>
        public PreveriSmerniceZaStoritevOdgovor PreveriSmerniceZaStoritev(string sifraStoritve)
        {
            string request = SerializationHelper.Serialize(new preveriSmerniceZaStoritevOperation()
            {
                sifraStoritve = sifraStoritve
            });

            return RequestAndReply<PreveriSmerniceZaStoritevOdgovor>(request);
        }

        /// <summary>
        /// Vrni napotnico
        /// </summary>
        /// <param name="napotnicaId">Napotnica ID</param>
        /// <param name="vrniPodpis">Vrni napotnico s podpisom</param>
        /// <returns>VrniNapotnicoOdgovor</returns>
        public VrniNapotnicoOdgovor VrniNapotnico(string napotnicaId, bool vrniPodpis)
        {
            string request = SerializationHelper.Serialize(new vrniNapotnicoOperation()
            {
                napotnicaId = napotnicaId,
                vrniPodpis = vrniPodpis
            });

            return RequestAndReply<VrniNapotnicoOdgovor>(request);
        }

        /// <summary>
        /// Turns the status enums into their string codes for the request. A null or empty array
        /// gives an empty array, never null, so the serialized request always has a statusi
        /// element.
        /// </summary>
        private string[] StatusiArrayToStringArray(S26StatusNapotnice[] statusi)
        {
            var stringStatusi = new List<string>();

            if (statusi == null || statusi.Length < 1)
            {
                return stringStatusi.ToArray();
            }

            foreach (var status in statusi)
            {
                stringStatusi.Add(status.GetValue());
            }

            return stringStatusi.ToArray();
        }

        /// <summary>
        /// Vrni seznam napotnic
        /// </summary>
        /// <param name="pacientZZZSId">ZZZS ID pacienta</param>
        /// <param name="zdravnikId">Zdravniko ID</param>
        /// <param name="datumOd">Datum od</param>
        /// <param name="datumOdIzbran"><paramref name="datumOd" /> izbran (Če je datum od izbran)</param>
        /// <param name="datumDo">Datum do</param>
        /// <param name="datumDoIzbran"><paramref name="datumDo" /> izbran (Če je datum do izbran)</param>
        /// <param name="statusi">Statusi <StatusNapotnice> </param>
        /// <returns>VrniSeznamNapotnicOdgovor</returns>
        public VrniSeznamNapotnicOdgovor VrniSeznamNapotnic(string pacientZZZSId, string zdravnikId, DateTime datumOd, bool datumOdIzbran, DateTime datumDo, bool datumDoIzbran, S26StatusNapotnice[] statusi)
        {
            // Converted before serializing because the operation object carries string codes, not
            // enum values.
            string[] statusiStringArray = StatusiArrayToStringArray(statusi);

            string request = SerializationHelper.Serialize(new vrniSeznamNapotnicOperation()
            {
                pacientZZZSId = pacientZZZSId,
                zdravnikId = zdravnikId,
                datumOd = datumOd,
                datumOdIzbran = datumOdIzbran,
                datumDo = datumDo,
                datumDoIzbran = datumDoIzbran,
                statusi = statusiStringArray
            });

            return RequestAndReply<VrniSeznamNapotnicOdgovor>(request);
        }

        /// <summary>
        /// Vrni podrobnosti termina
        /// </summary>
        /// <param name="idTermina">ID termina</param>
        /// <returns>VrniRezerviranTerminOdgovor</returns>
        public VrniRezerviranTerminOdgovor VrniRezerviranTermin(string idTermina)
        {
            string request = SerializationHelper.Serialize(new vrniRezerviranTerminOperation()
            {
                idTermina = idTermina
            });

            return RequestAndReply<VrniRezerviranTerminOdgovor>(request);
        }

        /// <summary>
        /// Vrni rezervirane termine pacienta
        /// </summary>
        /// <param name="pacientZZZSId">ZZZS ID pacienta</param>
        /// <param name="sifraStoritve">Šifra storitve (opcijsko)</param>
        /// <param name="vrniSprejeteTermine">Vrni sprejete termine</param>
        /// <returns>VrniRezerviraneTerminePacientaOdgovor</returns>
        public VrniRezerviraneTerminePacientaOdgovor VrniRezerviraneTerminePacienta(string pacientZZZSId, string sifraStoritve, bool vrniSprejeteTermine)
        {
            string request = SerializationHelper.Serialize(new vrniRezerviraneTerminePacientaOperation()
            {
                pacientZZZSId = pacientZZZSId,
                sifraStoritve = sifraStoritve,
                vrniSprejeteTermine = vrniSprejeteTermine
            });

            return RequestAndReply<VrniRezerviraneTerminePacientaOdgovor>(request);
        }

        /// <summary>
        /// Set ReturnSignature
        /// </summary>
        /// <param name="vrniPodpis">vrniPodpis</param>
        public void SetReturnSignature( bool vrniPodpis)
        {
            string request = SerializationHelper.Serialize(new SetReturnSignature()
            {
                vrniPodpis = vrniPodpis
            });

            // Sent without waiting, so the caller gets no confirmation that the signature setting
            // took effect before the next request.
            Request(request);
        }

        /// <summary>
        /// queryDocumentById
        /// </summary>
        /// <param name="queryRequest">queryRequest</param>
        public string queryDocumentById(string queryRequest)
        {
            string request = SerializationHelper.Serialize(new queryDocumentById()
            {
                queryRequest = queryRequest
            });

            return RequestAndReply<string>(request);
        }

        /// <summary>
        /// cancelReferralOperation
        /// </summary>
        /// <param name="cancelReferralRequest">cancelReferralRequest</param>
        public OddajaDokumentaOdgovor cancelReferralOperation(CancelReferralRequest cancelReferralRequest)
        {
            string request = SerializationHelper.Serialize(new cancelReferralOperation()
            {
                cancelReferralOperationRequest = SerializationHelper.Serialize(cancelReferralRequest)
            });

            return RequestAndReply<OddajaDokumentaOdgovor>(request);
        }

        /// <summary>
        /// cancelReferralWithSignOperation
        /// </summary>
        /// <param name="cancelReferralRequest">cancelReferralRequest</param>
        public RazveljaviDokumentV2Odgovor cancelReferralWithSignOperation(CancelReferralRequest cancelReferralRequest, string documentXML, string referralXML)
        {
            string request = SerializationHelper.Serialize(new cancelReferralWithSignOperation()
            {
                cancelReferralWithSignOperationRequest = SerializationHelper.Serialize(cancelReferralRequest),
                documentXML = documentXML,
                referralXML = referralXML
            });

            return RequestAndReply<RazveljaviDokumentV2Odgovor>(request);
        }

        /// <summary>
        /// updateReferralOperation
        /// </summary>
        /// <param name="updateReferralRequest">updateReferralRequest</param>
        public PopraviDokumentOdgovor updateReferralOperation(UpdateReferralRequest updateReferralRequest, string documentXML)
        {
            string request = SerializationHelper.Serialize(new updateReferralOperation()
            {
                updateReferralOperationRequest = SerializationHelper.Serialize(updateReferralRequest),
                documentXML = documentXML
            });

            return RequestAndReply<PopraviDokumentOdgovor>(request);
        }

        /// <summary>
        /// updateReferralWithSignOperation
        /// </summary>
        /// <param name="updateReferralRequest">updateReferralRequest</param>
        public PopraviDokumentV2Odgovor updateReferralWithSignOperation(UpdateReferralRequest updateReferralRequest, string documentXML, string referralXML)
        {
            string request = SerializationHelper.Serialize(new updateReferralWithSignOperation()
            {
                updateReferralWithSignOperationRequest = SerializationHelper.Serialize(updateReferralRequest),
                documentXML = documentXML,
                referralXML = referralXML
            });

            return RequestAndReply<PopraviDokumentV2Odgovor>(request);
        }

        /// <summary>
        /// createReferralOperation
        /// </summary>
        /// <param name="createReferralRequest">createReferralRequest</param>
        public UstvariDokumentOdgovor createReferralOperation(CreateReferralRequest createReferralRequest, string documentXML, string referralXML)
        {
            string request = SerializationHelper.Serialize(new createReferralOperation()
            {
                createReferralOperationRequest = SerializationHelper.Serialize(createReferralRequest),
                documentXML = documentXML,
                referralXML = referralXML
            });

            return RequestAndReply<UstvariDokumentOdgovor>(request);
        }

        /// <summary>
        /// signReferralOperation
        /// </summary>
        /// <param name="signReferralRequest">Sign Document RequesT</param>
        /// <param name="podpis">podpis</param>
        public PodpisiDokumentOdgovor signReferralOperation(SignDocumentRequest signReferralRequest, string podpis)
        {
            string request = SerializationHelper.Serialize(new signReferralOperation()
            {
                signReferralOperationRequest = SerializationHelper.Serialize(signReferralRequest),
                podpis = podpis
            });

            return RequestAndReply<PodpisiDokumentOdgovor>(request);
        }

        #region Receptni Servisi

        /// <summary>
        /// Creates unsigned preparation document for new Prescription
        /// </summary>
        /// <param name="preparePrescriptionRequest">The preparation prescription request.</param>
        /// <returns>
        /// Unsigned preparation document for new Prescription
        /// </returns>
        public CDAWrapper preparePrescriptionOperation(string preparePrescriptionRequest)
        {
            string request = SerializationHelper.Serialize(new preparePrescriptionOperation()
            {
                preparePrescriptionRequest = preparePrescriptionRequest
            });

            // CDAWrapper is a class, so a missing reply throws; only Odgovor-typed calls turn a
            // timeout into a status.
            return RequestAndReply<CDAWrapper>(request);
        }

        /// <summary>
        /// Preparation document for new dispense
        /// </summary>
        /// <param name="prepareDispenseRequest">The prepare dispense request.</param>
        /// <returns>
        /// Preparation document for new dispense
        /// </returns>
        public CDAWrapper prepareDispenseOperation(string prepareDispenseRequest)
        {
            string request = SerializationHelper.Serialize(new prepareDispenseOperation()
            {
                prepareDispenseRequest = prepareDispenseRequest
            });

            return RequestAndReply<CDAWrapper>(request);
        }

        /// <summary>
        /// Generate signed Prescription document
        /// </summary>
        /// <param name="prescribeWithSignatureRequest">The prescribe with signature request.</param>
        /// <returns>
        /// Signed Prescription document
        /// </returns>
        public string prescribeWithSignatureOperation(DocWithSignatureParamsType prescribeWithSignatureRequest)
        {
            string request = SerializationHelper.Serialize(new prescribeWithSignatureOperation()
            {
                prescribeWithSignatureRequest = SerializationHelper.Serialize(prescribeWithSignatureRequest)
            });

            // The signed document comes back as a string; a timeout throws rather than returning
            // null.
            return RequestAndReply<string>(request);
        }

        /// <summary>
        /// Generate signed Dispense document
        /// </summary>
        /// <param name="dispenseWithSignatureRequest">The dispense with signature request.</param>
        /// <returns>
        /// Signed Dispense document
        /// </returns>
        public string dispenseWithSignatureOperation(DocWithSignatureParamsType dispenseWithSignatureRequest)
        {
            string request = SerializationHelper.Serialize(new dispenseWithSignatureOperation()
            {
                dispenseWithSignatureRequest = SerializationHelper.Serialize(dispenseWithSignatureRequest)
            });

            return RequestAndReply<string>(request);
        }
        #endregion Receptni Servisi

        #region Query Service

        /// <summary>
        /// Vrne xml s vsebino rezpozne glave skupaj z objekti
        /// v okviru receptnega pravilnika.
        /// </summary>
        /// <param name="queryRequest">The query request.</param>
        /// <returns></returns>
        public string customQuery(string queryRequest)
        {
            string request = SerializationHelper.Serialize(new customQuery()
            {
                queryRequest = queryRequest
            });

            return RequestAndReply<string>(request);
        }

        /// <summary>
        /// Queries the dispense by identifier.
        /// Glava vrnjenega dokumenta vsebuje parametre nastavljene
        /// na vhodu v metodo in parameter ClassCode s statično
        /// vrednostjo „Dispense“.
        /// </summary>
        /// <param name="queryRequest">The query request.</param>
        /// <returns></returns>
        public QueryService.PrescriptionInfo queryDispenseById(string queryRequest)
        {
            string request = SerializationHelper.Serialize(new queryDispenseById()
            {
                queryRequest = queryRequest
            });

            return RequestAndReply<QueryService.PrescriptionInfo>(request);
        }

        /// <summary>
        /// Queries the dispense by item identifier.
        /// Glava vrnjenega dokumenta vsebuje parametre nastavljene
        /// na vhodu v metodo in parameter ClassCode s statično
        /// vrednostjo „Dispense“.
        /// </summary>
        /// <param name="queryRequest">The query request.</param>
        /// <returns></returns>
        public QueryService.PrescriptionInfo queryDispenseByItemId(string queryRequest)
        {
            string request = SerializationHelper.Serialize(new queryDispenseByItemId()
            {
                queryRequest = queryRequest
            });

            return RequestAndReply<QueryService.PrescriptionInfo>(request);
        }

        /// <summary>
        /// Queries the prescription by generated identifier.
        /// Glava vrnjenega dokumenta vsebuje parametre nastavljene
        /// na vhodu v metodo in parameter ClassCode s statično
        /// vrednostjo „Prescription“.
        /// </summary>
        /// <param name="queryRequest">The query request.</param>
        /// <returns></returns>
        public QueryService.PrescriptionInfo queryPrescriptionByGeneratedId(string queryRequest)
        {
            string request = SerializationHelper.Serialize(new queryPrescriptionByGeneratedId()
            {
                queryRequest = queryRequest
            });

            return RequestAndReply<QueryService.PrescriptionInfo>(request);
        }

        /// <summary>
        /// Queries the prescription by identifier.
        /// </summary>
        /// <param name="queryRequest">The query request.</param>
        /// <returns></returns>
        public QueryService.PrescriptionInfo queryPrescriptionById(string queryRequest)
        {
            string request = SerializationHelper.Serialize(new queryPrescriptionById()
            {
                queryRequest = queryRequest
            });

            return RequestAndReply<QueryService.PrescriptionInfo>(request);
        }

        /// <summary>
        /// Queries the prescription by item identifier.
        /// </summary>
        /// <param name="queryRequest">The query request.</param>
        /// <returns></returns>
        public QueryService.PrescriptionInfo queryPrescriptionByItemId(string queryRequest)
        {
            string request = SerializationHelper.Serialize(new queryPrescriptionByItemId()
            {
                queryRequest = queryRequest
            });

            return RequestAndReply<QueryService.PrescriptionInfo>(request);
        }
        #endregion Query Service

        /// <summary>
        ///  Ping for IK server
        ///  Throw connection errors if there is no connection to //ik or
        ///  prazen Odgovor, ce je connection z //ik vzpostavljen
        /// </summary>
        /// <returns>Odogvor</returns>
        public Odgovor pingIKServer()
        {
            // No application tag; the reply shows whether the integration server can reach the
            // remote side. Because the return type is Odgovor, a file timeout comes back as the
            // "RemoteFileTimeout" error, not as an exception.
            string request = SerializationHelper.Serialize(new pingIKServer());

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        ///  Ping
        ///  Vrne "OK"
        /// </summary>
        /// <returns>string</returns>
        public string ping()
        {
            // Answers from the local integration server only. With a string result, a file timeout
            // throws.
            string request = SerializationHelper.Serialize(new ping());

            return RequestAndReply<string>(request);
        }

        /// <summary>
        /// Podpiši paket receptov
        /// </summary>
        /// <param name="paketReceptov">XML paketa receptov</param>
        /// <returns>Odgovor</returns>
        public PodpisOdgovor PodpisPaketaReceptov(string paketReceptov)
        {
            string request = SerializationHelper.Serialize(new PodpisPaketaReceptov
            {
                paketReceptov = paketReceptov
            });

            return RequestAndReply<PodpisOdgovor>(request);
        }

        /// <summary>
        /// Podpiši razveljavitev paketa receptov
        /// </summary>
        /// <param name="paketReceptov">XML paketa receptov</param>
        /// <returns>Odgovor</returns>
        public PodpisOdgovor PodpisRazveljavitvePaketaReceptov(string paketReceptov)
        {
            string request = SerializationHelper.Serialize(new PodpisRazveljavitvePaketaReceptov
            {
                paketReceptov = paketReceptov
            });

            return RequestAndReply<PodpisOdgovor>(request);
        }

        /// <summary>
        /// PodpisZavrnitvePaketaReceptov
        /// </summary>
        /// <param name="paketReceptov">XML paketa receptov</param>
        /// <returns>Odgovor</returns>
        public PodpisOdgovor PodpisZavrnitvePaketaReceptov(string paketReceptov)
        {
            string request = SerializationHelper.Serialize(new PodpisZavrnitvePaketaReceptov
            {
                paketReceptov = paketReceptov
            });

            return RequestAndReply<PodpisOdgovor>(request);
        }

        /// <summary>
        /// cancelPrescriptionOperation
        /// </summary>
        /// <param name="cancelPrescriptionWithSignatureRequest">cancelPrescriptionWithSignatureRequest</param>
        /// <returns>string</returns>
        public string cancelPrescriptionOperation(DocWithSignatureParamsType cancelPrescriptionWithSignatureRequest)
        {
            string request = SerializationHelper.Serialize(new cancelPrescriptionWithSignatureOperation()
            {
                cancelPrescriptionWithSignatureRequest = SerializationHelper.Serialize(cancelPrescriptionWithSignatureRequest)
            });

            return RequestAndReply<string>(request);
        }

        /// <summary>
        /// rejectPrescriptionOperation
        /// </summary>
        /// <param name="rejectPrescriptionWithSignatureRequest">rejectPrescriptionWithSignatureRequest</param>
        /// <returns>string</returns>
        public string rejectPrescriptionOperation(DocWithSignatureParamsType rejectPrescriptionWithSignatureRequest)
        {
            string request = SerializationHelper.Serialize(new rejectPrescriptionWithSignatureOperation()
            {
                rejectPrescriptionWithSignatureRequest = SerializationHelper.Serialize(rejectPrescriptionWithSignatureRequest)
            });

            return RequestAndReply<string>(request);
        }
        /// <summary>
        /// PodpisIzdajeZdravila
        /// </summary>
        /// <param name="izdajaZdravila">XML izdaja zdravila</param>
        /// <returns>Odgovor</returns>
        public PodpisOdgovor PodpisIzdajeZdravila(string izdajaZdravila)
        {
            string request = SerializationHelper.Serialize(new PodpisIzdajeZdravila
            {
                izdajaZdravila = izdajaZdravila
            });

            return RequestAndReply<PodpisOdgovor>(request);
        }

        /// <summary>
        /// PodpisRazveljavitveIzdajeZdravila
        /// </summary>
        /// <param name="izdajaZdravila">XML izdaja zdravila</param>
        /// <returns>Odgovor</returns>
        public PodpisOdgovor PodpisRazveljavitveIzdajeZdravila(string izdajaZdravila)
        {
            string request = SerializationHelper.Serialize(new PodpisRazveljavitveIzdajeZdravila
            {
                izdajaZdravila = izdajaZdravila
            });

            return RequestAndReply<PodpisOdgovor>(request);
        }

        /// <summary>
        /// cancelDispenseOperation
        /// </summary>
        /// <param name="cancelDispenseWithSignatureRequest">cancelDispenseWithSignatureRequest</param>
        /// <returns>string</returns>
        public string cancelDispenseOperation(DocWithSignatureParamsType cancelDispenseWithSignatureRequest)
        {
            string request = SerializationHelper.Serialize(new cancelDispenseWithSignatureOperation()
            {
                cancelDispenseWithSignatureRequest = SerializationHelper.Serialize(cancelDispenseWithSignatureRequest)
            });

            return RequestAndReply<string>(request);
        }

        /// <summary>
        /// GetTokenExpirationDate
        /// </summary>
        /// <returns>DateTime</returns>
        public DateTime GetTokenExpirationDate()
        {
            string request = SerializationHelper.Serialize(new GetTokenExpirationDate() 
            {
                application = Model.Application.ENarocanje.GetValue()
            });
            // A timeout throws instead of returning DateTime.MinValue, which could be mistaken for
            // an expired token.
            return RequestAndReply<Reply, DateTime>(request);
        }

        /// <summary>
        /// Has Institution Authorization
        /// </summary>
        /// <param name="idBPI">The identifier of the Institution</param>
        /// <returns>bool</returns>
        public bool HasInstitutionAuthorization(string idBPI)
        {
            string request = SerializationHelper.Serialize(new HasInstitutionAuthorization()
            {
                idBPI = idBPI,
                application = Model.Application.ENarocanje.GetValue()
            });
            // Like the other bool queries, a timeout throws and never reports "not authorized" by
            // default.
            return RequestAndReply<Reply, bool>(request);
        }

        /// <summary>
        /// IsAuthorized
        /// </summary>
        /// <param name="permission">The permission</param>
        /// <returns>bool</returns>
        public bool IsAuthorized(string permission)
        {
            string request = SerializationHelper.Serialize(new IsAuthorized()
            {
                permission = permission
            });
            // Has no application tag, unlike HasInstitutionAuthorization.
            return RequestAndReply<Reply, bool>(request);
        }
        /// <summary>
        /// NovoSporociloZdravnika
        /// </summary>
        /// <param name="idPredpisa">Identifier of the prescription</param>
        /// <param name="sporocilo">Sporocilo</param>
        /// <param name="zdravnik">Zdravnik</param>
        /// <returns>Odgovor</returns>
        public Odgovor NovoSporociloZdravnika(string idPredpisa, string sporocilo, Zdravnik zdravnik)
        {
            string request = SerializationHelper.Serialize(new NovoSporociloZdravnika
            {
                idPredpisa = idPredpisa,
                sporocilo = sporocilo,
                posiljatelj = zdravnik == null ? null : new ZdravstveniDelavecRemote
                {
                    IsZdravnik = true,
                    Email = zdravnik.Email,
                    IdBPI = zdravnik.IdBPI,
                    Ime = zdravnik.Ime,
                    Predpona = zdravnik.Predpona,
                    Priimek = zdravnik.Priimek,
                    Pripona = zdravnik.Pripona,
                    Telefon = zdravnik.Telefon,
                    VrstaZdravnika = zdravnik.VrstaZdravnika.GetValue()
                },
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// NovoSporociloFarmacevta
        /// </summary>
        /// <param name="idPredpisa">Identifier of the prescription</param>
        /// <param name="sporocilo">Sporocilo</param>
        /// <param name="farmacevt">Farmacevt</param>
        /// <returns>Odgovor</returns>
        public Odgovor NovoSporociloFarmacevta(string idPredpisa, string sporocilo, Model.Recepti.Farmacevt farmacevt)
        {
            string request = SerializationHelper.Serialize(new NovoSporociloFarmacevta
            {
                idPredpisa = idPredpisa,
                sporocilo = sporocilo,
                posiljatelj = farmacevt == null ? null : new ZdravstveniDelavecRemote
                {
                    IsZdravnik = false,
                    Email = farmacevt.Email,
                    IdBPI = farmacevt.IdBPI,
                    Ime = farmacevt.Ime,
                    Predpona = farmacevt.Predpona,
                    Priimek = farmacevt.Priimek,
                    Pripona = farmacevt.Pripona,
                    Telefon = farmacevt.Telefon,
                    VrstaZdravnika = null // we don't have this so we could pass null instead
                },
            });

            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// IsciSporocila
        /// </summary>
        /// <param name="idPredpisa">Id predpisa, lahko null</param>
        /// <param name="idPacienta">ZZZS Id pacienta</param>
        /// <param name="poizvedovalecBPI">Id izvajalca oziroma zdravnika</param>
        /// <param name="poizvedovalecInstitucijaBPI">Id institucije</param>
        /// <param name="datumOd">Datum od</param>
        /// <param name="datumDo">Datum do</param>
        /// <param name="datumIzbran">Flag ki pove, da je izbran datum</param>
        /// <param name="tipKonzultacije">Tip konzultacije, ki ga je treba iskati</param>
        /// <returns>IsciSporocilaOdgovor</returns>
        public IsciSporocilaOdgovor IsciSporocila(string idPredpisa, string idPacienta, string poizvedovalecBPI, string poizvedovalecInstitucijaBPI, DateTime datumOd, DateTime datumDo, bool datumIzbran, int tipKonzultacije)
        {
            string request = SerializationHelper.Serialize(new IsciSporocila
            {
                idPredpisa = idPredpisa,
                idPacienta = idPacienta,
                poizvedovalecBPI = poizvedovalecBPI,
                poizvedovalecInstitucijaBPI = poizvedovalecInstitucijaBPI,
                datumOd = datumOd,
                datumDo = datumDo,
                datumIzbran = datumIzbran,
                tipKonzultacije = tipKonzultacije
            });
            return RequestAndReply<IsciSporocilaOdgovor>(request);
        }

        /// <summary>
        /// VrniNapotnicoPdf
        /// </summary>
        /// <param name="napotnicaId">Id napotnice</param>
        /// <param name="pacientZZZSId">ZZZS Id pacienta</param>
        /// <returns>VrniNapotnicoPdfOdgovor</returns>
        public VrniNapotnicoPdfOdgovor VrniNapotnicoPdf(string napotnicaId, string pacientZZZSId)
        {
            string request = SerializationHelper.Serialize(new VrniNapotnicoPdfOperation
            {
                napotnicaId = napotnicaId,
                pacientZZZSId = pacientZZZSId,
            });
            return RequestAndReply<VrniNapotnicoPdfOdgovor>(request);
        }

        /// <summary>
        /// PopraviVeljavnostNapotnice
        /// </summary>
        /// <param name="napotnicaId">Id napotnice</param>
        /// <param name="pacientZZZSId">ZZZS Id pacienta</param>
        /// <param name="veljavnost">Veljavnost napotnice v dnevih</param>
        /// <returns>Odgovor</returns>
        public Odgovor PopraviVeljavnostNapotnice(string napotnicaId, string pacientZZZSId, int veljavnost)
        {
            string request = SerializationHelper.Serialize(new PopraviVeljavnostNapotniceOperation
            {
                napotnicaId = napotnicaId,
                pacientZZZSId = pacientZZZSId,
                veljavnost = veljavnost,
            });
            return RequestAndReply<Odgovor>(request);
        }

        /// <summary>
        /// OddajCezmejniTermin
        /// Cezmejno zdravljenje - medinstitucijski prehod dokumentov
        /// </summary>
        /// <param name="cezmejniTermin">Cezmejni termin</param>
        /// <returns>Odgovor</returns>
        public Odgovor OddajCezmejniTermin(Model.Napotnice.CezmejniTermin cezmejniTermin)
        {
            string request = SerializationHelper.Serialize(new OddajCezmejniTerminOperation
            {
                cezmejniTermin = SerializationHelper.Serialize(cezmejniTermin)
            });

            return RequestAndReply<Odgovor>(request);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Fire-and-forget: writes the request file and returns without waiting, so no reply or
        /// error from the server reaches the caller.
        /// </summary>
        private void Request(string request)
        {
            fsWatcherHelper.WriteRequest(request);
        }

        /// <summary>
        /// Core round trip: write the request file, block until the matching reply file appears or
        /// the wait ends, then deserialize it. The caller's thread is blocked for the whole wait,
        /// including the UI thread when called from a form.
        /// </summary>
        private T RequestAndReply<T>(string request) where T : class
        {            
            // The id from WriteRequest ties the reply file to this request; WaitForResponse is
            // given this id, so replies meant for other requests are not read here.
            var requestId = fsWatcherHelper.WriteRequest(request);
            if(fsWatcherHelper.WaitForResponse(requestId, out string fileName))
            {
                // The reply file is deserialized straight into T; a reply of another shape fails
                // or gives an empty object, depending on SerializationHelper.
                return SerializationHelper.Deserialize<T>(fsWatcherHelper.Read(fileName));
            }
            // On timeout only an Odgovor result gets a value: RemoteFileTimeout builds an error
            // Odgovor with code "RemoteFileTimeout". Every other reply type throws, so only
            // callers expecting Odgovor can check Status instead of catching.
            return (T)RemoteFileTimeout<T>();            
        }

        /// <summary>
        /// Variant for replies wrapped in a Reply envelope whose Object holds a value type (bool,
        /// DateTime). Unlike the class variant, a timeout here always throws; it never returns a
        /// default value that could be read as "false" or as a real date.
        /// </summary>
        private T2 RequestAndReply<T,T2>(string request) where T2 : struct where T : Reply
        {
            var requestId = fsWatcherHelper.WriteRequest(request);
            string fileName = null;
            if(fsWatcherHelper.WaitForResponse(requestId, out fileName))
            {
                var r = SerializationHelper.Deserialize<T>(fsWatcherHelper.Read(fileName));
                // Unboxing cast: if the server puts a different value type or null in Object, this
                // throws InvalidCastException or NullReferenceException instead of returning a
                // default.
                return (T2)r.Object;
            }
            // A default such as false for IsFarmacevt would look like a real answer, so a timeout
            // must throw.
            throw new Exception("Datoteka odgovora ni bila prejeta v predvidenem času.");
        }

        /// <summary>
        /// Builds the timeout result for RequestAndReply&lt;T&gt;. The type test is exact, so a
        /// subclass of Odgovor (for example OddajaPrilogeOdgovor, if it derives from it) still
        /// throws instead of getting an error reply.
        /// </summary>
        private static object RemoteFileTimeout<T>() where T : class
        {
            // Exact type match: only a request typed as Odgovor turns a missing reply file into a
            // status value.
            if(typeof(T) == typeof(TALRITIX.eHealth.IK.Model.Odgovor))
            {
                return new TALRITIX.eHealth.IK.Model.Odgovor()
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new[]
                        {new TALRITIX.eHealth.IK.Model.Sporocilo()
                            {
                                // Callers can tell a local file timeout from a server error by
                                // this code, not by the Opis text.
                                Sifra = "RemoteFileTimeout",
                                Opis = "Datoteka odgovora ni bila prejeta v predvidenem času."
                            }
                        }
                };
            }                
            // Any other reply type has no error shape to fill, so the timeout surfaces as an
            // exception.
            throw new Exception("Datoteka odgovora ni bila prejeta v predvidenem času.");
        }
        #endregion Private Methods
    }
}
