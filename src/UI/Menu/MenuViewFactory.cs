using System.Collections.Generic;

namespace ObnoZo.UI.Menu {
  /// <summary>
  /// <see cref="IControllableMenuView"/>とその関連インスタンスを生成するファクトリクラス。
  /// </summary>
  public static class MenuViewFactory {
    /// <summary>
    /// <see cref="IControllableMenuView"/>とその関連インスタンスを生成する。
    /// </summary>
    /// <param name="menuItems">メニューを構成するメニューアイテムのリスト。<br />全てのメニューアイテムは<see cref="MonoBehaviour"/>クラスを継承している必要があります。</param>
    /// <param name="cursors">メニューを構成するカーソルのリスト。</param>
    /// <param name="enterable">決定の発生をこのインターフェイス経由で伝えます。</param>
    /// <param name="enablable">メニューの表示上の有効/無効をこのインターフェイス経由で実現します。</param>
    /// <param name="scrollView">
    /// 回転型メニュー実装のためにはスクロールビューとの連携が必須です。<br />
    /// この機能が不要な場合はnullを指定します。
    /// </param>
    /// <returns><see cref="IControllableMenuView"/></returns>
    public static IControllableMenuView CreateMenuView(IReadOnlyList<IMenuItem> menuItems, IReadOnlyList<IMenuCursor> cursors = null, IEnterable enterable = null, IEnablable enablable = null, IScrollView scrollView = null) {
      // Only menuItems is required by this signature; the optional collaborators are passed
      // through as null when omitted.
      return new MenuView(menuItems, cursors, enterable, enablable, scrollView);
    }
  }
}
