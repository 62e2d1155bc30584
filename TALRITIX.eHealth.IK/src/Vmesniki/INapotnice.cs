using System;
using System.Web.Services;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Napotnice;
using TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti;
using System.Xml.Serialization;

namespace TALRITIX.eHealth.IK.Vmesniki
{
    /// <summary>
    /// Client contract for electronic referrals, appointment booking, referral attachments,
    /// signature checks and pings. Each method has an *XML form in which object and enum parameters
    /// are passed as strings.
    /// </summary>
    public interface INapotnice
    {
        /// <summary>
        /// Dinamična nastavitev parametrov okolja, na katerem klice metode izvajajo
        /// </summary>
        /// <param name="okolje">Podatki o okolju kot XML string</param>
        Odgovor KonfigurirajOkolje(string okolje);

        /// <summary>
        /// Dinamična konfiguracija storitev IK aplikacije
        /// </summary>
        /// <param name="konfiguracija">Konfiguracija</param>
        Odgovor Konfiguriraj(string konfiguracija);

        /// <summary>
        /// Login uporabnika na aplikacijo
        /// </summary>
        /// <param name="b64EncodedCertPublicKey">Base64 zakodiran javni ključ uporabnikovega in SSOEID certifikata</param>
        /// <param name="virCertifikata">Digitalno potrdilo, Pametna kartica ali Magnetna kartica</param>
        /// <param name="institucija">Zdravstvena ustanova ki se prijavlja na sistem</param>
        Odgovor Login(string b64EncodedCertPublicKey, S35VirCertifikata virCertifikata, Institucija institucija);

        /// <summary>
        /// Odjava uporabnika iz vseh spletnih storitev
        /// </summary>
        Odgovor Logout();

        /// <summary>
        /// Pridobivanje seznama certifikatov, ki so trenutno na voljo v operacijskem sistemu
        /// </summary>
        IzbiraCertifikataOdgovor IzbiraCertifikata();

        /// <summary>
        /// Pridobi informacije o trenutni prijavi
        /// </summary>
        VrniStatusPrijaveOdgovor VrniStatusPrijave();

        /// <summary>
        /// Pridobi URL za spletno aplikacijo za oddajo vlog na ZZZS
        /// </summary>
        /// <param name="zdravstveniDelavecBPI">ID datoteke uporabnika v BPI</param>
        /// <param name="institucijaBPI">ID datoteke izvajalske institucije v BPI</param>
        /// <param name="email">Uporabnikov email</param>
        /// <param name="tel">Uporabnikova Telefonska številka</param>
        /// <param name="emso">EMŠO uporabnika</param>
        VrniUrlZaOddajoVlogeOdgovor VrniUrlZaOddajoVloge(
            string zdravstveniDelavecBPI,
            string institucijaBPI,
            string email,
            string tel,
            string emso);

        /// <summary>
        /// Metoda za iskanje najbližjih terminov v bazi terminov 
        /// </summary>
        /// <param name="regija">Regija</param>
        /// <param name="sifraStoritve">Koda storitve</param>
        /// <param name="stopnjaNujnosti">Stopnja nujnosti</param>
        VrniProsteBlokTermineOdgovor VrniProsteBlokTermine(
            S34Regija regija,
            string sifraStoritve,
            S22StopnjaNujnosti stopnjaNujnosti);

        /// <summary>
        /// Metoda za iskanje najbližjega časa pregleda v bazi terminov 
        /// </summary>
        /// <param name="sifraInstitucije">Šifra institucije večje ustanove (zaradi organiziranosti v podenote). V kolikor nimate podatka uporabite šifro glavne ustanove</param>
        /// <param name="sifraStoritve">Šifra sekundarne storitve</param>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="nujnost">Stopnja nujnosti</param>
        /// <param name="zacetniDatum">Začetni datum iskanja najbližjega časa</param>
        /// <param name="pacient">Podatki o pacientu</param>
        /// <param name="diagnoza">Šifra ali opis diagnoze</param>
        /// <param name="cas">cas osebe, ki rezervira termin, v formatu hh:mm</param>
        /// <param name="zaNavedenimCasom">Ali se lahko pricaka termin, v poljubnem srecanju</param>
        PriklicTerminaOdgovor PriklicTermina(
            string sifraInstitucije,
            string sifraStoritve,
            string idNapotnice,
            S22StopnjaNujnosti nujnost,
            DateTime zacetniDatum,
            Pacient pacient,
            string diagnoza,
            string cas,
            NullableBoolean zaNavedenimCasom);

