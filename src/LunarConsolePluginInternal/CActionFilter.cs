/*
 * Predicate that decides whether a given console action passes a filter.
 */
namespace LunarConsolePluginInternal {
    delegate bool CActionFilter(CAction action);
}
