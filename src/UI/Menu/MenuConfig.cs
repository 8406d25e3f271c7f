namespace ObnoZo.UI.Menu {
  /// <summary>
  /// メニューの振る舞いに関連した設定。
  /// </summary>
  public sealed class MenuConfig {
    /// <summary>
    /// カーソルの移動をループできるかどうか。<br />
    /// 禁止する場合はtrueにします。
    /// </summary>
    /// <value>既定値はfalse。</value>
    public bool IsCursorLoopForbidden { get; set; } = false;

    /// <summary>
    /// 決定時のSEを再生するかどうか。
    /// </summary>
    /// <value>既定値はtrue。</value>
    public bool IsPlayEnterSe { get; set; } = true;

    /// <summary>
    /// 決定で何もしない場合。
    /// </summary>
    public bool IsNeverDecide { get; set; } = false;

    /// <summary>
    /// キャンセルで何もしない場合。
    /// </summary>
    public bool IsNeverCancel { get; set; } = false;
  }
}