        /// <summary>
        /// Metoda za rezervacijo nadomestnega termina v primeru neuspešne panožne rezervacije z odgovorom OSTALI TERMINI niso ustrezali. Če želi pacient dobiti termin v večjem časovnem razponu pemeri v bodočnosti, oz. ne želi mu pristajati na ponujene termine.
        /// </summary>
        /// <param name="prostiTermin">Navedite podatke o prostem terminu</param>
        /// <param name="pacient">Podatki o pacientu</param>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="diagnoza">Šifra ali opis diagnoze</param>
        /// <param name="kontrolniPregled">Ali se pacient lahko kasneje napoti na kontrolni pregled v tej ustanovi</param>
        /// <param name="zahtevaPacienta">Želi pacient obravnavo</param>
        /// <param name="medicinskoPogojeno">Je obravnava medicinsko pogojena?</param>
        /// <param name="datumRezervacije">Želeni datum rezervacije</param>
        /// <remarks>false=NE, true=DA</remarks>
        RezervirajTerminOdgovor RezervirajTermin(
            ProstiTermin prostiTermin,
            Pacient pacient,
            string idNapotnice,
            string diagnoza,
            bool kontrolniPregled,
            bool zahtevaPacienta,
            bool medicinskoPogojeno,
            DateTime datumRezervacije);

        /// <summary>
        /// Metoda za rezervacijo termina v primeru neuspešne panožne rezervacije z odgovorom OSTALI TERMINI niso ustrezali. Če želi pacient dobiti termin v večjem časovnem razponu pemeri v bodočnosti, oz. ne želi mu pristajati na ponujene termine.
        /// </summary>
        /// <param name="prostiTermin">Podatki o prostem terminu</param>
        /// <param name="pacient">Podatki o pacientu</param>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="diagnoza">Šifra ali opis diagnoze</param>
        /// <param name="kontrolniPregled">Ali se pacient lahko kasneje napoti na kontrolni pregled v tej ustanovi</param>
        /// <param name="zahtevaPacienta">Želi pacient obravnavo:
        /// 1=pacient ne zahteva obravnave.
        /// 2=pacient zahteva obravnavo.</param>
        /// <param name="medicinskoPogojeno">Je obravnava medicinsko pogojena:
        /// 1=obravnava ni medicinsko pogojena.
        /// 2=obravnava je medicinsko pogojena.</param>
        /// <param name="datumRezervacije">Želeni datum rezervacije</param>
        /// <param name="zeliDolocenegaZdravnika">Pacient želi, da ga pregleda določen zdravnik:
        /// false=pacient ne želi določenega zdravnika.
        /// true=pacient želi določenega zdravnika.</param>
        /// <param name="seznanjenOstaliTermini">Pacient je bil seznanjen z drugimi termini na drugih lokacijah:
        /// false=pacient ni bil seznanjen z drugimi termini na drugih lokacijah.
        /// true=pacient je bil seznanjen z drugimi termini na drugih lokacijah.</param>
        RezervirajTerminOdgovor RezervirajTerminV2(
            ProstiTermin prostiTermin,
            Pacient pacient,
            string idNapotnice,
            string diagnoza,
            bool kontrolniPregled,
            S38ZeljePacienta zahtevaPacienta,
            S39MedicinskoPogojeno medicinskoPogojeno,
            DateTime datumRezervacije,
            bool zeliDolocenegaZdravnika,
            bool seznanjenOstaliTermini);

        /// <summary>
        /// Metoda, s katero lahko pacient prekliče termin, ki ga je preko metode RezervirajTermin (SOAP metoda) že rezerviral 
        /// </summary>
        /// <param name="rezerviranTermin">Rezervirani termin</param>
        /// <param name="razlogPreklica">Razlog za razveljavitev termina</param>
        Odgovor RazveljaviTermin(RezerviranTermin rezerviranTermin, string razlogPreklica);

        /// <summary>
        /// Preklic rezerviranega termina z novo šifro razveljavitve od 1.3.2016
        /// </summary>
        /// <param name="rezerviranTermin">Rezervirani termin</param>
        /// <param name="razlogSifra">Šifra podrobnejšega razloga za druge preklice (neznan, neizrabljen)</param>
        /// <param name="razlogOpis">Opis razloga za preklic v primeru odločitve drugo (maksimalna dolžina je 128 znakov,
        /// samo tiskalni znaki [\x20-\x7e\x80-\xff] dovoljeni)</param>
        Odgovor RazveljaviTerminV2(RezerviranTermin rezerviranTermin, S37RazlogRazveljavitveNarocila razlogSifra, string razlogOpis);

        /// <summary>
        /// V primeru, da se je pacient obravnaval z obstoječo napotnico sporočilo posreduje ENARNATA in označi napotnico kot koriščena. Informacije se povežejo s predem narejeno rezervacijo termina.
        /// </summary>
        /// <param name="rezerviranTermin">Rezervacija termina</param>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="diagnoza">Šifra diagnoze</param>
        /// <param name="kontrolniPregled">Ali se pacient lahko kasneje napoti na kontrolni pregled v tej ustaovi</param>
        /// <param name="zahtevaPacienta">Želi pacient obravnavo</param>
        /// <param name="medicinskoPogojeno">Je obravnava medicinsko pogojena?</param>
        Odgovor UstvariObiskNaNapotnici(
            RezerviranTermin rezerviranTermin,
            string idNapotnice,
            string diagnoza,
            bool kontrolniPregled,
            bool zahtevaPacienta,
            bool medicinskoPogojeno);

