/*
 * Draws one help entry: a row of key images followed by a message text, then sizes itself to that
 * row. Key image views come from a pool that only grows; extras are hidden. Width is built up as a
 * running cursor while items are placed, and the final Width and Height are what the list view
 * reads to lay out entries.
 */
using System.Collections.Generic;
using ObnoZo.Message;
using TMPro;
using UnityEngine;

namespace ObnoZo.UI.KeyHelp {
  internal class KeyHelpView : MonoBehaviourEx {
    [SerializeField] private float m_Margin = 16f;
    [SerializeField] private float m_KeyMargin = 4f;
    [SerializeField, SerializeInHierarchy("Text")] private TextMeshProUGUI m_Text;
    [SerializeField] private GameObject m_KeyBindViewPrefab;

    private Transform _transform;
    private RectTransform m_TextRectTransform;

    public float Width {
      get;
      private set;
    }

    public float Height {
      get;
      private set;
    }

    public RectTransform RectTransform {
      get;
      private set;
    }

    private List<KeyBindViewBase> m_KeyBindViewList = new List<KeyBindViewBase>();

    private void Awake() {
      _transform = transform;
      RectTransform = GetComponent<RectTransform>();
      m_TextRectTransform = m_Text.gameObject.GetComponent<RectTransform>();
    }

    public void ShowHelp(IKeyHelpViewModel viewModel) {
      if (viewModel.KeyBindViewModels.Count > m_KeyBindViewList.Count) {
        CreateKeyBindView(viewModel.KeyBindViewModels.Count - m_KeyBindViewList.Count);
      }

      var i = 0;
      // Width is the running x cursor here, so it must start at zero on every call.
      Width = 0f;
      foreach (var keyBindViewModel in viewModel.KeyBindViewModels) {
        // Activating before SetViewModel lets the view's Awake run first, so it cannot replace the
        // model set here.
        m_KeyBindViewList[i].gameObject.SetActive(true);
        m_KeyBindViewList[i].SetViewModel(keyBindViewModel);

        var width = m_KeyBindViewList[i].Width;
        // Keys widths 40 and 50 with key margin 4 give centres at 20 and 69, leaving Width at 98.
        m_KeyBindViewList[i].RectTranform.anchoredPosition = new Vector2(Width + width / 2, 0f);
        Width += width + m_KeyMargin;

        i++;
      }

      // The trailing key margin is removed, giving 94 in the example; with no keys Width stays 0,
      // and only the text margin below applies.
      if (Width > 0f) {
        Width -= m_KeyMargin;
      }

      // With margin 16 and text 100 wide, Width becomes 110 and then 210, and the text centre
      // lands at 160.
      Width += m_Margin;

      m_Text.text = ServiceLocator.Resolve<IMessageManager>().Get(viewModel.TextMid);
      Width += m_Text.preferredWidth;
      // Height comes only from the text; key images do not affect it.
      Height = m_Text.preferredHeight;
      m_TextRectTransform.anchoredPosition = new Vector2(Width - m_Text.preferredWidth / 2, 0f);

      for (var j = i; j < m_KeyBindViewList.Count; j++) {
        m_KeyBindViewList[j].gameObject.SetActive(false);
      }

      RectTransform.sizeDelta = new Vector2(Width, Height);

      m_Text.color = viewModel.IsDisabled ? Color.gray : Color.white;
      // Only the views in use are tinted; hidden ones keep their old color.
      for (var j = 0; j < i; j++) {
        m_KeyBindViewList[j].UpdateEnable(!viewModel.IsDisabled);
      }
    }

    private void CreateKeyBindView(int count) {
      for (var k = 0; k < count; k++) {
        var obj = Instantiate(m_KeyBindViewPrefab, _transform);
        obj.name = "KeyBind" + m_KeyBindViewList.Count;

        KeyBindViewBase keyBindView = obj.GetComponent<KeyBindViewBase>();
        m_KeyBindViewList.Add(keyBindView);
      }
    }
  }
}
