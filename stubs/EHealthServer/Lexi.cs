// Stand-in for the Lexi drug-knowledge web service (LexiInterakcije.asmx): drug interactions, contraindications and
// WADA (anti-doping) checks. It accepts only the client id that data/lexi.xml registers for each feature, and computes
// every answer from that file for the national codes and ingredients the request sends: the interacting pairs of the
// sent drugs (with their monographs to the requested depth and, in the filtered operation, only pairs of at least the
// given severity and reliability and of the given onset), the contraindications that apply to the patient's
// pregnancy, breastfeeding, age and sex, and the WADA entry of each drug. Codes it does not know come back as unknown
// drugs. PridobiDokumentZaId answers the monograph of a pair as HTML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml.Linq;

namespace EHealthServer
{
    public static partial class Services
    {
        static partial void RegisterLexi(StandIn server)
        {
            var lexi = new Lexi(XDocument.Load(Path.Combine(StandIn.DataFolder, "lexi.xml")).Root);
            server.Route("/LexiInterakcije.asmx", lexi.Handle);
        }
    }

    internal class Lexi
    {
        private static readonly XNamespace Ns = "http://tempuri.org/";
        private static readonly string[] Stopnje = { "Informational", "Use cautiously", "Extreme caution", "Not recommended", "Contraindicated" };
        private static readonly string[] Resnosti = { "Minor", "Moderate", "Major" };
        private static readonly string[] Zanesljivosti = { "Poor", "Fair", "Good", "Excellent" };
        private static readonly string[] Nastopi = { "Rapid", "Delayed" };
        private static readonly string[] Spoli = { "Null", "Moski", "Zenski" };
        private readonly XElement data;

        public Lexi(XElement data)
        {
            this.data = data;
        }

        private class Pripravek
        {
            public XElement Poslano, Zdravilo;
            public string Sifra;
            public List<XElement> Ucinkovine;
        }

        public Response Handle(Request request)
        {
            var op = request.SoapOperation;
            if (op == null)
                return Soap.Fault("Client", "Pričakovana je zahteva SOAP.");
            var ime = op.Name.LocalName;
            var namen = ime == "Kontraindikacije" ? "Kontraindikacije" : ime == "Wada" ? "WADA" : "Interakcije";
            object[] rezultat;
            if (!data.Elements("Odjemalec").Any(o => (string)o.Attribute("id") == Param(op, "clientId") && (string)o.Attribute("namen") == namen))
                rezultat = Opombe(6, "Neveljavna identifikacija odjemalca.");
            else if (ime == "AnalizaInterakcijZdravilInUcinkovin" || ime == "AnalizaInterakcijZdravilInUcinkovin2")
                rezultat = Interakcije(op, ime.EndsWith("2"));
            else if (ime == "PridobiDokumentZaId")
                rezultat = Dokument(Param(op, "dokumentId"));
            else if (ime == "Kontraindikacije")
                rezultat = Kontraindikacije(op);
            else if (ime == "Wada")
                rezultat = Wada(op.Element(Ns + "sifreZdravil").Elements(Ns + "string").Select(s => s.Value).ToList());
            else
                return Soap.Fault("Client", "Neznana operacija " + ime + ".");
            return Soap.Reply(new XElement(Ns + (ime + "Response"), new XElement(Ns + (ime + "Result"), rezultat)));
        }

        private object[] Interakcije(XElement op, bool filtrirano)
        {
            XElement podatki;
            try { podatki = XDocument.Parse(Param(op, "podatki")).Root; }
            catch (Exception e) { return Opombe(5, "Podatki o zdravilih niso veljaven XML: " + e.Message); }
            var pripravki = podatki.Elements("Pripravek").Select(p =>
            {
                var sifra = (string)p.Element("Zdravilo");
                var zdravilo = Zdravilo(sifra);
                var ucinkovine = (p.Element("Ucinkovine")?.Elements("Ucinkovina") ?? Enumerable.Empty<XElement>())
                    .Select(u => new XElement("Ucinkovina", new XAttribute("id", (string)u.Element("UcinkovinaID")), new XAttribute("naziv", (string)u.Element("UcinkovinaNaziv") ?? "")))
                    .Concat(zdravilo?.Elements("Ucinkovina") ?? Enumerable.Empty<XElement>()).ToList();
                return new Pripravek { Poslano = p, Sifra = sifra, Zdravilo = zdravilo, Ucinkovine = ucinkovine };
            }).ToList();
            var neznana = pripravki.Where(p => p.Ucinkovine.Count == 0).ToList();

