namespace TALRITIX.eHealth.IK.DigSig.PinCaching
{
    /// <summary>
    /// Implementacija predpomnjenja gesel kartice.
    /// </summary>
    public enum PinCacherImplementation
    {
        PinManager
    }
}
