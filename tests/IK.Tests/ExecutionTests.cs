/*
 * Checks how Execution.ExecuteAndHandleErrors turns an action's outcome into an Odgovor. Library
 * exceptions, register warnings in a CDAWrapper, SOAP faults and other exceptions each become a
 * status plus messages, and a failing precondition stops the action. Run wraps the call; Fails
 * throws one exception through Run, asserts the status and the single message, and returns that
 * message.
 */
using System;
using System.Web.Services.Protocols;
using System.Xml;
using TALRITIX.eHealth.IK;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;
using Xunit;

namespace IK.Tests
{
    public class ExecutionTests
    {
        /// <summary>
        /// The callback passed as second argument does nothing, so only the Odgovor that Execution
        /// builds is checked; a null preCondition means no check runs first.
        /// </summary>
        private static Odgovor Run(Func<object> akcija, Action preCondition = null)
        {
            return Execution.ExecuteAndHandleErrors<Odgovor>(akcija, (r, o) => { }, preCondition);
        }

        private static Sporocilo Fails(Exception ex, S11StatusOperacije status)
        {
            var odgovor = Run(() => throw ex);
            Assert.Equal(status, odgovor.Status);
            // Assert.Single fails unless exactly one message came back and returns it, so every
            // exception case here must yield exactly one message.
            return Assert.Single(odgovor.SeznamSporocil);
        }

        [Fact]
        public void LibraryExceptionsBecomeStatusAndMessage()
        {
            // SplosnaIzjema's third argument becomes the message Id and its second the Sifra. The
            // code SignatureCanceled lowers the status to Opozorilo for SplosnaIzjema and
            // VlogaIzjema alike, while AddNewRole stays Napaka.
            Assert.Equal("1", Fails(new SplosnaIzjema("napaka", "KODA", "1"), S11StatusOperacije.Napaka).Id);
            Assert.Equal("KODA", Fails(new SplosnaIzjema("napaka", "KODA", "1"), S11StatusOperacije.Napaka).Sifra);
            Assert.Equal("SignatureCanceled", Fails(new SplosnaIzjema("preklic", "SignatureCanceled", null), S11StatusOperacije.Opozorilo).Sifra);
            Assert.Equal("SignatureCanceled", Fails(new VlogaIzjema("preklic", "SignatureCanceled", "u"), S11StatusOperacije.Opozorilo).Sifra);
            Assert.Equal("AddNewRole", Fails(new VlogaIzjema("vloga", "AddNewRole", "u"), S11StatusOperacije.Napaka).Sifra);
            Assert.Equal("komunikacija", Fails(new KomunikacijskaIzjema("komunikacija"), S11StatusOperacije.Napaka).Opis);
            // ENarocanjeIzjema's third argument becomes the Sifra; IsWarning on it, like Opozorilo
            // on InterakcijskaIzjema, turns the status into a warning.
            Assert.Equal("3007", Fails(new ENarocanjeIzjema("cos", null, "3007"), S11StatusOperacije.Napaka).Sifra);
            Fails(new ENarocanjeIzjema("cos") { IsWarning = true }, S11StatusOperacije.Opozorilo);
            Assert.Equal("NiInterakcij", Fails(new InterakcijskaIzjema("Ni interakcij.", "NiInterakcij") { Opozorilo = true }, S11StatusOperacije.Opozorilo).Sifra);
            Fails(new InterakcijskaIzjema("lexi", "X"), S11StatusOperacije.Napaka);
        }

        [Fact]
        public void RegisterWarningsBecomeMessagesErrorsFirst()
        {
            // The same wrapper is both thrown inside EReceptiIzjema and returned as the action's
            // result, and the two paths must give the same answer.
            var cda = new CDAWrapper
            {
                warning = new[]
                {
                    new WarningType { faultcode = "W1", faultstring = "opozorilo", faulttype = WarningTypeFaulttype.W },
                    new WarningType { faultcode = "E1", faultstring = "napaka", faulttype = WarningTypeFaulttype.E, medicineid = "7" }
                }
            };

            var thrown = Run(() => throw new EReceptiIzjema(cda));
            var returned = Run(() => cda);
            var onlyWarning = Run(() => new CDAWrapper { warning = new[] { cda.warning[0] } });

            foreach (var odgovor in new[] { thrown, returned })
            {
                Assert.Equal(S11StatusOperacije.Napaka, odgovor.Status);
                // The E entry comes first although it is second in the array, and its medicineid 7
                // becomes the message Id. One E makes the status Napaka, while a W alone gives
                // Opozorilo.
                Assert.Equal(new[] { "E1", "W1" }, Array.ConvertAll(odgovor.SeznamSporocil, s => s.Sifra));
                Assert.Equal("7", odgovor.SeznamSporocil[0].Id);
            }
            Assert.Equal(S11StatusOperacije.Opozorilo, onlyWarning.Status);
        }

        [Fact]
        public void SoapAndUnknownExceptionsBecomeServerAndInternalErrors()
        {
            // A SOAP message that starts with the number 2001 is mapped to a code and a
            // description, and one without a leading number gets no code. Any other exception
            // becomes an internal error with details attached.
            var cos = Fails(new SoapException("2001 - Required field", XmlQualifiedName.Empty), S11StatusOperacije.Napaka);
            var plain = Fails(new SoapException("no code", XmlQualifiedName.Empty), S11StatusOperacije.Napaka);
            var other = Fails(new InvalidOperationException("x"), S11StatusOperacije.Napaka);

            Assert.Equal("COS_RequiredFieldEmpty", cos.Sifra);
            Assert.Contains("Zahtevano polje je prazno.", cos.Opis);
            Assert.Null(plain.Sifra);
            Assert.StartsWith("Notranja napaka IK (x)", other.Opis);
            Assert.NotEmpty(other.SeznamPodrobnostiNapake);
        }

        [Fact]
        public void FailedPreconditionStopsTheAction()
        {
            var ran = false;
            // The throwing precondition keeps the action from running, and its exception alone
            // becomes the message; a plain string result with no precondition gives OK.
            var odgovor = Run(() => { ran = true; return null; }, () => throw new SplosnaIzjema("prijava", "UserNotLoggedIn", string.Empty));

            Assert.False(ran);
            Assert.Equal("UserNotLoggedIn", Assert.Single(odgovor.SeznamSporocil).Sifra);
            Assert.Equal(S11StatusOperacije.OK, Run(() => "rezultat").Status);
        }
    }
}
