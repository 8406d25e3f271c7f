/*
 * Keyboard key and gamepad button codes used for key bindings, numbered in one run: keyboard codes
 * 0 to 63, then gamepad codes 64 to 79. The aliases at the end mark those two blocks. A code is a
 * keyboard key when it lies between KeyBoardStart and KeyBoardEnd inclusive, and a gamepad button
 * when it lies between GamepadStart and GamepadEnd.
 */
namespace ObnoZo.Input
{
    public enum KeyBindCode
    {
        /// <summary>
        /// None is -1, which lies outside both ranges.
        /// </summary>
        None = -1,

        A = 0,
        B = 1,
        C = 2,
        D = 3,
        E = 4,
        F = 5,
        G = 6,
        H = 7,
        I = 8,
        J = 9,
        K = 10,
        L = 11,
        M = 12,
        N = 13,
        O = 14,
        P = 15,
        Q = 16,
        R = 17,
        S = 18,
        T = 19,
        U = 20,
        V = 21,
        W = 22,
        X = 23,
        Y = 24,
        Z = 25,

        Alpha1 = 26,
        Alpha2 = 27,
        Alpha3 = 28,
        Alpha4 = 29,
        Alpha5 = 30,
        Alpha6 = 31,
        Alpha7 = 32,
        Alpha8 = 33,
        Alpha9 = 34,
        Alpha0 = 35,

        F1 = 36,
        F2 = 37,
        F3 = 38,
        F4 = 39,
        F5 = 40,
        F6 = 41,
        F7 = 42,
        F8 = 43,
        F9 = 44,
        F10 = 45,
        F11 = 46,
        F12 = 47,

        Escape = 48,
        Tab = 49,
        CapsLock = 50,
        Control = 51,
        Shift = 52,
        Alt = 53,
        Delete = 54,
        Space = 55,
        Return = 56,
        Backspace = 57,

        PageUp = 58,
        PageDown = 59,

        ArrowUp = 60,
        ArrowDown = 61,
        ArrowLeft = 62,
        ArrowRight = 63,

        PadNorth = 64,
        PadSouth = 65,
        PadWest = 66,
        PadEast = 67,
        PadR1 = 68,
        PadR2 = 69,
        PadL1 = 70,
        PadL2 = 71,
        PadStart = 72,
        PadSelect = 73,
        PadDUp = 74,
        PadDDown = 75,
        PadDLeft = 76,
        PadDRight = 77,
        PadR3 = 78,
        PadL3 = 79,

        /// <summary>
        /// These aliases reuse the values of existing members. A new keyboard code added after
        /// ArrowRight therefore falls outside the keyboard range unless KeyBoardEnd is moved as
        /// well.
        /// </summary>
        KeyBoardStart = A,
        KeyBoardEnd = ArrowRight,
        GamepadStart = PadNorth,
        GamepadEnd = PadL3,
    }
}
