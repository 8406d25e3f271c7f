/*
 * Shows the localized text for a serialized message id and rewrites it each time the message
 * manager's language emits. The subscription lasts as long as this component.
 */
using ObnoZo.Graphics;
using UniRx;
using UnityEngine;

namespace ObnoZo.Message
{
    internal sealed class EmbeddedMessageText : MonoBehaviourEx
    {
        [SerializeField] private string m_MessageId = default;

        private ITextView m_Text = default;

        private IMessageManager m_MessageManager = default;

        private void Awake()
        {
            m_MessageManager = ServiceLocator.Resolve<IMessageManager>();

            // 言語設定監視
            m_MessageManager.Language.Subscribe(_ =>
            {
                Refresh();
            }).AddTo(this);
        }

        private void Refresh()
        {
            // The text view is created on the first refresh; if the factory returns null, nothing
            // is shown and the next language change tries again.
            if (m_Text == null)
            {
                m_Text = ViewFactory.CreateTextView(gameObject);
                if (m_Text == null)
                {
                    return;
                }
            }
            m_Text.SetText(m_MessageManager.Get(m_MessageId));
        }
    }
}
