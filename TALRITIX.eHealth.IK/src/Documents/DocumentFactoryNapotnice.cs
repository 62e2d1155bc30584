using TALRITIX.eHealth.IK.Documents.Creators.eNapotnice;
using TALRITIX.eHealth.IK.Documents.Readers.eNapotnice;
using TALRITIX.eHealth.IK.Helpers;

namespace TALRITIX.eHealth.IK.Documents
{
    /// <summary>
    /// Pisec in bralec dokumentov openEHR za eNapotnice.
    /// </summary>
    public static class DocumentFactoryNapotnice
    {
        /// <summary>
        /// Različica dokumenta in sporočil napotnic: nastavljena različica spletnih storitev COS (najmanj 1).
        /// </summary>
        public static int CreatorVersion
        {
            get { return RequestCreator.Version; }
        }

        public static NapotnicaCreator CreateCreator()
        {
            return new NapotnicaCreator();
        }

        public static NapotnicaReader CreateReader(string napotnica)
        {
            return new NapotnicaReader(napotnica);
        }
    }
}
