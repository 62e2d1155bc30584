/*
 * Checks the medicine list sent for an interaction check and throws SplosnaIzjema at the first
 * rule a medicine breaks. The two-argument overload forwards with checkNullOrEmpty set to true, so
 * there a missing or empty list is an error, while the three-argument form can return quietly
 * instead. Each medicine needs a national code or at least one active substance, every substance
 * given must carry a code, and in cbzOnly mode a medicine may not carry a substance array at all.
 */
using System.Collections.Generic;
using log4net;
using System.Reflection;
using TALRITIX.eHealth.IK.Model.Izjeme;

namespace TALRITIX.eHealth.IK.Validation
{
    public class InteractionValidator
    {
        private static readonly ILog Log = TALRITIX.eHealth.IK.Logger.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public static void Validate(TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Zdravilo[] zdravila, bool cbzOnly)
        {
            Validate(zdravila, cbzOnly, true);
        }

        public static void Validate(TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Zdravilo[] zdravila, bool cbzOnly, bool checkNullOrEmpty)
        {
            // Null and zero-length arrays are treated alike; with checkNullOrEmpty false nothing
            // else is checked and the call succeeds.
            if (zdravila == null || zdravila.Length == 0)
            {
                if (checkNullOrEmpty)
                {
                    throw new SplosnaIzjema("Seznam zdravil za preverjanje interakcij ni podan.");
                }
                else
                {
                    return;
                }
            }

            var zdraviloList = new List<TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Zdravilo>();
            foreach (var zdravilo in zdravila)
            {
                zdraviloList.Add(zdravilo);
            }

            zdraviloList.ForEach(delegate(TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Zdravilo zdravilo)
            {
                if (string.IsNullOrEmpty(zdravilo.NacionalnaSifra))
                {
                    if (zdravilo.Ucinkovine == null || zdravilo.Ucinkovine.Length == 0)
                    {
                        throw new SplosnaIzjema("Zdravilo v seznamu za preverjanje interakcij nima podane niti šifre zdravila, niti učinkovin.");
                    }
                }

                // The test is on null, not length: with cbzOnly true, a medicine that has a
                // national code and an empty substance array still throws, since only a null array
                // passes in that mode.
                if (zdravilo.Ucinkovine != null)
                {
                    if (cbzOnly)
                    {
                        throw new SplosnaIzjema("Učinkovine niso dovoljene.");
                    }

                    List<TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Ucinkovina> ucinkovinaList = new List<TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Ucinkovina>();
                    foreach (var ucinkovina in zdravilo.Ucinkovine)
                    {
                        ucinkovinaList.Add(ucinkovina);
                    }

                    ucinkovinaList.ForEach(delegate(TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Ucinkovina ucinkovina)
                    {
                        if (string.IsNullOrEmpty(ucinkovina.Sifra))
                        {
                            throw new SplosnaIzjema("V seznamu zdravil je podana učinkovina brez šifre.");
                        }
                    });
                }
            });

        }
    }
}
