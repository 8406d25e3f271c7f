/*
 * Lays out key help entries in a row or a column and resizes itself to fit them. Entry views come
 * from a pool that grows to the largest count ever shown and never shrinks; unused entries are
 * hidden, not destroyed. Each entry is positioned by its centre from its own measured size, with a
 * fixed margin between entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObnoZo.UI.KeyHelp {
  internal class KeyHelpListView : MonoBehaviourEx, IKeyHelpListView {
    public enum Direction {
      Horizontal,
      Vertical,
    }

    [SerializeField] private Direction m_Direction;
    [SerializeField] private float m_Margin = 48f;
    [SerializeField] private GameObject m_HelpViewPrefab;

    private Transform _transform;
    private RectTransform _rectTransform;

    /// <summary>
    /// Index i of this pool shows the view model at index i, so the pool must hold at least as many
    /// views as there are view models.
    /// </summary>
    private List<KeyHelpView> m_KeyHelpViewList = new List<KeyHelpView>();

    private void Awake() {
      _transform = transform;
      _rectTransform = GetComponent<RectTransform>();
    }

    public void ShowKeyHelpList(IReadOnlyList<IKeyHelpViewModel> viewModels) {
      // Activating first also runs Awake on the first show, which sets _transform and
      // _rectTransform before they are used below.
      gameObject.SetActive(true);

      if (viewModels.Count > m_KeyHelpViewList.Count) {
        CreateHelpView(viewModels.Count - m_KeyHelpViewList.Count);
      }

      // Vertically, axisOffset is the running height and oppositeAxisMax the widest entry;
      // horizontally the two roles swap, so the size at the end is always (oppositeAxisMax,
      // axisOffset).
      var axisOffset = 0f;
      var oppositeAxisMax = 0f;
      var i = 0;
      foreach (var viewModel in viewModels) {
        KeyHelpView keyHelpView = m_KeyHelpViewList[i];
        keyHelpView.gameObject.SetActive(true);
        keyHelpView.ShowHelp(viewModel);

        if (m_Direction == Direction.Vertical) {
          if (i > 0) {
            axisOffset += m_Margin;
          }

          // Entries stack downward by their centres: heights 30 and 40 with margin 48 give centres
          // at y -15 and -98, and a total height of 118.
          keyHelpView.RectTransform.anchoredPosition = new Vector2(-52f, -axisOffset - keyHelpView.Height / 2);
          axisOffset += keyHelpView.Height;

          if (oppositeAxisMax < keyHelpView.Width) {
            oppositeAxisMax = keyHelpView.Width;
          }
        } else {
          if (i > 0) {
            oppositeAxisMax += m_Margin;
          }

          // Entries run rightward by their centres: widths 100 and 80 with margin 48 give centres
          // at x 50 and 188, and a total width of 228.
          keyHelpView.RectTransform.anchoredPosition = new Vector2(oppositeAxisMax + keyHelpView.Width / 2, 0f);
          oppositeAxisMax += keyHelpView.Width;

          if (axisOffset < keyHelpView.Height) {
            axisOffset = keyHelpView.Height;
          }
        }

        i++;
      }

      // Views left over from an earlier, longer list are hidden.
      for (var j = i; j < m_KeyHelpViewList.Count; j++) {
        m_KeyHelpViewList[j].gameObject.SetActive(false);
      }

      _rectTransform.sizeDelta = new Vector2(oppositeAxisMax, axisOffset);
    }

    public void Hide() {
      gameObject.SetActive(false);
    }

    private void CreateHelpView(int count) {
      for (var k = 0; k < count; k++) {
        // Each new view is parented here and named after its pool index.
        var obj = Instantiate(m_HelpViewPrefab, _transform);
        obj.name = "KeyHelpView" + m_KeyHelpViewList.Count;

        KeyHelpView help = obj.GetComponent<KeyHelpView>();
        m_KeyHelpViewList.Add(help);
      }
    }
  }
}
