/*
 * Placement codes as plain int constants, from Top at 1 to Center at 5.
 */
namespace TapsellPlusSDK.models {
    public struct Gravity {
        public const int Top = 1, Bottom = 2, Left = 3, Right = 4, Center = 5;
    }
}