            var pari = new List<Tuple<XElement, XElement>>();
            for (var i = 0; i < pripravki.Count; i++)
                for (var j = i + 1; j < pripravki.Count; j++)
                    foreach (var u1 in pripravki[i].Ucinkovine)
                        foreach (var u2 in pripravki[j].Ucinkovine)
                        {
                            var interakcija = data.Elements("Interakcija").FirstOrDefault(x =>
                                (string)x.Attribute("a") == (string)u1.Attribute("id") && (string)x.Attribute("b") == (string)u2.Attribute("id") ||
                                (string)x.Attribute("b") == (string)u1.Attribute("id") && (string)x.Attribute("a") == (string)u2.Attribute("id"));
                            if (interakcija != null && (!filtrirano || Ustreza(interakcija, op)))
                                pari.Add(Tuple.Create(interakcija, Par(interakcija, pripravki[i], u1, pripravki[j], u2)));
                        }

            var stopnja = int.Parse(Param(op, "stopnjaMonografije"));
            var analiza = stopnja == 0
                ? new XElement(Ns + "Analiza", new XElement(Ns + "interactPairList", pari.Select(p => p.Item2)))
                : new XElement(Ns + "Analiza", new XElement(Ns + "interactPairListAndContent", pari.GroupBy(p => p.Item1).Select(g =>
                    new XElement(Ns + "interactPairAndContent",
                        new XElement(Ns + "interactPairList", g.Select(p => p.Item2)),
                        new XElement(Ns + "interactMonographList", Monografija(g.Key, stopnja))))));
            var status = pari.Count > 0 ? (neznana.Count > 0 ? 2 : 1) : (neznana.Count > 0 ? 3 : 4);
            return Opombe(status, null, neznana.Select(p => p.Sifra)).Concat(new object[] { analiza }).ToArray();
        }

        /// <summary>Filter: najmanjša resnost (1..3), najmanjša zanesljivost (1..4) in nastop (1 hiter, 2 z zamikom); 0 ne filtrira.</summary>
        private static bool Ustreza(XElement interakcija, XElement op)
        {
            int resnost = int.Parse(Param(op, "resnost")), raven = int.Parse(Param(op, "ravenDokumentacije")), nastop = int.Parse(Param(op, "nastop"));
            return Array.IndexOf(Resnosti, (string)interakcija.Attribute("resnost")) + 1 >= resnost
                && Array.IndexOf(Zanesljivosti, (string)interakcija.Attribute("zanesljivost")) + 1 >= raven
                && (nastop == 0 || Array.IndexOf(Nastopi, (string)interakcija.Attribute("nastop")) + 1 == nastop);
        }

        private static XElement Par(XElement interakcija, Pripravek p1, XElement u1, Pripravek p2, XElement u2)
        {
            return new XElement(Ns + "interactPair", Element("item1", p1, u1), Element("item2", p2, u2),
                new XElement(Ns + "riskRating", (string)interakcija.Attribute("tveganje")),
                new XElement(Ns + "docId", (string)interakcija.Attribute("id")));
        }

