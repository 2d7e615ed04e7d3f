/*
 * Callback shapes for native messages: one takes a string, the other a string dictionary.
 */
namespace LunarConsolePlugin {
    internal delegate void LunarConsoleNativeMessageCallback(string message);
    internal delegate void LunarConsoleNativeMessageHandler(System.Collections.Generic.IDictionary<string, string> data);
}
