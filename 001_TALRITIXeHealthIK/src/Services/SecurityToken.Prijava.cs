namespace TALRITIX.eHealth.IK.Services
{
    public partial class SecurityToken
    {
        static partial void SubscribeToSignIn()
        {
            VarnostnaShema.VarnostnaShema.OnAuthenticated += Authenticated;
        }
    }
}
