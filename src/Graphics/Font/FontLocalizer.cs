/*
 * Swaps a TextMeshPro text's font and material whenever the message service's language changes.
 * Both arrays are indexed by the LanguageCode value, so Japanese reads element 0 and English
 * element 1. Each array needs one entry per language, in enum order.
 */
using TMPro;
using UniRx;
using UnityEngine;
using ObnoZo.Message;

namespace ObnoZo.Graphics.Font
{
    /// <summary>
    /// 下地の影/フチ/フォントが別になる言語対応
    /// </summary>
    public class FontLocalizer : MonoBehaviourEx
    {
        [SerializeField]
        TextMeshProUGUI    m_Text;
        [SerializeField]
        Material[]         m_Materials;
        [SerializeField]
        TMP_FontAsset[]    m_Fonts;
        IMessageManager    m_MessageManager;

        void Awake()
        {
            m_MessageManager = ServiceLocator.Resolve<IMessageManager>();
            m_MessageManager.Language.Subscribe( Refresh ).AddTo( this );
        }

        void Refresh( LanguageCode language )
        {
            var index = ( int )language;
            m_Text.fontSharedMaterial = m_Materials[ index ];
            m_Text.font = m_Fonts[ index ];
        }
    }
}
