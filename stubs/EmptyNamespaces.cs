// Namespaces that the first commit's scripts import with `using` but take no type from (libraries of the original
// project that the scripts here do not use), so that those using lines compile and stay as they were. Each holds one
// internal marker type only because a namespace with no type at all is not written into the assembly.
namespace A4.Common { internal static class Imported { } }
namespace Dormedex.Ugui { internal static class Imported { } }
namespace EasyMobile { internal static class Imported { } }
namespace Helper { internal static class Imported { } }
namespace Husky { internal static class Imported { } }
namespace IAP { internal static class Imported { } }
namespace Obvofen.Common { internal static class Imported { } }
namespace Obvofen.Core.Unity { internal static class Imported { } }
namespace Obvofen.Core.Unity.Audios { internal static class Imported { } }
namespace Obvofen.Core.Unity.Services.Native { internal static class Imported { } }
namespace PathologicalGames { internal static class Imported { } }
namespace PrefferAuto { internal static class Imported { } }
namespace TickedPriorityQueue { internal static class Imported { } }
namespace Unity.Extensions.IO { internal static class Imported { } }