        private static XElement Element(string ime, Pripravek p, XElement ucinkovina)
        {
            var oblikaId = (string)p.Poslano.Element("FarmacevtskaOblikaID");
            return new XElement(Ns + ime,
                p.Sifra == null ? null : new XElement(Ns + "cbzSifra", p.Sifra),
                new XElement(Ns + "name", (string)ucinkovina.Attribute("naziv")),
                new XElement(Ns + "genericId", (string)ucinkovina.Attribute("id")),
                p.Zdravilo == null ? null : new XElement(Ns + "cbzNaziv", (string)p.Zdravilo.Attribute("naziv")),
                new XElement(Ns + "Pripravek",
                    oblikaId == null ? null : new XElement(Ns + "FarmacevtskaOblikaID", oblikaId),
                    p.Poslano.Element("FarmacevtskaOblika") == null ? null : new XElement(Ns + "FarmacevtskaOblika", (string)p.Poslano.Element("FarmacevtskaOblika")),
                    new XElement(Ns + "Ucinkovine", p.Ucinkovine.Select(u => new XElement(Ns + "UcinkovinaModel",
                        new XElement(Ns + "UcinkovinaID", (string)u.Attribute("id")), new XElement(Ns + "UcinkovinaNaziv", (string)u.Attribute("naziv")))))));
        }

        /// <summary>Monografija para: osnovna (1) ima naslov, povzetek in ocene, polna (2) še obravnavo, razlago, opombe in člane.</summary>
        private XElement Monografija(XElement interakcija, int stopnja)
        {
            Func<string, string, XElement> polje = (ime, vrednost) => vrednost == null ? null : new XElement(Ns + ime, vrednost);
            return new XElement(Ns + "interactMonograph",
                new XElement(Ns + "interactMonographFields", new XElement(Ns + "interactMonographFields",
                    polje("title", (string)interakcija.Element("Naslov")),
                    polje("summary", (string)interakcija.Element("Povzetek")),
                    polje("risk", (string)interakcija.Attribute("tveganje")),
                    polje("severity", (string)interakcija.Attribute("resnost")),
                    polje("reliability", (string)interakcija.Attribute("zanesljivost")),
                    polje("onset", (string)interakcija.Attribute("nastop")),
                    stopnja < 2 ? null : polje("management", (string)interakcija.Element("Obravnava")),
                    stopnja < 2 ? null : polje("discussion", (string)interakcija.Element("Razlaga")),
                    stopnja < 2 ? null : polje("footnotes", (string)interakcija.Element("Opombe")),
                    stopnja < 2 ? null : polje("members", Ucinkovina((string)interakcija.Attribute("a")) + "; " + Ucinkovina((string)interakcija.Attribute("b"))))),
                new XElement(Ns + "documentId", (string)interakcija.Attribute("id")));
        }

        private object[] Dokument(string dokumentId)
        {
            var x = data.Elements("Interakcija").FirstOrDefault(i => (string)i.Attribute("id") == dokumentId);
            if (x == null)
                return Opombe(5, "Dokument " + dokumentId + " ne obstaja.");
            var html = new XElement("html", new XElement("body",
                new XElement("h1", (string)x.Element("Naslov")),
                new XElement("p", "Člani: " + Ucinkovina((string)x.Attribute("a")) + ", " + Ucinkovina((string)x.Attribute("b"))),
                new XElement("p", "Tveganje: " + (string)x.Attribute("tveganje") + ", resnost: " + (string)x.Attribute("resnost")
                    + ", zanesljivost: " + (string)x.Attribute("zanesljivost") + ", nastop: " + (string)x.Attribute("nastop")),
                new[] { "Povzetek", "Obravnava", "Razlaga", "Opombe" }.Where(r => x.Element(r) != null)
                    .SelectMany(r => new[] { new XElement("h2", r), new XElement("p", (string)x.Element(r)) })));
            return Opombe(1, null).Concat(new object[] { new XElement(Ns + "Dokument", html.ToString(SaveOptions.DisableFormatting)) }).ToArray();
        }

        private object[] Kontraindikacije(XElement op)
        {
            List<Dictionary<string, string>> zdravila;
            try { zdravila = new JavaScriptSerializer().Deserialize<Dictionary<string, List<Dictionary<string, string>>>>(Param(op, "zdravila"))["Zdravila"]; }
            catch (Exception) { return Opombe(5, "Seznam zdravil ni podan ali ni veljaven JSON."); }
            Func<string, int> stevilo = ime => int.Parse(Param(op, ime));
            var rojstvo = Param(op, "datumRojstva");
            var starost = rojstvo == null ? (int?)null : Starost(DateTime.Parse(rojstvo, CultureInfo.InvariantCulture));
            var spol = Spoli[stevilo("spol")];

