// Stand-in for the namespaces Coffee.UIEffects and Stores: the game imports them but uses none of their types.
namespace Coffee.UIEffects
{
    internal static class Placeholder
    {
    }
}

namespace Stores
{
    internal static class Placeholder
    {
    }
}