        /// <summary>
        /// V primeru, da se je pacient obravnaval z obstoječo napotnico. Sporočilo posreduje sistemu ENARNATA in označi napotnico kot koriščena. Informacije se povežejo s predem narejeno rezervacijo termina.
        /// </summary>
        /// <param name="rezerviranTermin">Rezervacija termina</param>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="diagnoza">Šifra diagnoze</param>
        /// <param name="kontrolniPregled">Ali se pacient lahko kasneje napoti na kontrolni pregled v tej ustanovi?</param>
        /// <param name="zahtevaPacienta">Želi pacient obravnavo:
        /// 1=pacient ne zahteva obravnave.
        /// 2=pacient zahteva obravnavo.</param>
        /// <param name="medicinskoPogojeno">Je obravnava medicinsko pogojena:
        /// 1=obravnava ni medicinsko pogojena.
        /// 2=obravnava je medicinsko pogojena.</param>
        /// <param name="zeliDolocenegaZdravnika">Pacient želi, da ga pregleda določen zdravnik:
        /// false=pacient ne želi določenega zdravnika.
        /// true=pacient želi določenega zdravnika.</param>
        /// <param name="seznanjenOstaliTermini">Pacient je bil seznanjen z drugimi termini na drugih lokacijah:
        /// false=pacient ni bil seznanjen z drugimi termini na drugih lokacijah.
        /// true=pacient je bil seznanjen z drugimi termini na drugih lokacijah.</param>
        /// <param name="terminPoPotekuZakonskihRokov">Je izbran termin za pregled po preteku zakonskih rokov:
        /// False = lahko pacient sprejme izbran termin v zakonskem roku... (lahko je prazno)
        /// True = pacient želi izbrani termin po zakonskem roku...</param>
        Odgovor UstvariObiskNaNapotniciV2(
            RezerviranTermin rezerviranTermin,
            string idNapotnice,
            string diagnoza,
            bool kontrolniPregled,
            S38ZeljePacienta zahtevaPacienta,
            S39MedicinskoPogojeno medicinskoPogojeno,
            bool zeliDolocenegaZdravnika,
            bool seznanjenOstaliTermini,
            NullableBoolean terminPoPotekuZakonskihRokov);

        /// <summary>
        /// Prestavitev termina
        /// </summary>
        /// <param name="rezerviranTermin">Rezervirani termin</param>
        /// <param name="novDatum">Nov datum rezervacije</param>
        /// <param name="tipTermina">Nov tip termina</param>
        Odgovor PrestaviTermin(RezerviranTermin rezerviranTermin, DateTime novDatum, string tipTermina);

        /// <summary>
        /// Prestavitev termina z novimi šiframi od 15.5.2016
        /// </summary>
        /// <param name="rezerviranTermin">Rezervirani termin</param>
        /// <param name="novRezerviranTermin">Nov rezervirani termin</param>
        /// <param name="zahtevaPacienta">Želi pacient obravnavo</param>
        /// <param name="medicinskoPogojeno">Je obravnava medicinsko pogojena?</param>
        Odgovor PrestaviTerminV2(
            RezerviranTermin rezerviranTermin,
            RezerviranTermin novRezerviranTermin,
            S38ZeljePacienta zahtevaPacienta,
            S39MedicinskoPogojeno medicinskoPogojeno);

        /// <summary>
        /// Metoda za skupno cezmejno rezervacijo termina v več državah z kombinacijo več različnih pregledov in z dodajanjem procesov vezanih na določene preglede (npr. inmunske priprave, hospitalizacije itd). 
        /// </summary>
        /// <param name="cezmejniTermin">Podatki o razpisanem cezmejnem terminu in ustreznih storitvah v posameznih državah</param>
        Odgovor OddajCezmejniTermin(CezmejniTermin cezmejniTermin);

        /// <summary>
        /// Preveri obstoj smernice, ki bi ji ustrezala določena šifra storitve
        /// </summary>
        /// <param name="sifraStoritve">Šifra storitve</param>
        PreveriSmerniceZaStoritevOdgovor PreveriSmerniceZaStoritev(string sifraStoritve);

        /// <summary>
        /// Oddaja nove napotnice, pri čemer glede na želeni način razpošiljanja sporočil na ZZZS oz. ePrejemnik za napoto ponudnici generira osnutek ali oddaja podpisano dokončno napotnico.
        /// Listek se lahko tako generira za HTML perspektivo (ločeno v/v in z/o) in CDA različico.
        /// </summary>
        /// <param name="napotnica">Napotnica</param>
        /// <param name="podpis">Podpis dokumenta</param>
        /// <param name="razlogZaDuplikat">Razlog za duplikat</param>
        /// <param name="smernicaID">ID veljavne smernice</param>
        /// <param name="adminSestraBPI">BPI id admin. sestre</param>
        /// <param name="papirniIdNapotnice">Id papirne verzije napotnice ugasnjenega zdravnika pacienta. V primeru, da se oddaja papirno redundantna napotnica.</param>
        OddajaDokumentaOdgovor OddajNapotnico(
            Napotnica napotnica, 
            string podpis, 
            string razlogZaDuplikat, 
            string smernicaID,
            string adminSestraBPI, 
            string papirniIdNapotnice);

