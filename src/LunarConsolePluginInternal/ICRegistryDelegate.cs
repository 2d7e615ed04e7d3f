/*
 * Observer told when the registry adds or removes an action, and when it registers or updates a
 * variable.
 */
namespace LunarConsolePluginInternal {
    public interface ICRegistryDelegate {
        void OnActionRegistered(CRegistry registry, CAction action);
        void OnActionUnregistered(CRegistry registry, CAction action);
        void OnVariableRegistered(CRegistry registry, LunarConsolePlugin.CVar cvar);
        void OnVariableUpdated(CRegistry registry, LunarConsolePlugin.CVar cvar);
    }
}
