using System.Collections.Generic;

namespace ObnoZo.Sts
{
    /// <summary>
    /// The args come from IViewModel.ExposeArgs, and the keys must match on both sides.
    /// </summary>
    public interface ISink
    {
        /// <summary>
        /// ViewModelから吐き出されたargsを受信する。
        /// 受け取った内容をViewModel内のパラメータに
        /// 適切に詰めるのは、派生クラスで実装する。
        /// </summary>
        /// <param name="args"></param>
        void ReceiveArgs( IReadOnlyDictionary<string, object> args );
    }
}