        /// <summary>
        /// Ta metoda omogoča popravljanje podatkov iz napotnice, pri čemer je možno uporabiti tako osnutek napotnice kot tudi dokončno verzijo
        /// </summary>
        /// <param name="napotnica">Veljavna dokončna napotnica</param>
        /// <param name="razlog">Razlog za popravek</param>
        /// <param name="podpis">Podpis dokumenta</param>
        /// <param name="adminSestraBPI">BPI id admin. sestre</param>
        /// <param name="smerniceId">ID smernice</param>
        /// <param name="razlogZaDuplikat">Razlog za generiranje duplikata</param>
        /// <param name="papirniIdNapotnice">Id papirne verzije napotnice ugasnjenega zdravnika pacienta. V primeru, da se oddaja papirno redundantna napotnica.</param>
        OddajaDokumentaOdgovor PopraviNapotnico(
            Napotnica napotnica,
            string razlog, 
            string podpis,
            string adminSestraBPI,
            string smerniceId,
            string razlogZaDuplikat,
            string papirniIdNapotnice);

        /// <summary>
        /// Preklic napotnice, pri čemer lahko sporoči tudi razlog za preklic
        /// </summary>
        /// <param name="napotnica">Veljavna dokončna napotnica</param>
        /// <param name="razveljavitelj">ID legitimirane osebe, ki razveljavlja napotnico.
        /// V primeru, da se razveljavitelj razlikuje od avtorja napotnice, je lahko razveljavitelj na izpostavljen na listku napotnice kot razveljavljavec.</param>
        /// <param name="podpis">Podpis dokumenta</param>
        Odgovor RazveljaviNapotnico(Napotnica napotnica, string razveljavitelj, string podpis);

        /// <summary>
        /// Preklic napotnice, pri čemer lahko sporoči tudi razlog za preklic
        /// </summary>
        /// <param name="napotnica">Veljavna napotnica</param>
        /// <param name="razveljavitelj">ID legitimirane osebe, ki razveljavlja napotnico.
        /// V primeru, da se razveljavitelj razlikuje od avtorja napotnice, je lahko razveljavitelj na izpostavljen na listku napotnice kot razveljavljavec.</param>
        /// <param name="podpis">Podpis dokumenta</param>
        OddajaDokumentaOdgovor RazveljaviNapotnicoV2(Napotnica napotnica, string razveljavitelj, string podpis);

        /// <summary>
        /// S to metodo lahko uporabnik v ENARNATA sistemu vrne napotnico, pri čemer lahko vrne samo podatke ali tudi podpis 
        /// </summary>
        /// <param name="napotnicaId">ID napotnice</param>
        /// <param name="vrniPodpis">Ali vrniti tudi podpis</param>
        VrniNapotnicoOdgovor VrniNapotnico(string napotnicaId, bool vrniPodpis);

        /// <summary>
        /// V ponudni omogoča razveljavitev obiska na napotnici
        /// </summary>
        /// <param name="rezerviranTermin">Revezvirani termin</param>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="razveljavitelj">ID oseba ki razveljavlja natnico v sistemu ENARNATA</param>
        Odgovor RazveljaviObiskNaNapotnici(RezerviranTermin rezerviranTermin, string idNapotnice, string razveljavitelj);

        /// <summary>
        /// V ponudni omogoča razveljavitev obiska na napotnici z novimi šiframi od 1.3.2016
        /// </summary>
        /// <param name="rezerviranTermin">Revezvirani termin</param>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="razveljavitelj">ID oseba ki razveljavlja natnico v sistemu ENARNATA</param>
        /// <param name="razlogSifra">Šifra podrobnejšega razloga za druge preklice (neznan, neizrabljen)</param>
        /// <param name="razlogOpis">Opis razloga za razveljavitev v primeru odločitve drugo (maksimalna dolžina je 128 znakov,
        /// samo tiskalni znaki [\x20-\x7e\x80-\xff] dovoljeni)</param>
        Odgovor RazveljaviObiskNaNapotniciV2(
            RezerviranTermin rezerviranTermin,
            string idNapotnice,
            string razveljavitelj,
            S37RazlogRazveljavitveNarocila razlogSifra,
            string razlogOpis);

        /// <summary>
        /// Ponudnik z metodo posreduje informacijo o koriščeni napotnici. Na strani ENARNATA sistema je možno za natnico nastaviti, da je preverjanje koriščenosti aktivno in možno je nastaviti, da se poraba javi tudi zavarovalnici.  
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="zdravnikIzvajalecId">Sifra izbrane osebe</param>
        /// <param name="datumIzvedbe">Datum izvedbe storitve</param>
        /// <param name="sifraStoritve">Šifra storitve</param>
        /// <param name="datumNaslKontrolnegaPregleda">Datum, do kdaj se lahko opravi naslednji pregled z napotnico samo v primeru, da je naveden novi datum naslednjega pregleda</param>
        /// <param name="datumNaslKontrolnegaPregledaDolocen">Datum naslednjega kontrolnega pregleda je določen
        /// false = poteče glede na trajanje veljavnosti smernice
        /// true = poteče na določen datum v parametru datumNaslKontrolnegaPregleda.
        /// </param>
        /// <param name="brezNaslKontrolnegaPregleda">Napotnica ne bo imela naslednjega kontrolnega pregleda
        /// false = napotnica bo imela naslednji kontrolni pregled
        /// true = napotnica ne bo imela naslednjega kontrolnega pregleda.</param>
        /// <param name="zacetekZdravljenja">Pacient se bo zdravil - lahko ni obravnavan z drugo napotnico v primeru po eimzu
        /// false = pacient se ne bo zdravil
        /// true = pacient se bo zdravil.</param>
        Odgovor NapotnicaPorabljena(
            string idNapotnice,
            string zdravnikIzvajalecId,
            DateTime datumIzvedbe,
            string sifraStoritve,
            DateTime datumNaslKontrolnegaPregleda,
            bool datumNaslKontrolnegaPregledaDolocen,
            bool brezNaslKontrolnegaPregleda,
            bool zacetekZdravljenja);

