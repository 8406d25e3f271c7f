/*
 * Sizes the dialog's RectTransform to its text's preferred size plus blank margins, never below a
 * minimum size.
 */
using TMPro;
using UnityEngine;

namespace ObnoZo.UI.Dialog {
  internal class DialogSizeFitter : MonoBehaviourEx {
    [SerializeField] private TextMeshProUGUI m_Text;

    [SerializeField] private float m_UpperBlank;
    [SerializeField] private float m_LowerBlank;
    [SerializeField] private float m_SideBlank;
    [SerializeField] private Vector2 m_MinSize;

    public void RefreshSize() {
      var width = m_Text.preferredWidth;
      var height = m_Text.preferredHeight;

      // The side blank pads both sides: text 200 wide with a side blank of 10 gives 220, then the
      // minimum width applies.
      width += m_SideBlank * 2;
      height += m_UpperBlank + m_LowerBlank;

      width = Mathf.Max(width, m_MinSize.x);
      height = Mathf.Max(height, m_MinSize.y);

      GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
    }
  }
}