            var neznana = new List<string>();
            var seznam = new List<XElement>();
            foreach (var sifra in zdravila.Select(z => z["cbzSifra"]))
            {
                var zdravilo = Zdravilo(sifra);
                if (zdravilo == null)
                {
                    neznana.Add(sifra);
                    continue;
                }
                Func<string, bool, string, XElement> kategorija = (ime, velja, stopnjaParam) => new XElement(Ns + (ime + "List"),
                    zdravilo.Elements(ime).Where(k => velja && Array.IndexOf(Stopnje, (string)k.Attribute("stopnja")) >= stevilo(stopnjaParam)
                            && (ime != "Starost" || starost >= (int)k.Attribute("od") && starost < (int)k.Attribute("do"))
                            && (ime != "Spol" || (string)k.Attribute("spol") == spol))
                        .Select(k => new XElement(Ns + ime,
                            new XElement(Ns + "Odgovor", (string)k.Attribute("odgovor")),
                            new XElement(Ns + "Stopnja", (string)k.Attribute("stopnja")),
                            new XElement(Ns + "Monograph", MonografijaKontraindikacije(zdravilo, k)))));
                var kategorije = new[] { kategorija("Nosecnost", stevilo("nosecnost") == 1, "nosecnostStopnja"), kategorija("Dojenje", stevilo("dojenje") == 1, "dojenjeStopnja"),
                    kategorija("Starost", starost != null, "starostStopnja"), kategorija("Spol", true, "spolStopnja") };
                if (kategorije.Any(k => k.HasElements) || stevilo("infoZdravila") == 1)
                    seznam.Add(new XElement(Ns + "Kontraindikacije", new XElement(Ns + "CbzSifra", sifra),
                        new XElement(Ns + "Naziv", (string)zdravilo.Attribute("naziv")), kategorije));
            }
            var najdene = seznam.Any(z => z.Elements().Any(k => k.Name.LocalName.EndsWith("List") && k.HasElements));
            var status = najdene ? (neznana.Count > 0 ? 2 : 1) : (neznana.Count > 0 ? 3 : 4);
            return Opombe(status, null, neznana).Concat(new object[] { new XElement(Ns + "KontraindikacijeList", seznam) }).ToArray();
        }

        /// <summary>Monografija v obliki, ki jo knjižnica bere v MonografijaKontraindikacije; izbire s seznami možnosti storitve.</summary>
        private static string MonografijaKontraindikacije(XElement zdravilo, XElement k)
        {
            Func<string, string, string, string[], XElement> izbira = (skupina, ime, izbrano, moznosti) =>
                izbrano == null ? null : new XElement(skupina, new XElement("selected", izbrano), moznosti.Select(m => new XElement(ime, m)));
            return new XElement("MonografijaKontraindikacije",
                new XElement("Naslov", (string)zdravilo.Attribute("naziv") + ": " + k.Name.LocalName.ToLowerInvariant()),
                new XElement("Besedilo", k.Value),
                izbira("severitylevels", "severitylevel", (string)k.Attribute("stopnja"), Stopnje),
                izbira("placentaltransfers", "placentaltransfer", (string)k.Attribute("transfer"), new[] { "Maybe", "No", "Yes", "Unknown" }),
                izbira("breastfeedingexcreteds", "breastfeedingexcreted", (string)k.Attribute("izlocanje"), new[] { "Yes", "No", "Unknown" }),
                izbira("breastfeedingaaps", "breastfeedingaap", (string)k.Attribute("aap"), new[] { "Compatible", "Use with caution", "Unknown effect" }),
                izbira("breastfeedingratings", "breastfeedingrating", (string)k.Attribute("ocena"), new[] { "Compatible", "Probably compatible", "Use with caution", "Not recommended" })
            ).ToString();
        }