        /// <summary>
        /// Metoda, s katero ponudnik pošlje sporočilo o anulaciji porabljene Napotnice
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="razveljavitelj">ID osebe ki razveljavlja izvedbo storitve po napotnici v sistemu ENARNATA</param>
        Odgovor RazveljaviPoraboNapotnice(string idNapotnice, string razveljavitelj);

        /// <summary>
        /// Sporočilo o sins začetka obravnave pacienta posreduje ponudnik. Naprimer z EDZ-jem se pacient fizično identificira in ker je v sistemu enarnata obravnava začeta, se sporoči SINS. 
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="izvajalec">Podatki o izvajalcu</param>
        /// <param name="datumSprejema">Datum in cas sprejema</param>
        Odgovor SprejemPacientaNaNapotnico(string idNapotnice, Izvajalec izvajalec, DateTime datumSprejema);

        /// <summary>
        /// Preklic o sins začetka obravnave posreduje ponudnik. Naprimer v enarnatnem sistemu je med prikazom posameznih izvajalcev potrebno vnesti EZZ podatke. Vendar pri vnosu pride do napake, zato je pred tem klicana metoda o sprejemu pacienta na napotnico. Ker je metoda uspešna, je potrebno javiti, da je v tem primeru bil sprejem neuspešen, da ni pride do neskladij pri izpisu neporabljenih napotnic.
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="razveljavitelj">ID osebe ki razveljavlja sprejem pacienta na napotnico v sistemu ENARNATA</param>
        Odgovor RazveljaviSprejemPacientaNaNapotnico(string idNapotnice, string razveljavitelj);

        /// <summary>
        /// Omogoča dodajanje priloge k določeni napotnici. Prva podporta vrsta je PDF, vendar je potrebno, da metodo zmoramo predvideti za bolj razvito platformo IK, ki bo pravicam sistema poizvedovala po posebnih točkah ali je je bila spremenjena napotnica, v kolikor bo potrebno pridobiti sporočilo od zdravnika, ki je recimo spremenil podatke.
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="priloga">PDF priloga</param>
        /// <param name="datumNastanka">Datum nastanka dokumenta</param>
        /// <param name="metadataClassCode">Oznaka razreda dokumenta</param>
        /// <param name="metadataTypeCode">Oznaka tipa dokumenta</param>
        /// <param name="naslov">Naslov dokumenta</param>
        OddajaPrilogeOdgovor OddajPrilogoNapotnice(
            string idNapotnice, 
            byte[] priloga, 
            DateTime datumNastanka,
            string metadataClassCode, 
            string metadataTypeCode, 
            string naslov);

        /// <summary>
        /// Omogoča dodajanje priloge k določeni napotnici. Prva podporta vrsta je PDF, vendar je potrebno, da metodo zmoramo predvideti za bolj razvito platformo IK, ki bo pravicam sistema poizvedovala po posebnih točkah ali je je bila spremenjena napotnica, v kolikor bo potrebno pridobiti sporočilo od zdravnika, ki je recimo spremenil podatke.
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="priloga">PDF priloga</param>
        /// <param name="datumNastanka">Datum nastanka dokumenta</param>
        /// <param name="metadataClassCode">Oznaka razreda dokumenta</param>
        /// <param name="metadataTypeCode">Oznaka tipa dokumenta</param>
        /// <param name="naslov">Naslov dokumenta</param>
        /// <param name="ihIdentifikacija">Podatki o dokumentu, ki ga želimo zamenjati</param>
        /// <param name="razlogZaSpremembo">Opis razloga za spremembo/zamenjavo priloge</param>
        OddajaPrilogeOdgovor PopraviPrilogoNapotnice(
            string idNapotnice, 
            byte[] priloga, 
            DateTime datumNastanka,
            string metadataClassCode, 
            string metadataTypeCode, 
            string naslov, 
            IHIdentifikacija ihIdentifikacija,
            string razlogZaSpremembo);

        /// <summary>
        /// Omogoča brisanje priloge k določeni napotnici.
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        /// <param name="ihIdentifikacija">Podatki o dokumentu, ki ga želimo izbrisati</param>
        /// <param name="razlogZaBrisanje">Razlog za brisanje</param>
        Odgovor BrisiPrilogoNapotnice(string idNapotnice, IHIdentifikacija ihIdentifikacija, string razlogZaBrisanje);

