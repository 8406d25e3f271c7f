using System.Collections.Generic;

namespace ObnoZo.Sts
{
    /// <summary>
    /// ViewModelがViewに対して吐き出すためのリードオンリー引数
    /// 生成時に自己のパラメータを詰めて、クローンを返却する。
    /// </summary>
    public interface IViewModel
    {
        /// <summary>
        /// 自己のViewModelパラメータを詰めて、読み取り専用の
        /// IReadOnlyParameterを返却する。
        /// </summary>
        /// <returns></returns>
        IReadOnlyDictionary<string, object> ExposeArgs();
    }
}
