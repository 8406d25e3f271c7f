/*
 * Lets callers list help view models as arguments; the params array serves as the list.
 */
namespace ObnoZo.UI.KeyHelp {
  public static class KeyHelpListViewExtensions {
    public static void ShowKeyHelpListParams(this IKeyHelpListView view, params IKeyHelpViewModel[] viewModels) {
      view.ShowKeyHelpList(viewModels);
    }
  }
}