        /// <summary>
        /// Omogoča branje priloge obstoječe napotnice. Prva podporta vrsta je PDF, vendar je potrebno, da metodo zmoramo predvideti za bolj razvito platformo IK
        /// </summary>
        /// <param name="ihIdentifikacija">Identifikator dokumenta, ki ga želimo prebrati</param>
        /// <param name="idNapotnice">ID napotnice</param>
        VrniPrilogoOdgovor VrniPrilogoNapotnice(IHIdentifikacija ihIdentifikacija, string idNapotnice);

        /// <summary>
        /// Omogoča branje vseh prilog obstoječe napotnici. Prva podporta vrsta je PDF, vendar je potrebno, da metodo zmoramo predvideti za bolj razvito platformo IK
        /// </summary>
        /// <param name="idNapotnice">ID napotnice</param>
        VrniVsePrilogeOdgovor VrniVsePrilogeNapotnice(string idNapotnice);

        /// <summary>
        /// Pridobivanje PDF vizualizacije napotnice
        /// </summary>
        /// <param name="napotnicaId">ID napotnice</param>
        /// <param name="pacientZZZSId">Zavarovalnica pacienta</param>
        VrniNapotnicoPdfOdgovor VrniNapotnicoPdf(string napotnicaId, string pacientZZZSId);

        /// <summary>
        /// Metoda služi popravku veljavnosti napotnice
        /// </summary>
        /// <param name="napotnicaId">ID napotnice</param>
        /// <param name="pacientZZZSId">Zavarovalnica pacienta</param>
        /// <param name="veljavnost">Šifra veljavnosti smernice</param>
        Odgovor PopraviVeljavnostNapotnice(string napotnicaId, string pacientZZZSId, int veljavnost);

        /// <summary>
        /// Vrni seznam napotnic glede na filtre
        /// </summary>
        /// <param name="pacientZZZSId">ID Pacienta v ZZZS</param>
        /// <param name="zdravnikId">ID zdravnika</param>
        /// <param name="datumOd">Od datuma</param>
        /// <param name="datumOdIzbran">Ali je zadan parameter Od datuma</param>
        /// <param name="datumDo">Do datuma</param>
        /// <param name="datumDoIzbran">Ali je zadan parameter Do datuma</param>
        /// <param name="statusi">Statusi napotnice</param>
        VrniSeznamNapotnicOdgovor VrniSeznamNapotnic(
            string pacientZZZSId,
            string zdravnikId,
            DateTime datumOd,
            bool datumOdIzbran,
            DateTime datumDo,
            bool datumDoIzbran,
            S26StatusNapotnice[] statusi);

        /// <summary>
        /// Vrni rezervacijo termina glede na ID termina vrnjen pri rezervaciji.
        /// </summary>
        /// <param name="idTermina">Identifikator termina</param>
        VrniRezerviranTerminOdgovor VrniRezerviranTermin(string idTermina);

        /// <summary>
        /// Vrni rezervirane termine glede na parametre pacienta
        /// </summary>
        /// <param name="pacientZZZSId">ID Pacienta v ZZZS</param>
        /// <param name="sifraStoritve">Šifra storitve</param>
        /// <param name="vrniSprejeteTermine">
        /// Vrni sprejete termine
        /// 0= Vrni samo kar je v stanju »POTRJENO«
        /// 1= Vrni kar je »POTRJENO« in kar je v stanju »SPREJETO«
        /// </param>
        VrniRezerviraneTerminePacientaOdgovor VrniRezerviraneTerminePacienta(
            string pacientZZZSId,
            string sifraStoritve, 
            bool vrniSprejeteTermine);

        /// <summary>
        /// Visualisation methods take the referral as a string, not as a Napotnica object.
        /// </summary>
        VizualizacijaOdgovor VizualizacijaNapotnice(string napotnica);

        VizualizacijaOdgovor VizualizacijaPopravkaNapotnice(string napotnica);

        VizualizacijaOdgovor VizualizacijaRazveljavitveNapotnice(string napotnica);

        /// <summary>
        /// The visualise-and-sign forms also take the IHIdentifikacija of the document and return a
        /// PodpisOdgovor, not a VizualizacijaOdgovor.
        /// </summary>
        PodpisOdgovor VizualizacijaInPodpisNapotnice(string napotnica, IHIdentifikacija ihIdentifikacija);

        PodpisOdgovor VizualizacijaInPodpisPopravkaNapotnice(string napotnica, IHIdentifikacija ihIdentifikacija);

        PodpisOdgovor VizualizacijaInPodpisRazveljavitveNapotnice(string napotnica, IHIdentifikacija ihIdentifikacija);

        /// <summary>
        /// Metoda služi za preverjanje podpisa za podan delček dokumenta napotnice oz. celotnega dokumenta
        /// </summary>
        /// <param name="dokument">Dokument</param>
        /// <param name="podpis">Podpis dokumenta</param>
        /// <param name="prikaz">Ali prikazati dokument v primeru napake podpisa</param>
        Odgovor PreveriPodpisDokumenta(string dokument, string podpis, bool prikaz);

