/*
 * Shows enabled or disabled by switching this object's Graphic between two configured colors.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.UI.Menu {
  internal sealed class ColorEnablableComponent : MonoBehaviourEx, IEnablable {
    [SerializeField] private Color m_EnabledColor;
    [SerializeField] private Color m_DisabledColor;

    private Graphic m_Graphic;

    private void Awake() {
      m_Graphic = GetComponent<Graphic>();
    }

    public void SetEnabled(bool isEnabled) {
      // SetEnabled can run before Awake, for example while the object is inactive, so the Graphic
      // is fetched here as well.
      if (m_Graphic == null) {
        m_Graphic = GetComponent<Graphic>();
      }

      m_Graphic.color = isEnabled ? m_EnabledColor : m_DisabledColor;
    }
  }
}
