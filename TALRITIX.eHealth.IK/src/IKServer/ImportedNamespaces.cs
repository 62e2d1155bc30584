// Namespaces that the IKServer operations (OperationsENAR, IOperationsENAR, Operations, FileWatcher) import without
// using anything of theirs.
namespace TALRITIX.eHealth.IK.Enarocanje.WSClient { }

namespace TALRITIX.eHealth.IK.Types { }

namespace TALRITIX.eHealth.IK.Model.EPredpisi { }

namespace TALRITIX.eHealth.IK.Model.EIzdaja { }

namespace TALRITIX.eHealth.IK.Model.PrehodPoravnavaModel { }

namespace TALRITIX.eHealth.IK.Konfiguracija.ServiceClient { }
