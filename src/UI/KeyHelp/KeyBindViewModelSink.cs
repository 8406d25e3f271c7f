/*
 * Forwards each received key bind view model to the KeyBindViewBase on the same object, which
 * RequireComponent keeps present.
 */
using ObnoZo.Sts;
using UnityEngine;

namespace ObnoZo.UI.KeyHelp {
  [RequireComponent(typeof(KeyBindViewBase))]
  internal sealed class KeyBindViewModelSink : SingleTypeSinkBase<IKeyBindViewModel> {
    KeyBindViewBase m_View;

    protected override void Receive(IKeyBindViewModel value) {
      // The view is fetched lazily, on the first value received.
      if (m_View == null) {
        m_View = GetComponent<KeyBindViewBase>();

        if (m_View == null) return;
      }

      m_View.SetViewModel(value);
    }
  }
}
