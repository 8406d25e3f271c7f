using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ObnoZo.UI.Menu {
  /// <summary>
  /// メニューViewのユーティリティ機能
  /// </summary>
  public static class MenuViewUtil {
    /// <summary>
    /// 対象の階層以下に存在するすべてのメニューアイテムを取得します。
    /// </summary>
    /// <param name="self">対象の階層を保持するコンポーネント。</param>
    /// <returns>対象の階層以下に存在するすべてのメニューアイテム。</returns>
    public static IReadOnlyList<IMenuItem> GetMenuItems(Component self) {
      // Results are in hierarchy order and include the component's own GameObject. The array is
      // copied, so later hierarchy changes do not affect it.
      return self.GetComponentsInChildren<IMenuItem>().ToArray();
    }

    /// <summary>
    /// 対象の階層以下に存在するすべてのカーソルを取得します。
    /// </summary>
    /// <param name="self">対象の階層を保持するコンポーネント。</param>
    /// <returns>対象の階層以下に存在するすべてのカーソル。</returns>
    public static IReadOnlyList<IMenuCursor> GetCursors(Component self) {
      // Results include the object itself and are copied into an array.
      return self.GetComponentsInChildren<IMenuCursor>().ToArray();
    }
  }
}
