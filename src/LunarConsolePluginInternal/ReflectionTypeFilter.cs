/*
 * Predicate over reflected types, returning whether a given Type passes.
 */
using System;

namespace LunarConsolePluginInternal {
    public delegate bool ReflectionTypeFilter(Type type);
}
