using UnityEngine;
using ObnoZo.Sts;

namespace ObnoZo.UI.Menu {
  /// <summary>
  /// <see cref="IMenuPresenter"/>とその関連インスタンスを生成するファクトリクラス。
  /// </summary>
  public static class MenuPresenterFactory {
    /// <summary>
    /// <see cref="IMenuPresenter"/>を生成する。
    /// </summary>
    /// <param name="uiLevel">UI描画の表示レイヤの値。<br />ComposeUIの受け取り値と同じです。</param>
    /// <param name="uiBlockingLevel">UI操作説明などのガイドUIのUI表示レイヤの値。<br />ComposeUIの受け取り値と同じです。</param>
    /// <param name="view">メニューの<see cref="MonoBehaviour"/>ビュー。</param>
    /// <param name="sink">
    /// streamの値を受け取る先の<see cref="ISink"/>。<br />
    /// メニュービューから見て、親階層方向のコンポーネントを指定します。
    /// </param>
    /// <param name="pointerInput">
    /// メニュービューのポインタ入力引数の提供元となる<see cref="IMenuPointerInput"/>。<br />
    /// <br />
    /// <b>UIボタンの配置位置（ローカル座標）とカーソルの移動アンカーを整合させることも可能です</b>のでデザインによっては使用を推奨します。<br />
    /// </param>
    /// <param name="config">メニューの振る舞いに関連した設定。</param>
    /// <returns><see cref="IMenuPresenter"/></returns>
    public static IMenuPresenter CreateMenuPresenter(int uiLevel, int uiBlockingLevel, IMenuView view, ISink sink = null, IMenuPointerInput pointerInput = null, MenuConfig config = null) {
      // sink, pointerInput and config may be null here; the MenuPresenter constructor receives
      // them as passed.
      return new MenuPresenter(uiLevel, uiBlockingLevel, view, sink, pointerInput, config);
    }
  }
}
