// Stand-in for the Lunar Console plug-in: the types its kept files name, empty.
namespace LunarConsolePlugin
{
    public class CVar { }
}

namespace LunarConsolePluginInternal
{
    public class CAction { }

    public class CRegistry { }
}
