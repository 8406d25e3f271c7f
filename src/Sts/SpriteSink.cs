/*
 * Puts a received Sprite onto the Image on this GameObject, fetched on first use; a null sprite
 * never arrives here, since the type check drops null.
 */
using ObnoZo.Sts;
using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.Sts
{
    [RequireComponent(typeof(Image))]
    public sealed class SpriteSink : SingleTypeSinkBase<Sprite>
    {
        Image m_Image = null;

        protected override void Receive(Sprite value)
        {
            if (m_Image == null)
            {
                m_Image = GetComponent<Image>();
                if (m_Image == null) return;
            }

            m_Image.sprite = value;
        }
    }
}
