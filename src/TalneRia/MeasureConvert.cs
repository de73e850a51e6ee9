namespace TalneRia
{
    /// <summary>
    /// 长度类型转换器。
    /// </summary>
    public sealed class MeasureConvert
    {
        /// <summary>
        /// 英寸转换为毫米。
        /// </summary>
        /// <param name="vValue">吋。</param>
        /// <returns>毫米。</returns>
        public static double InchToMillimeter(double vValue)
        {
            // One inch is exactly 25.4 mm, so 2 in gives 50.8 mm.
            return vValue * 25.4;
        }

        /// <summary>
        /// 毫米转换为英寸。
        /// </summary>
        /// <param name="vValue">毫米。</param>
        /// <returns>吋。</returns>
        public static double MillimeterToInch(double vValue)
        {
            return vValue / 25.4;
        }

        /// <summary>
        /// 百分之一英寸转换为毫米。
        /// </summary>
        /// <param name="vValue">百分之一英寸。</param>
        /// <returns>毫米。</returns>
        public static double HundredthsInchToMillimeter(double vValue)
        {
            // A hundredth of an inch is 0.254 mm, so 100 gives 25.4 mm, the same as one inch.
            return vValue * 0.254;
        }

        /// <summary>
        /// 毫米转换为百分之一英寸。
        /// </summary>
        /// <param name="vValue">毫米。</param>
        /// <returns>百分之一英寸。</returns>
        public static double MillimeterToHundredthsInch(double vValue)
        {
            return vValue / 0.254;
        }

        /// <summary>
        /// 英寸转换为厘米。
        /// </summary>
        /// <param name="vValue">吋。</param>
        /// <returns>厘米。</returns>
        public static double InchToCentimeter(double vValue)
        {
            return vValue * 2.54;
        }

        /// <summary>
        /// 英尺转换为英寸。
        /// </summary>
        /// <param name="vValue">英尺。</param>
        /// <returns>英寸。</returns>
        public static double FootToInch(double vValue)
        {
            return vValue * 12;
        }

        /// <summary>
        /// 英尺转换为米。
        /// </summary>
        /// <param name="vValue">英尺。</param>
        /// <returns>米。</returns>
        public static double FootToRice(double vValue)
        {
            // One foot is exactly 0.3048 m, so 10 ft gives 3.048 m.
            return vValue * 0.3048;
        }

        /// <summary>
        /// All members are static, and the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private MeasureConvert() { }
    }
}
