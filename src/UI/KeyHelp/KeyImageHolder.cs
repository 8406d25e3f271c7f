/*
 * Maps a key code to a sprite in one serialized sprite array, using a table chosen by device input
 * type. DualShock and XInput each have their own pad table, and any other input type uses the
 * keyboard table. GetSprite returns the sprite, or null for a code the chosen table lacks. The
 * static GetSpriteIndex needs no instance and returns a remapped index rather than a table entry.
 */
using System.Collections.Generic;
using ObnoZo.Input;
using UnityEngine;

namespace ObnoZo.UI.KeyHelp {
  public class KeyImageHolder : MonoBehaviourEx {
    /// <summary>
    /// Every index the tables use must be in range, so this array needs at least 100 entries for
    /// the DualShock table to work.
    /// </summary>
    [SerializeField] private Sprite[] m_SpriteList;

    /// <summary>
    /// XInput pad codes map to indices 64 through 77.
    /// </summary>
    private static readonly Dictionary<KeyBindCode, int> c_XboxImageDictionary = new Dictionary<KeyBindCode, int>() {
      { KeyBindCode.PadNorth, 64 + 0 },
      { KeyBindCode.PadSouth, 64 + 1 },
      { KeyBindCode.PadEast, 64 + 2 },
      { KeyBindCode.PadWest, 64 + 3 },
      { KeyBindCode.PadR1, 64 + 4 },
      { KeyBindCode.PadR2, 64 + 5 },
      { KeyBindCode.PadL1, 64 + 6 },
      { KeyBindCode.PadL2, 64 + 7 },
      { KeyBindCode.PadStart, 64 + 8 },
      { KeyBindCode.PadSelect, 64 + 9 },
      { KeyBindCode.PadDUp, 64 + 10 },
      { KeyBindCode.PadDDown, 64 + 11 },
      { KeyBindCode.PadDLeft, 64 + 12 },
      { KeyBindCode.PadDRight, 64 + 13 },
    };

    /// <summary>
    /// The same pad codes as the XInput table, mapped to indices 86 through 99.
    /// </summary>
    private static readonly Dictionary<KeyBindCode, int> c_PsImageDictionary = new Dictionary<KeyBindCode, int>() {
      { KeyBindCode.PadNorth, 64 + 22 },
      { KeyBindCode.PadSouth, 64 + 23 },
      { KeyBindCode.PadEast, 64 + 24 },
      { KeyBindCode.PadWest, 64 + 25 },
      { KeyBindCode.PadR1, 64 + 26 },
      { KeyBindCode.PadR2, 64 + 27 },
      { KeyBindCode.PadL1, 64 + 28 },
      { KeyBindCode.PadL2, 64 + 29 },
      { KeyBindCode.PadStart, 64 + 30 },
      { KeyBindCode.PadSelect, 64 + 31 },
      { KeyBindCode.PadDUp, 64 + 32 },
      { KeyBindCode.PadDDown, 64 + 33 },
      { KeyBindCode.PadDLeft, 64 + 34 },
      { KeyBindCode.PadDRight, 64 + 35 },
    };

