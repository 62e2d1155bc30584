// VarnostnaShema asks IKServer for the signed-in user's data when the library runs in a remote-desktop session. The
// IKServer operations (IOperations.cs, IOperationsENAR.cs, OperationsFactory.cs and what they return) do not compile
// yet; until they join the build, this file stands for them with only what VarnostnaShema calls, and the remote path
// answers that remote work is not available. Delete each declaration here when its own file joins the build.
using System;
using System.Collections.Generic;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.VarnostnaShema;

namespace TALRITIX.eHealth.IK.IKServer
{
    public interface IOperationsENAR
    {
        Institucija VrniInstitucijo();
        string VrniIdBPI();
        string VrniId();
        string VrniNaziv();
        bool IsFarmacevt();
        bool IsSestraAdministrator();
        List<string> VrniVloge();
        string GetClientCertificatePublicKey();
        DateTime GetTokenExpirationDate();
        bool HasInstitutionAuthorization(string idBPI);
    }

    public static partial class OperationsFactory
    {
        public static IOperationsENAR GetOperationsProxy(IVarnostnaShema varnostnaShema, ICOSWebService cosServiceAdapter)
        {
            throw new SplosnaIzjema("Oddaljeno delo prek IKServer ni na voljo.", "RemoteNotAvailable", null);
        }
    }
}
