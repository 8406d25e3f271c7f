/*
 * Sets an Image's sprite to match each language the message manager reports.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.Message
{
    internal sealed class EmbeddedTextImage : MonoBehaviourEx
    {
        [SerializeField] private Image m_Image = default;
        [SerializeField] private Sprite[] m_Sprites = default;

        private void Awake()
        {
            var messageManager = ServiceLocator.Resolve<IMessageManager>();

            // 言語設定監視
            messageManager.Language.Subscribe(languageCode =>
            {
                Refresh(languageCode);
            }).AddTo(this);
        }

        private void Refresh(LanguageCode languageCode)
        {
            // The enum value is the array index, so m_Sprites needs one entry per LanguageCode in
            // enum order; a missing entry throws IndexOutOfRangeException.
            var index = (int)languageCode;
            m_Image.sprite = m_Sprites[index];
        }
    }
}
