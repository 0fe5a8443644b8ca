// Stand-in for outside namespaces that src/ names in `using` lines but of which nothing is used (Spine, UI Extensions,
// DoozyUI, Yarn and other packages and leftovers): one empty declaration each, so those lines compile.
namespace App { }
namespace Assets.CoreScripts.Manager { }
namespace Cache { }
namespace CFUnit { }
namespace CString.Scripts { }
namespace Crypto { }
namespace DoozyUI { }
namespace EsotericSoftware.Spine { }
namespace Fight.UI { }
namespace FRIDAY.Debuger { }
namespace IxteVik { }
namespace KBEngine.Config { }
namespace KnowledgeItemModelConst { }
namespace model { }
namespace Module.Log { }
namespace Spine.Unity { }
namespace UGFramework.Utils { }
namespace UnityEngine.UI.Extensions.Tweens { }
namespace Yarn { }
