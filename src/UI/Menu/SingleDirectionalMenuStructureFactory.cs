/*
 * Builds menu item nodes whose cursor anchors step by a fixed offset from the origin. For example,
 * count 3 with Vector2.down places anchors at (0,0), (0,-1) and (0,-2).
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObnoZo.UI.Menu {
  /// <summary>
  /// カーソルの移動アンカーの相対座標が単調に増減するメニューストラクチャを生成するファクトリ。
  /// </summary>
  internal static class SingleDirectionalMenuStructureFactory {
    /// <summary>
    /// カーソルの移動アンカーの相対座標が単調に増減するメニューストラクチャを生成します。
    /// </summary>
    /// <param name="count">生成するメニューアイテム数。</param>
    /// <param name="offset">1つ先のメニューアイテムから見た、そのメニューアイテム上のアンカーの移動オフセット。</param>
    /// <param name="isDecidables">
    /// 生成するメニューアイテムが決定可能かどうかのリスト。<br />
    /// countと同じ要素数を持つ必要があります。<br />
    /// nullで未指定の場合、すべてのメニューアイテムが決定可能となります。
    /// </param>
    public static IReadOnlyList<IMenuItemNode> CreateStructure(int count, Vector2 offset, IReadOnlyList<bool> isDecidables = null) {
      // A count of zero gives an empty structure.
      var structure = new MenuItemNode[count];

      var anchorPos = Vector2.zero;
      for (var i = 0; i < count; i++) {
        // isDecidables is read by index, so when it is given it needs at least count entries.
        structure[i] = new MenuItemNode {
          IsDecidable = isDecidables != null ? isDecidables[i] : true,
          CursorMoveAnchor = anchorPos,
        };

        anchorPos += offset;
      }

      return structure;
    }

    /// <summary>
    /// The nodes are only filled in by this factory, which sets both properties.
    /// </summary>
    private class MenuItemNode : IMenuItemNode {
      public Vector2 CursorMoveAnchor { get; set; }
      public bool IsDecidable { get; set; } = true;
    }
  }
}