        /// <summary>
        /// Metoda služi za preverjanje podpisa v primeru ko je dokument napotnice oddan v paketu več 1MB (ker) ga ni bilo mogoče oddati v enem paketu.
        /// </summary>
        /// <param name="dokumentId">Id dokumenta</param>
        /// <param name="tipDokumenta">tipDokumenta</param>
        /// <param name="prikaz">Ali prikazati dokument v primeru napake podpisa</param>
        Odgovor PreveriPodpisDokumenta(string dokumentId, S01TipDokumenta tipDokumenta, bool prikaz);

        /// <summary>
        /// Preverjanje delovanja IK strežnika
        /// </summary>
        bool Ping();

        /// <summary>
        /// Preverjanje delovanja IK strežnika
        /// </summary>
        /// <param name="echo">Eho</param>
        string Echo(string echo);

        /// <summary>
        /// Preverjanje delovanja graničnega posrednika
        /// </summary>
        Odgovor PingENAR();

        /// <summary>
        /// Preverjanje delovanja sistemskega obveščanja
        /// </summary>
        Odgovor PingVS();

        /// <summary>
        /// Preverjanje delovanja IK strežnika
        /// </summary>
        Odgovor PingIKServer();

        /// <summary>
        /// XML forms of the methods above. Keep their parameter order identical to the typed
        /// methods, because many neighbouring parameters share the same type and a swap still
        /// compiles.
        /// </summary>
        string PreveriSmerniceZaStoritevXML(string sifraStoritve);
        /// <summary>
        /// Parameter order follows OddajNapotnico. Several adjacent string parameters mean a wrong
        /// order is not caught at compile time.
        /// </summary>
        string OddajNapotnicoXML(string napotnicaXML, string podpis, string razlogZaDuplikat, string smernicaID, string adminSestraBPI, string papirniIdNapotnice);
        /// <summary>
        /// Here podpis comes third and razlog second, unlike OddajNapotnicoXML, matching
        /// PopraviNapotnico.
        /// </summary>
        string PopraviNapotnicoXML(string napotnicaXML, string razlog, string podpis, string adminSestraBPI, string smerniceId, string razlogZaDuplikat, string papirniIdNapotnice);
        string RazveljaviNapotnicoXML(string napotnicaXML, string razveljavitelj, string podpis);
        string RazveljaviNapotnicoV2XML(string napotnicaXML, string razveljavitelj, string podpis);
        string VrniNapotnicoXML(string napotnicaId, bool vrniPodpis);
        string VrniRezerviranTerminXML(string idTermina);
        string VrniRezerviraneTerminePacientaXML(string pacientZZZSId, string sifraStoritve, bool vrniSprejeteTermine);
        /// <summary>
        /// DateTime cannot be null, so each date has a bool flag saying whether it was set. A date
        /// whose flag is false should be treated as unset.
        /// </summary>
        string VrniSeznamNapotnicXML(
            string pacientId,
            string zdravnikId,
            DateTime datumOd,
            bool datumOdIzbran,
            DateTime datumDo,
            bool datumDoIzbran,
            S26StatusNapotnice[] statusi);

        string VrniProsteBlokTermineXML(S34Regija regija, string sifraStoritve, S22StopnjaNujnosti stopnjaNujnosti);

        /// <summary>
        /// The NullableBoolean zaNavedenimCasom is passed as an XML string here, so its third
        /// state, no value, can be expressed.
        /// </summary>
        string PriklicTerminaXML(
            string sifraInstitucije,
            string sifraStoritve,
            string idNapotnice,
            S22StopnjaNujnosti nujnost,
            DateTime zacetniDatum,
            string pacientXML,
            string diagnoza,
            string cas,
            string zaNavedenimCasomXML);

        /// <summary>
        /// Version 1 takes the patient request and medical condition as plain bools.
        /// RezervirajTerminV2XML takes them as strings, in place of the S38 and S39 enums.
        /// </summary>
        string RezervirajTerminXML(
            string prostiTerminXML,
            string pacientXML,
            string idNapotnice,
            string diagnoza,
            bool kontrolniPregled,
            bool zahtevaPacienta,
            bool medicinskoPogojeno,
            DateTime datumRezervacije);

        /// <summary>
        /// zahtevaPacienta and medicinskoPogojeno are the string forms of the S38ZeljePacienta and
        /// S39MedicinskoPogojeno enums.
        /// </summary>
        string RezervirajTerminV2XML(
            string prostiTerminXML,
            string pacientXML,
            string idNapotnice,
            string diagnoza,
            bool kontrolniPregled,
            string zahtevaPacienta,
            string medicinskoPogojeno,
            DateTime datumRezervacije,
            bool zeliDolocenegaZdravnika,
            bool seznanjenOstaliTermini);

