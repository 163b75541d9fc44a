namespace CIRUI
{
    using System.Drawing;

    /// <summary>
    /// General Helper Class
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// 将x限制在range中
        /// </summary>
        /// <param name="x">值x</param>
        /// <param name="lo">左范围值</param>
        /// <param name="hi">右范围值</param>
        /// <returns>x的值</returns>
        public static int InRange(int x, int lo, int hi)
        {
            // Clamps to [lo, hi]. InRange(15, 0, 10) is 10 and InRange(-3, 0, 10) is 0.
            if (x < lo)
            {
                return lo;
            }

            if (x > hi)
            {
                return hi;
            }

            return x;
        }

        /// <summary>
        /// 检测x是否在range中
        /// </summary>
        /// <param name="x">值x</param>
        /// <param name="lo">左范围值</param>
        /// <param name="hi">右范围值</param>
        /// <returns>是否在指定的范围中</returns>
        public static bool IsInRange(int x, int lo, int hi)
        {
            // Inclusive at both ends, so IsInRange(10, 0, 10) is true.
            return x >= lo && !(x > hi);
        }

        /// <summary>
        /// 获取颜色间距
        /// </summary>
        /// <param name="one">前一颜色</param>
        /// <param name="two">后一颜色</param>
        /// <returns>得到的组合颜色</returns>
        public static Color HalfMix(Color one, Color two)
        {
            // Per-channel average, rounded down: (255 + 0) >> 1 is 127. Sums stay within 510, so
            // results stay within 0 to 255.
            Color c = Color.FromArgb(
                               (one.A + two.A) >> 1,
                               (one.R + two.R) >> 1,
                               (one.G + two.G) >> 1,
                               (one.B + two.B) >> 1);
            return c;
        }
    }
}
