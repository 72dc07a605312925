// Namespaces that `using` lines name and that hold nothing the game uses.
namespace TFramework
{
}

namespace Rabbet.UI
{
}