        string RazveljaviTerminXML(string rezerviranTerminXML, string razlogPreklica);
        /// <summary>
        /// razlogSifra is the string form of S37RazlogRazveljavitveNarocila. razlogOpis has the
        /// same length and character limits as in RazveljaviTerminV2.
        /// </summary>
        string RazveljaviTerminV2XML(string rezerviranTerminXML, string razlogSifra, string razlogOpis);
        string UstvariObiskNaNapotniciXML(
            string rezerviranTerminXML,
            string idNapotnice,
            string diagnoza,
            bool kontrolniPregled,
            bool zahtevaPacienta,
            bool medicinskoPogojeno);

        /// <summary>
        /// terminPoPotekuZakonskihRokovXML carries a NullableBoolean, so the documented empty case
        /// can be sent.
        /// </summary>
        string UstvariObiskNaNapotniciV2XML(
            string rezerviranTerminXML,
            string idNapotnice,
            string diagnoza,
            bool kontrolniPregled,
            string zahtevaPacienta,
            string medicinskoPogojeno,
            bool zeliDolocenegaZdravnika,
            bool seznanjenOstaliTermini,
            string terminPoPotekuZakonskihRokovXML);

        string PrestaviTerminXML(string rezerviranTerminXML, DateTime novDatum, string tipTermina);
        string PrestaviTerminV2XML(string rezerviranTerminXML, string novRezerviranTerminXML, string zahtevaPacienta, string medicinskoPogojeno);

        string RazveljaviObiskNaNapotniciXML(string rezerviranTerminXML, string idNapotnice, string razveljavitelj);
        string RazveljaviObiskNaNapotniciV2XML(
            string rezerviranTerminXML, 
            string idNapotnice, 
            string razveljavitelj,
            string razlogSifra,
            string razlogOpis);

        /// <summary>
        /// datumNaslKontrolnegaPregleda is always sent, but it only counts when
        /// datumNaslKontrolnegaPregledaDolocen is true. Otherwise expiry follows the guideline's
        /// validity period.
        /// </summary>
        string NapotnicaPorabljenaXML(
            string idNapotnice,
            string zdravnikIzvajalecId,
            DateTime datumIzvedbe,
            string sifraStoritve,
            DateTime datumNaslKontrolnegaPregleda,
            bool datumNaslKontrolnegaPregledaDolocen,
            bool brezNaslKontrolnegaPregleda,
            bool zacetekZdravljenja);

        string RazveljaviPoraboNapotniceXML(string idNapotnice, string razveljavitelj);
        string SprejemPacientaNaNapotnicoXML(string idNapotnice, string izvajalecXML, DateTime datumSprejema);
        string RazveljaviSprejemPacientaNaNapotnicoXML(string idNapotnice, string razveljavitelj);
        string OddajPrilogoNapotniceXML(
            string idNapotnice,
            byte[] priloga,
            DateTime datumNastanka,
            string metadataClassCode,
            string metadataTypeCode,
            string naslov);
        string PopraviPrilogoNapotniceXML(
            string idNapotnice,
            byte[] priloga,
            DateTime datumNastanka,
            string metadataClassCode,
            string metadataTypeCode,
            string naslov,
            string ihIdentifikacijaXML,
            string razlogZaSpremembo);
        string BrisiPrilogoNapotniceXML(string idNapotnice, string ihIdentifikacijaXML, string razlogZaBrisanje);
        string VrniPrilogoNapotniceXML(string ihIdentifikacijaXML, string idNapotnice);
        string VrniVsePrilogeNapotniceXML(string idNapotnice);

        /// <summary>
        /// virCertifikata and institucija are the string forms of S35VirCertifikata and
        /// Institucija.
        /// </summary>
        string LoginXML(string b64EncodedCertPublicKey, string virCertifikata, string institucija);
        string VrniStatusPrijaveXML();
        string LogoutXML();

        string KonfigurirajOkoljeXML(string okolje);
        string KonfigurirajXML(string konfiguracija);


        string VizualizacijaNapotniceXML(string napotnicaXML);

        string VizualizacijaInPodpisNapotniceXML(string napotnicaXML, string ihIdentifikacijaXML);

        string VizualizacijaInPodpisPopravkaNapotniceXML(string napotnicaXML, string ihIdentifikacijaXML);

        string VizualizacijaInPodpisRazveljavitveNapotniceXML(string napotnicaXML, string ihIdentifikacijaXML);

        /// <summary>
        /// The two PreveriPodpisDokumentaXML overloads differ only in their second parameter: a
        /// signature string for an inline document, or an S01TipDokumenta for a document that is
        /// referenced by id.
        /// </summary>
        string PreveriPodpisDokumentaXML(string dokument, string podpis, bool prikaz);
        string PreveriPodpisDokumentaXML(string dokumentId, S01TipDokumenta tipDokumenta, bool prikaz);

        string IzbiraCertifikataXML();

        string VrniUrlZaOddajoVlogeXML(string zdravstveniDelavecBPI, string institucijaBPI, string email, string tel, string emso);

        string VrniNapotnicoPdfXML(string napotnicaId, string pacientZZZSId);

        string PopraviVeljavnostNapotniceXML(string napotnicaId, string pacientZZZSId, int veljavnost);

        string PingENARXML();

        string PingVSXML();

        string PingIKServerXML();

        string OddajCezmejniTerminXML(string cezmejniTerminXML);
    }
}
