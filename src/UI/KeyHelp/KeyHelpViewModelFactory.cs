/*
 * Builds help view models from a message id and key type indices. A normal key is drawn from its
 * current binding, a special one through the view's special hook, and the disabled variants set
 * IsDisabled so the view draws the text and keys gray.
 */
using System.Linq;

namespace ObnoZo.UI.KeyHelp {
  /// <summary>
  /// Immutable: both values are fixed at construction.
  /// </summary>
  internal sealed class KeyBindViewModel : IKeyBindViewModel {
    public bool IsSpecialKeyHelp {
      get;
    }

    public int KeyTypeIndex {
      get;
    }

    public KeyBindViewModel(bool isSpecial, int index) {
      IsSpecialKeyHelp = isSpecial;
      KeyTypeIndex = index;
    }
  }

  /// <summary>
  /// The factories fill every property at creation; IsDisabled stays false unless set.
  /// </summary>
  internal sealed class KeyHelpViewModel : IKeyHelpViewModel {
    public System.Collections.Generic.IReadOnlyList<IKeyBindViewModel> KeyBindViewModels { get; set; }
    public string TextMid { get; set; }
    public bool IsDisabled { get; set; }
  }

  public static class KeyHelpViewModelFactory {
    /// <summary>
    /// Builds a single normal key, for callers that compose their own lists.
    /// </summary>
    public static IKeyBindViewModel CreateKeyBind(int keyType) {
      return new KeyBindViewModel(false, keyType);
    }

    /// <summary>
    /// ToArray fixes the key list at creation; passing no indices gives an entry with text only.
    /// </summary>
    public static IKeyHelpViewModel Create(string textMid, params int[] normalKeyTypeList) {
      return new KeyHelpViewModel {
        KeyBindViewModels = normalKeyTypeList.Select(keyType => new KeyBindViewModel(false, keyType)).ToArray(),
        TextMid = textMid,
      };
    }

    /// <summary>
    /// Each index becomes a special key, which the view hands to SetSpecialKeyImage instead of
    /// looking up a binding.
    /// </summary>
    public static IKeyHelpViewModel CreateSpecial(string textMid, params int[] specialKeyHelpList) {
      return new KeyHelpViewModel {
        KeyBindViewModels = specialKeyHelpList.Select(keyType => new KeyBindViewModel(true, keyType)).ToArray(),
        TextMid = textMid,
      };
    }

    public static IKeyHelpViewModel CreateDisabled(string textMid, params int[] normalKeyTypeList) {
      return new KeyHelpViewModel {
        KeyBindViewModels = normalKeyTypeList.Select(keyType => new KeyBindViewModel(false, keyType)).ToArray(),
        TextMid = textMid,
        IsDisabled = true,
      };
    }

    public static IKeyHelpViewModel CreateDisabledSpecial(string textMid, params int[] specialKeyHelpList) {
      return new KeyHelpViewModel {
        KeyBindViewModels = specialKeyHelpList.Select(keyType => new KeyBindViewModel(true, keyType)).ToArray(),
        TextMid = textMid,
        IsDisabled = true,
      };
    }
  }
}
