// Namespaces that the eOrdering operations (OperationsENAR, IOperationsENAR) import without using anything of theirs.
namespace TALRITIX.eHealth.IK.Enarocanje.WSClient { }

namespace TALRITIX.eHealth.IK.Types { }

namespace TALRITIX.eHealth.IK.Model.EPredpisi { }

namespace TALRITIX.eHealth.IK.Model.EIzdaja { }
