namespace TALRITIX.eHealth.IK.Transform
{
    /// <summary>
    /// Razširitveni objekt (urn:XsltHelperExtensionObj), ki ga dobijo slogovne predloge za prikaz dokumentov.
    /// </summary>
    public class XsltHelper
    {
    }
}
