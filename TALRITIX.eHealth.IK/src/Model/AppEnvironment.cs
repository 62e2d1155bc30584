namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Aplikacija in okolje; ključ v IKConfig.Deployments, zato se primerja po vrednosti.
    /// </summary>
    public struct AppEnvironment
    {
        public Application Application { get; set; }
        public Environment Environment { get; set; }
    }
}
