using System;
using System.Collections.Generic;
using System.Linq;
using ObnoZo.Input;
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

    /// <summary>
    /// Hands the menu key triggered in this input to its callback: an arrow key's direction (y grows
    /// upward), Decide or Cancel. False when the input holds none of them.
    /// </summary>
    internal static bool ProcessMenuKey(IDeviceInput input, Action<Vector2> moveFocus, Action decide, Action cancel) {
      if (input.IsKeyTriggered((int)CommonKeyType.ArrowUp)) moveFocus(Vector2.up);
      else if (input.IsKeyTriggered((int)CommonKeyType.ArrowDown)) moveFocus(Vector2.down);
      else if (input.IsKeyTriggered((int)CommonKeyType.ArrowLeft)) moveFocus(Vector2.left);
      else if (input.IsKeyTriggered((int)CommonKeyType.ArrowRight)) moveFocus(Vector2.right);
      else if (input.IsKeyTriggered((int)CommonKeyType.Decide)) decide();
      else if (input.IsKeyTriggered((int)CommonKeyType.Cancel)) cancel();
      else return false;

      return true;
    }

    /// <summary>
    /// Finds where focus moves from the focused node in a direction: the nearest decidable node
    /// whose anchor lies that way (a positive projection on the direction), or, with none and
    /// unless looping is forbidden, the decidable node the other way that is most in line with the
    /// focused one (the least offset across the direction), the farthest along it among those.
    /// Returns -1 when there is no such node, or when nothing is focused yet.
    /// </summary>
    internal static int FindFocusIndex<T>(IReadOnlyList<T> nodes, Func<T, bool> isDecidable, Func<T, Vector2> getAnchor, int focusingIndex, Vector2 direction, bool isCursorLoopForbidden) {
      if (focusingIndex < 0) return -1;

      var focusingAnchor = getAnchor(nodes[focusingIndex]);
      var nearestIndex = -1;
      var nearestDistance = float.MaxValue;
      var farthestIndex = -1;
      var farthestAcross = float.MaxValue;
      var farthestAlong = 0f;
      for (var i = 0; i < nodes.Count; i++) {
        if (!isDecidable(nodes[i])) continue;

        var offset = getAnchor(nodes[i]) - focusingAnchor;
        var projection = Vector2.Dot(offset, direction);
        var distance = offset.sqrMagnitude;
        var across = MathF.Abs(offset.x * direction.y - offset.y * direction.x);
        if (projection > 0f && distance < nearestDistance) {
          nearestIndex = i;
          nearestDistance = distance;
        } else if (projection < 0f && (across < farthestAcross || across == farthestAcross && -projection > farthestAlong)) {
          farthestIndex = i;
          farthestAcross = across;
          farthestAlong = -projection;
        }
      }

      if (nearestIndex >= 0 || isCursorLoopForbidden) return nearestIndex;
      return farthestIndex;
    }
  }
}
