namespace TalneRia
{
    /// <summary>
    /// Member order fixes the underlying values Left=0 through Justify=3, so reordering changes any
    /// stored numeric value.
    /// </summary>
    public enum ContentAlignment
    {
        /// <summary>
        /// 左对齐
        /// </summary>
        Left,
        /// <summary>
        /// 文本在中心列中出现
        /// </summary>
        Center,
        /// <summary>
        /// 右对齐
        /// </summary>
        Right,
        /// <summary>
        /// 文本两端对齐。
        /// </summary>
        Justify
    }
}
