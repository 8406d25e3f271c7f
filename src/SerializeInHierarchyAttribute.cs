using System;

namespace ObnoZo
{
    /// <summary>
    /// インスペクタのフィールドを、
    /// AssertReferenceOnSerializeなどの
    /// SerializedFieldに批准した存在確認メソッドで
    /// チェック対象にするための属性。
    /// 引数にこのオブジェクトからの相対パスを指定する。
    /// 
    /// <example>
    /// [SerializeField, SerializeInHierarchy()]
    /// GameObject myObject;
    /// 
    /// // AssertReferenceOnSerialize("[フィールド名]", [フィールド値])
    /// AssertReferenceOnSerialize("myObject", myObject);
    /// </example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeInHierarchyAttribute : Attribute
    {
        public string Path
        {
            get; private set;
        }

        /// <summary>
        /// The path is relative to the object that holds the field, for example "MeterMask/Meter".
        /// </summary>
        public SerializeInHierarchyAttribute(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Without an argument, Path is an empty string rather than null.
        /// </summary>
        public SerializeInHierarchyAttribute()
        {
            Path = "";
        }
    }
}
