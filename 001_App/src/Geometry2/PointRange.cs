namespace Geometry2
{
    /// <summary>
    /// 点范围
    /// </summary>
    public readonly struct PointRange
    {
        /// <summary>
        /// 锚点
        /// </summary>
        private readonly Geometry5.PointD anchor;

        /// <summary>
        /// 起始值
        /// </summary>
        private readonly double start;

        /// <summary>
        /// 结束值
        /// </summary>
        private readonly double end;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PointRange(Geometry5.PointD anchor, double start, double end)
        {
            this.anchor = anchor;
            this.start = start;
            this.end = end;
        }

        #region 属性
        /// <summary>
        /// 锚点
        /// </summary>
        public Geometry5.PointD GetAnchor() { return anchor; }

        /// <summary>
        /// 得到跨度
        /// </summary>
        public double GetSpan() { return GetEnd() - GetStart(); }

        /// <summary>
        /// 起始值
        /// </summary>
        public double GetStart() { return start; }

        /// <summary>
        /// 结束值
        /// </summary>
        public double GetEnd() { return end; }
        #endregion
    }
}
