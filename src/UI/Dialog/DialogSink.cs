/*
 * Passes received arguments down this object's hierarchy through CascadeSink, then refits the
 * dialog, so its size follows the text those arguments set.
 */
using System.Collections.Generic;
using ObnoZo.Sts;

namespace ObnoZo.UI.Dialog {
  internal class DialogSink : MonoBehaviourEx, ISink {
    public void ReceiveArgs(IReadOnlyDictionary<string, object> args) {
      if (_transform == null) {
        _transform = transform;
      }

      CascadeSink.CascadeReceive(args, _transform, true);
      m_DialogSizeFitter.RefreshSize();
    }

    [UnityEngine.SerializeField] private DialogSizeFitter m_DialogSizeFitter;

    private UnityEngine.Transform _transform;
  }
}
