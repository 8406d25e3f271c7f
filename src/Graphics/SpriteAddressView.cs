/*
 * Shows a sprite loaded by address on this object's Image, with only the latest request counted as
 * current. SetAddress cancels any pending load and starts a new one. LoadImpl disposes the asset
 * it replaces, or its own result if it was superseded or this object was destroyed. A loaded asset
 * is held until a later load replaces it.
 */
using System;
using Cysharp.Threading.Tasks;
using ObnoZo.Asset;
using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.Graphics
{
    internal sealed class SpriteAddressView : MonoBehaviourEx, IAddressView
    {
        [SerializeField] private Sprite m_DefaultSprite;
        
        private Image m_Image;
        private IDisposableAsset<Sprite> m_Asset;
        private System.Threading.CancellationTokenSource m_CancellationTokenSource;

        public void SetAddress(string address)
        {
            if (m_Image == null)
            {
                m_Image = GetComponent<Image>();
            }

            if (m_CancellationTokenSource != null)
            {
                m_CancellationTokenSource.Cancel();
            }
            
            // With a default sprite, the old asset is released at once and the default is shown
            // while loading. Without one, the old sprite stays until the new load succeeds.
            if (m_DefaultSprite != null && m_Asset != null)
            {
                m_Image.sprite = m_DefaultSprite;
                m_Asset.Dispose();
                m_Asset = null;
            }
            
            LoadImpl(address).Forget();
        }

        private async UniTask LoadImpl(string address)
        {
            var cancellationTokenSource = new System.Threading.CancellationTokenSource();
            // This is assigned before the first await, so it is in place when SetAddress returns
            // and the next call can cancel it.
            m_CancellationTokenSource = cancellationTokenSource;
            
            // The linked token fires when either this request is cancelled or the object is
            // destroyed.
            using var cts = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(CancellationTokenOnDestroy, cancellationTokenSource.Token);
            
            IDisposableAsset<Sprite> asset;
            try
            {
                asset = await ServiceLocator.Resolve<IAssetLoader>().LoadAssetAsync<Sprite>(address, cts.Token);
            }
            catch (Exception)
            {
                // Any failure, cancellation included, leaves the current sprite untouched. A newer
                // request's source is kept, so the next request still cancels it.
                if (m_CancellationTokenSource == cancellationTokenSource)
                {
                    m_CancellationTokenSource = null;
                }
                return;
            }

            // A load superseded by a newer request, or finished after destruction, is released
            // here.
            if (cts.IsCancellationRequested)
            {
                asset.Dispose();
                return;
            }
            
            // On this path the previous asset is released only after its replacement has loaded.
            if (m_Asset != null)
            {
                m_Asset.Dispose();
            }
            
            m_CancellationTokenSource = null;
            m_Asset = asset;
            m_Image.sprite = m_Asset.Asset;
        }
    }
}
