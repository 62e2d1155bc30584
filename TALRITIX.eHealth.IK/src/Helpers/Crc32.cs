namespace TALRITIX.eHealth.IK.Helpers
{
}
