using System.Collections.Generic;

namespace ObnoZo.UI.Menu {
  /// <summary>
  /// メニュー関連の構造体の<see cref="Args"/>を生成するファクトリクラス。
  /// </summary>
  public static class MenuArgsFactory {
    /// <summary>
    /// リストメニュー用の<see cref="Args"/>を生成します。
    /// </summary>
    /// <typeparam name="T">リストの要素の型。</typeparam>
    /// <param name="key">
    /// 生成される<see cref="Args"/>の値が格納される辞書のキー。<br />
    /// この指定は通常のadapterの指定と同様の形式で指定してください。
    /// </param>
    /// <param name="values">リストメニューのアイテムの値。</param>
    public static Dictionary<string, object> CreateListMenuArgs<T>(string key, params T[] values) {
      // The params array is cast so that both overloads share one implementation.
      return CreateListMenuArgs<T>(key, (IReadOnlyList<T>)values);
    }

    /// <summary>
    /// リストメニュー用の<see cref="Args"/>を生成します。
    /// </summary>
    /// <typeparam name="T">リストの要素の型。</typeparam>
    /// <param name="key">
    /// 生成される<see cref="Args"/>の値が格納される辞書のキー。<br />
    /// この指定は通常のadapterの指定と同様の形式で指定してください。
    /// </param>
    /// <param name="values">リストメニューのアイテムの値。</param>
    public static Dictionary<string, object> CreateListMenuArgs<T>(string key, IReadOnlyList<T> values) {
      // The result has the shape {"MenuItemList": [ {key: v0}, {key: v1}, ... ]}, with one
      // single-entry dictionary per item, in order.
      var args = new Dictionary<string, object>();

      var list = new List<Dictionary<string, object>>();
      // An empty values list still adds "MenuItemList" with an empty list, and a null list throws.
      foreach (var value in values) {
        var arg = new Dictionary<string, object> {
          { key, value },
        };

        list.Add(arg);
      }

      // The consumer of these args reads this literal key, so renaming it breaks menu list
      // binding.
      args.Add("MenuItemList", list);

      return args;
    }
  }
}