    /// <summary>
    /// Keyboard codes take indices 0 through 63, below all pad indices.
    /// </summary>
    public static readonly Dictionary<KeyBindCode, int> c_KeyboardImageDictionary = new Dictionary<KeyBindCode, int>() {
      { KeyBindCode.A, 0 },
      { KeyBindCode.B, 1 },
      { KeyBindCode.C, 2 },
      { KeyBindCode.D, 3 },
      { KeyBindCode.E, 4 },
      { KeyBindCode.F, 5 },
      { KeyBindCode.G, 6 },
      { KeyBindCode.H, 7 },
      { KeyBindCode.I, 8 },
      { KeyBindCode.J, 9 },
      { KeyBindCode.K, 10 },
      { KeyBindCode.L, 11 },
      { KeyBindCode.M, 12 },
      { KeyBindCode.N, 13 },
      { KeyBindCode.O, 14 },
      { KeyBindCode.P, 15 },
      { KeyBindCode.Q, 16 },
      { KeyBindCode.R, 17 },
      { KeyBindCode.S, 18 },
      { KeyBindCode.T, 19 },
      { KeyBindCode.U, 20 },
      { KeyBindCode.V, 21 },
      { KeyBindCode.W, 22 },
      { KeyBindCode.X, 23 },
      { KeyBindCode.Y, 24 },
      { KeyBindCode.Z, 25 },
      { KeyBindCode.Alpha1, 26 },
      { KeyBindCode.Alpha2, 27 },
      { KeyBindCode.Alpha3, 28 },
      { KeyBindCode.Alpha4, 29 },
      { KeyBindCode.Alpha5, 30 },
      { KeyBindCode.Alpha6, 31 },
      { KeyBindCode.Alpha7, 32 },
      { KeyBindCode.Alpha8, 33 },
      { KeyBindCode.Alpha9, 34 },
      { KeyBindCode.Alpha0, 35 },
      { KeyBindCode.F1, 36 },
      { KeyBindCode.F2, 37 },
      { KeyBindCode.F3, 38 },
      { KeyBindCode.F4, 39 },
      { KeyBindCode.F5, 40 },
      { KeyBindCode.F6, 41 },
      { KeyBindCode.F7, 42 },
      { KeyBindCode.F8, 43 },
      { KeyBindCode.F9, 44 },
      { KeyBindCode.F10, 45 },
      { KeyBindCode.F11, 46 },
      { KeyBindCode.F12, 47 },
      { KeyBindCode.Escape, 48 },
      { KeyBindCode.Tab, 49 },
      { KeyBindCode.CapsLock, 50 },
      { KeyBindCode.Control, 51 },
      { KeyBindCode.Shift, 52 },
      { KeyBindCode.Alt, 53 },
      { KeyBindCode.Delete, 54 },
      { KeyBindCode.Space, 55 },
      { KeyBindCode.Return, 56 },
      { KeyBindCode.Backspace, 57 },
      { KeyBindCode.PageUp, 58 },
      { KeyBindCode.PageDown, 59 },
      { KeyBindCode.ArrowUp, 60 },
      { KeyBindCode.ArrowDown, 61 },
      { KeyBindCode.ArrowLeft, 62 },
      { KeyBindCode.ArrowRight, 63 },
    };

    public Sprite GetSprite(DeviceInputType inputType, KeyBindCode keyBindCode) {
      if (inputType == DeviceInputType.DualShock) {
        // Codes missing from the table give null rather than throwing.
        return c_PsImageDictionary.ContainsKey(keyBindCode) ? m_SpriteList[c_PsImageDictionary[keyBindCode]] : null;
      } else if (inputType == DeviceInputType.XInput) {
        return c_XboxImageDictionary.ContainsKey(keyBindCode) ? m_SpriteList[c_XboxImageDictionary[keyBindCode]] : null;
      } else {
        // Every input type other than the two pads reads the keyboard table.
        return c_KeyboardImageDictionary.ContainsKey(keyBindCode) ? m_SpriteList[c_KeyboardImageDictionary[keyBindCode]] : null;
      }
    }

    public static int GetSpriteIndex(DeviceInputType inputType, KeyBindCode keyBindCode) {
      // A code missing from the chosen table keeps index 0, the same value as keyboard A.
      var index = 0;
      if (inputType == DeviceInputType.DualShock) {
        if (c_PsImageDictionary.ContainsKey(keyBindCode)) {
          index = c_PsImageDictionary[keyBindCode];
        }
      } else if (inputType == DeviceInputType.XInput) {
        if (c_XboxImageDictionary.ContainsKey(keyBindCode)) {
          index = c_XboxImageDictionary[keyBindCode];
        }
      } else {
        if (c_KeyboardImageDictionary.ContainsKey(keyBindCode)) {
          index = c_KeyboardImageDictionary[keyBindCode];
        }
      }

      if (index >= 64 + 41) {
        // Indices of 105 and above shift down by 105, so 110 gives 5.
        return index - (64 + 41);
      } else {
        // Integer division splits the index into rows of 21, and the result is 91 minus the row
        // start plus the column: 0 gives 91, 30 gives 91 - 21 + 9 = 79, and 86 gives 91 - 84 + 2 =
        // 9.
        return 64 + 27 - (index / 21 * 21) + (index % 21);
      }
    }
  }
}
