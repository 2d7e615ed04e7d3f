/*
 * Argument kinds a persistent listener can take, starting from Void at zero.
 */
namespace LunarConsolePluginInternal {
    public enum LunarPersistentListenerMode {
        Void,
        Bool,
        Int,
        Float,
        String,
        Object
    }
}
