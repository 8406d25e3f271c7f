using System.Collections.Generic;
using UnityEngine;

namespace ObnoZo.UI.Menu {
  /// <summary>
  /// メニューストラクチャを生成するファクトリクラス。
  /// </summary>
  public static class MenuStructureFactory {
    /// <summary>
    /// メニューのストラクチャを垂直に生成します。
    /// </summary>
    /// <param name="count">生成するメニューアイテム数。</param>
    /// <param name="isDecidables">
    /// 生成するメニューアイテムが決定可能かどうかのリスト。<br />
    /// countと同じ要素数を持つ必要があります。<br />
    /// nullで未指定の場合、すべてのメニューアイテムが決定可能となります。
    /// </param>
    public static IReadOnlyList<IMenuItemNode> CreateVerticalStructure(int count, IReadOnlyList<bool> isDecidables = null) {
      // Vector2.down places each later item one unit below the previous one, so index 2 sits at
      // (0,-2).
      return SingleDirectionalMenuStructureFactory.CreateStructure(count, Vector2.down, isDecidables);
    }

    /// <summary>
    /// メニューのストラクチャを水平に生成します。
    /// </summary>
    /// <param name="count">生成するメニューアイテム数。</param>
    /// <param name="isDecidables">
    /// 生成するメニューアイテムが決定可能かどうかのリスト。<br />
    /// countと同じ要素数を持つ必要があります。<br />
    /// nullで未指定の場合、すべてのメニューアイテムが決定可能となります。
    /// </param>
    public static IReadOnlyList<IMenuItemNode> CreateHorizontalStructure(int count, IReadOnlyList<bool> isDecidables = null) {
      // Vector2.right places each later item one unit to the right, so index 2 sits at (2,0).
      return SingleDirectionalMenuStructureFactory.CreateStructure(count, Vector2.right, isDecidables);
    }
  }
}
