/*
 * A facilitator that collects scroll view headings through AddHeading.
 */
namespace ObnoZo.UI
{
    /// <summary>
    /// スクロールビューのヘッディングの花形ぃターインターフェイス
    /// </summary>
    public interface IScrollViewHeadingFacilitator
    {
        void AddHeading( IScrollViewHeading heading );
    }
}
