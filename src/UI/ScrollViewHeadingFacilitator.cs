/*
 * Collects registered headings and, in each LateUpdate, hands them the world-space scroll window
 * read from the ScrollView on the same object. LateUpdate runs after every Update of the frame, so
 * the window reflects that frame's scrolling.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObnoZo.UI
{
    /// <summary>
    /// 実質、スクロールヘッディングを制御するパブリックガワ。
    /// スクロールビューに、振る舞いをメソッドで外部から付け加えられるものとして振舞う。
    /// </summary>
    [RequireComponent(typeof(ScrollView))]
    internal sealed class ScrollViewHeadingFacilitator : MonoBehaviourEx, IScrollViewHeadingFacilitator
    {
        private ScrollView m_ScrollView;

        private RectTransform _rectTransform;

        /// <summary>
        /// Headings are only ever added. Each entry, duplicates included, is updated every frame.
        /// </summary>
        private List<IScrollViewHeading> m_Headings = new List<IScrollViewHeading>();

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            m_ScrollView = GetComponent<ScrollView>();
        }

        public void AddHeading(IScrollViewHeading heading)
        {
            m_Headings.Add(heading);
        }


        private void LateUpdate()
        {
            // The window is computed once per frame and shared by all headings.
            var globalScrollWindow = m_ScrollView.GetGlobalScrollWindow();

            for (int i = 0; i < m_Headings.Count; i++)
            {
                m_Headings[i].SetGlobalScrollWindow(globalScrollWindow);
            }
        }
    }
}
