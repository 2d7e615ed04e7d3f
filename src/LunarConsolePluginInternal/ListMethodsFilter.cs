/*
 * Predicate over reflected methods, returning whether a given method passes.
 */
using System.Reflection;

namespace LunarConsolePluginInternal {
    public delegate bool ListMethodsFilter(MethodInfo method);
}
