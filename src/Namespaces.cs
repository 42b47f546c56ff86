// The game's own namespaces that scripts import (using lines of the first commit) and that hold no type of this build.
namespace FancyScene { }
namespace Gameplay { }
namespace Simulation.Hud { }
namespace AssemblyCSharp { }
