using TALRITIX.eHealth.IK.Documents.Creators.eRecepti;
using TALRITIX.eHealth.IK.Documents.Readers.eRecepti;

namespace TALRITIX.eHealth.IK.Documents
{
    /// <summary>
    /// Pisec in bralec dokumentov HL7 CDA za pakete receptov in izdaje zdravil.
    /// </summary>
    public static class DocumentFactoryRecepti
    {
        public static XmlCreator CreateCreator()
        {
            return new XmlCreator();
        }

        public static XmlReaderBase CreateReader(string cda)
        {
            return new XmlReaderBase(cda);
        }

        public static XmlReaderBase CreateReader(string cda, QueryService.PrescriptionMetadata metadata)
        {
            return new XmlReaderBase(cda, metadata);
        }
    }
}