        private object[] Wada(List<string> sifre)
        {
            var postavke = sifre.Select(sifra =>
            {
                var zdravilo = Zdravilo(sifra);
                var w = zdravilo?.Element("Wada");
                if (w == null)
                    return new XElement(Ns + "WadaItem", new XElement(Ns + "CBZCode", sifra));
                var u = zdravilo.Element("Ucinkovina");
                Func<string, string, XElement> polje = (ime, vrednost) => vrednost == null ? null : new XElement(Ns + ime, vrednost);
                return new XElement(Ns + "WadaItem",
                    polje("Code", "LX-W" + (string)u.Attribute("id")),
                    polje("CBZCode", sifra),
                    polje("Status", (string)w.Attribute("status")),
                    polje("Kind", "Zdravilo"),
                    polje("Alert", (string)w.Attribute("opozorilo")),
                    polje("AlertClass", (string)w.Attribute("razred")),
                    polje("AllowedOutOfCompetition", (string)w.Attribute("izvenTekmovanj")),
                    polje("ProfessionalMonograph", new XElement("MonografijaWADA",
                        new XElement("Naslov", (string)zdravilo.Attribute("naziv") + " – " + (string)w.Attribute("status")),
                        new XElement("Besedilo", w.Value == "" ? "Učinkovina ni na seznamu prepovedanih snovi." : w.Value)).ToString()),
                    w.Attribute("resnost") == null ? null : new XElement(Ns + "Severity", polje("Level", (string)w.Attribute("resnost")),
                        polje("Code", (string)w.Attribute("resnostKoda")), polje("Name", (string)w.Attribute("resnostNaziv"))),
                    new XElement(Ns + "Substance", polje("Type", "Učinkovina"), polje("Code", (string)u.Attribute("id")), polje("Name", (string)u.Attribute("naziv"))),
                    w.Attribute("razdelek") == null ? null : new XElement(Ns + "ListSection", polje("Code", (string)w.Attribute("razdelek")), polje("Name", (string)w.Attribute("razdelekNaziv"))));
            }).ToList();
            var neznana = postavke.Where(p => p.Element(Ns + "Code") == null).Select(p => (string)p.Element(Ns + "CBZCode")).ToList();
            var status = neznana.Count == postavke.Count ? 3 : neznana.Count > 0 ? 2 : 1;
            return Opombe(status, null, neznana).Concat(new object[] { new XElement(Ns + "Zdravila", postavke) }).ToArray();
        }

        private XElement Zdravilo(string sifra)
        {
            return sifra == null ? null : data.Elements("Zdravilo").FirstOrDefault(z => (string)z.Attribute("sifra") == sifra);
        }

        private string Ucinkovina(string id)
        {
            return (string)data.Elements("Zdravilo").Elements("Ucinkovina").FirstOrDefault(u => (string)u.Attribute("id") == id)?.Attribute("naziv");
        }

        private static int Starost(DateTime rojstvo)
        {
            var starost = DateTime.Today.Year - rojstvo.Year;
            return rojstvo.Date > DateTime.Today.AddYears(-starost) ? starost - 1 : starost;
        }

        private static string Param(XElement op, string ime)
        {
            var element = op.Element(Ns + ime);
            return element == null || (bool?)element.Attribute(XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance") + "nil") == true ? null : element.Value;
        }

        /// <summary>Opombe rezultata: status (0..6), sporočilo in zdravila, ki jih storitev ne pozna.</summary>
        private static object[] Opombe(int status, string sporocilo, IEnumerable<string> neznana = null)
        {
            var seznam = (neznana ?? Enumerable.Empty<string>()).ToList();
            if (sporocilo == null && seznam.Count > 0)
                sporocilo = "Zdravila brez podatkov: " + string.Join(", ", seznam) + ".";
            return new object[] { new XElement(Ns + "Opombe",
                sporocilo == null ? null : new XElement(Ns + "Sporocila", sporocilo),
                new XElement(Ns + "SifreZdravilBrezGenericIid", seznam.Select(s => new XElement(Ns + "Zdravilo", new XElement(Ns + "cbzSifra", s)))),
                new XElement(Ns + "IdTransakcije", Guid.NewGuid().ToString()),
                new XElement(Ns + "Status", new XElement(Ns + "ID", status))) };
        }
    }
}
