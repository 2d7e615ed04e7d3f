/*
 * Console variable support types: a change callback, combinable flags starting at bit one (Hidden
 * 2, NoArchive 4, both 6), value types, exception warning modes and gestures.
 */
using System;

namespace LunarConsolePlugin {
    public delegate void CVarChangedDelegate(CVar cvar);

    [Flags]
    public enum CFlags {
        None = 0,
        Hidden = 1 << 1,
        NoArchive = 1 << 2
    }

    public enum CVarType {
        Boolean,
        Integer,
        Float,
        String
    }

    public enum ExceptionWarningDisplayMode {
        None,
        Errors,
        Exceptions,
        All
    }

    public enum Gesture {
        None,
        SwipeDown
    }
}
