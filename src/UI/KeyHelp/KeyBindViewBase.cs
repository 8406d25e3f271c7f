/*
 * Shows one key image whose sprite follows the current key binding. A view model chooses the key:
 * a normal one is resolved through the bound key code and input type to a sprite, while a special
 * one goes to the SetSpecialKeyImage hook. The key bind service arrives asynchronously, and every
 * refresh before it arrives draws nothing.
 */
using ObnoZo.Input;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.UI.KeyHelp {
  public abstract class KeyBindViewBase : MonoBehaviourEx {
    [SerializeField, SerializeInHierarchy] protected RectTransform m_RectTransform;
    [SerializeField, SerializeInHierarchy] protected KeyImageHolder m_KeyImageHolder;
    [SerializeField, SerializeInHierarchy("Image")] protected Image m_Image;

    private IKeyBindViewModel m_ViewModel;
    private IKeyBind m_KeyBind;

    protected abstract IKeyBindViewModel DefaultViewModel { get; }

    public RectTransform RectTranform {
      get {
        return m_RectTransform;
      }
    }

    public float Width {
      get {
        return m_RectTransform.sizeDelta.x;
      }
    }

    public float Height {
      get {
        return m_RectTransform.sizeDelta.y;
      }
    }

    public void SetViewModel(IKeyBindViewModel viewModel) {
      m_ViewModel = viewModel;
      Refresh();
    }

    private void Awake() {
      // Awake replaces any view model set before it runs, so SetViewModel is meant to be called
      // after the object is active.
      m_ViewModel = DefaultViewModel;

      // AddTo ties both subscriptions to this component, so they end when it is destroyed and a
      // later binding change cannot refresh a destroyed view.
      ServiceLocator.ResolveAsync<IKeyBind>()
        .Subscribe(keyBind => {
          m_KeyBind = keyBind;

          m_KeyBind.KeyBindChanged
            .Subscribe(_ => Refresh())
            .AddTo(this);

          Refresh();
        })
        .AddTo(this);
    }

    private void Refresh() {
      if (m_KeyBind != null) {
        // Special entries skip the binding lookup; the base hook does nothing, so a subclass must
        // draw them.
        if (m_ViewModel.IsSpecialKeyHelp) {
          SetSpecialKeyImage(m_ViewModel.KeyTypeIndex);
        } else {
          var keyBindCode = m_KeyBind.GetKeyBind(m_ViewModel.KeyTypeIndex);
          m_Image.sprite = m_KeyImageHolder.GetSprite(m_KeyBind.InputType, keyBindCode);
        }
      }
    }

    protected virtual void SetSpecialKeyImage(int specialKeyHelpType) {}

    public void UpdateEnable(bool isEnable) {
      m_Image.color = isEnable ? Color.white : Color.gray;
    }
  }
}
