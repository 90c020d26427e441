using System;
using System.Drawing;
using System.Collections.Generic;
using Geometry;
using Geometry.Vectors;
using Geometry5;
using Curves;
using Pens2;
using Rendering3;
using Resources3;

namespace Splines
{
    /// <summary>
    /// 二维样条曲线类
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class BezierSpline
    {
        /// <summary>
        /// 点集
        /// </summary>
        private readonly List<PointD> points;

        /// <summary>
        /// 第一控制点集
        /// </summary>
        private object firstControls; //切线经过点，控制线

        /// <summary>
        /// 第二控制点集
        /// </summary>
        private object secondControls;

        /// <summary>
        /// 开始方向
        /// </summary>
        private Vector2D startDirection;

        /// <summary>
        /// 结束方向
        /// </summary>
        private Vector2D endDirection;

        /// <summary>
        /// 贝塞尔曲线段
        /// </summary>
        private object segments;

        /// <summary>
        /// 总长度缓存
        /// </summary>
        private double totalLength;

        /// <summary>
        /// X 轴方程解
        /// </summary>
        private object xSolution;

        /// <summary>
        /// Y 轴方程解
        /// </summary>
        private object ySolution;

        /// <summary>
        /// 是否已计算
        /// </summary>
        private bool isValid;

        /// <summary>
        /// 构造函数
        /// </summary>
        public BezierSpline()
        {
            points = new List<PointD>();
        }

        /// <summary>
        /// 复制构造函数
        /// </summary>
        /// <param name="other">样条</param>
        public BezierSpline(BezierSpline other)
        {
            points = new List<PointD>(other.points);
            startDirection = other.startDirection;
            endDirection = other.endDirection;
        }

        #region 属性

        /// <summary>
        /// 最后一个点的索引
        /// </summary>
        public int GetLastIndex() { return points.Count - 1; }
        #endregion

        #region 开始目的属性

        /// <summary>
        /// 开始目的属性
        /// </summary>
        public Vector2D StartDirection
        {
            get => startDirection;
            set
            {
                startDirection = value;
                // Every change to the points or to an end direction clears the flag. The next read
                // then rebuilds the handles, segments and length.
                isValid = false;
            }
        }

        /// <summary>
        /// 结束设置属性
        /// </summary>
        public Vector2D EndDirection
        {
            get => endDirection;
            set
            {
                endDirection = value;
                isValid = false;
            }
        }

        #endregion

        #region 方法
        /// <summary>
        /// 得到点
        /// </summary>
        /// <param name="index">索引</param>
        /// <returns>返回值</returns>
        public PointD GetPoint(int index) { return points[index]; }

        /// <summary>
        /// 设置点
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="point">点</param>
        public void SetPoint(int index, PointD point)
        {
            points[index] = point;
            isValid = false;
        }

        /// <summary>
        /// 添加开始位置点
        /// </summary>
        /// <param name="point">点</param>
        public void InsertFirst(PointD point)
        {
            points.Insert(0, point);
            isValid = false;
        }

        /// <summary>
        /// 添加最后位置
        /// </summary>
        /// <param name="point">点</param>
        public void Append(PointD point)
        {
            points.Add(point);
            isValid = false;
        }

        /// <summary>
        /// 插入点
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="point">点</param>
        public void InsertAt(int index, PointD point)
        {
            points.Insert(index, point);
            isValid = false;
        }

        /// <summary>
        /// 删除点
        /// </summary>
        /// <param name="index">索引</param>
        public void RemoveAt2(int index)
        {
            points.RemoveAt(index);
            isValid = false;
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            points.Clear();
            isValid = false;
        }
        #endregion
        #region 私有计算方法
        /// <summary>
        /// 计算控制点
        /// </summary>
        private void ComputeControlPoints()
        {
            // n is the number of cubic segments, one fewer than the points; callers check for at
            // least two points before this runs.
            int n = points.Count - 1; //Spline count
            firstControls = new PointD[n];
            secondControls = new PointD[n];

            // With a single segment there is no system to solve, so the handles sit at one third
            // and two thirds of the chord. For example, points (0,0) and (3,0) give handles (1,0)
            // and (2,0). The start and end directions are ignored here.
            if (n == 1)
            {
                ((PointD[])firstControls)[0] = new PointD((2 * points[0].X + points[1].X) / 3, (2 * points[0].Y + points[1].Y) / 3);
                ((PointD[])secondControls)[0] = new PointD(2 * ((PointD[])firstControls)[0].X - points[0].X, 2 * ((PointD[])firstControls)[0].Y - points[0].Y);
                return;
            }

            // There is one unknown per point, n + 1 in all. The first and last rows carry the end
            // conditions, and each interior row carries six times its point.
            double[] rhs = new double[n + 1]; //Right hand side coordinates

            //Get first spline segment targets
            rhs[0] = 3 * points[0].X + startDirection.GetX();
            for (int i = 1; i < n; i++)
            {
                rhs[i] = 6 * points[i].X;
            }
            // The end direction is subtracted while the start direction is added, so both vectors
            // are taken to point along the direction of travel.
            rhs[n] = 3 * points[n].X - endDirection.GetX();
            // The same array is refilled for Y below. This works only because the solver copies
            // its result into a new array and keeps no reference to its input.
            xSolution = SolveTridiagonal(rhs);

            rhs[0] = 3 * points[0].Y + startDirection.GetY();
            for (int i = 1; i < n; i++)
            {
                rhs[i] = 6 * points[i].Y;
            }
            rhs[n] = 3 * points[n].Y - endDirection.GetY();
            ySolution = SolveTridiagonal(rhs);

            //Generate Control Points
            for (int i = 0; i < n; i++)
            {
                //Control points of segment i
                ((PointD[])firstControls)[i] = new PointD((((double[])xSolution)[i + 1] + 2 * ((double[])xSolution)[i]) / 3, (((double[])ySolution)[i + 1] + 2 * ((double[])ySolution)[i]) / 3);
                ((PointD[])secondControls)[i] = new PointD((2 * ((double[])xSolution)[i + 1] + ((double[])xSolution)[i]) / 3, (2 * ((double[])ySolution)[i + 1] + ((double[])ySolution)[i]) / 3);
            }
        }

        /// <summary>
        /// 计算方法
        /// </summary>
        /// <param name="vector">坐标</param>
        /// <returns>返回值</returns>
        private static double[] SolveTridiagonal(object vector)
        {
            //Thomas Algorithm
            int n = ((double[])vector).Length;
            // tmp holds the eliminated super-diagonal factors from the forward sweep, which the
            // back substitution reuses.
            double[] tmp = new double[n];
            double[] ret = new double[n]; //'result'

            // The matrix has 1 on both off-diagonals and 2, 4, ..., 4, 2 on the diagonal. The
            // first row's pivot is therefore 2.
            double d = 2.0; //Denominator
            ret[0] = ((double[])vector)[0] / d;
            for (int i = 1; i < n; i++)
            {
                tmp[i] = 1 / d;
                // Interior rows have 4 on the diagonal and the last row has 2. Each pivot is
                // reduced by 1 over the previous pivot.
                d = (i < n - 1 ? 4.0 : 2.0) - tmp[i];
                // The sub-diagonal is 1, so eliminating it subtracts the previous result without
                // scaling.
                ret[i] = (((double[])vector)[i] - ret[i - 1]) / d;
            }
            for (int i = 1; i < n; i++)
            {
                // Back substitution runs from the second-to-last unknown down to the first. The
                // last unknown is already final after the forward sweep.
                ret[n - i - 1] -= tmp[n - i] * ret[n - i];
            }
            return ret;
        }
        #endregion
        #region  长度计算
        /// <summary>
        /// 贝赛尔曲线长度
        /// </summary>
        public double GetTotalLength()
        {
            // Fewer than two points form no segment, so the length is 0 and no recalculation is
            // attempted.
            if (points.Count < 2)
            { return 0; }

            if (!isValid) //The path has changed, so we have to recalculate the length again
            {
                Recalculate();
            }

            return totalLength;
        }

        /// <summary>
        /// 重新计算
        /// </summary>
        private void Recalculate()
        {
            // Solving for the control points, building the segments and setting the valid flag
            // must happen in this order. BuildSegments reads the arrays that ComputeControlPoints
            // fills.
            if (points.Count <= 0) { return; }

            ComputeControlPoints();
            BuildSegments(); //Generate the bezier segments!
            isValid = true;
        }

        /// <summary>
        /// 生成路径
        /// </summary>
        private void BuildSegments()
        {
            double length = 0;
            //Calculate the lengths of each segment and also cache them
            int count = points.Count - 1;

            //生成贝塞尔曲线
            segments = new BezierCurve[count];
            // Segments are built from point i-1 to point i, so each segment's depth is its 1-based
            // number.
            for (int i = 1; i <= count; i++)
            {
                var segment = new BezierCurve(points[i - 1], ((PointD[])firstControls)[i - 1], ((PointD[])secondControls)[i - 1], points[i]);
                segment.SetDepth(i);
                // The start and end handles store the running arc length. For example, with
                // segment lengths 2 and 3, segment 1 spans 0 to 2 and segment 2 spans 2 to 5.
                segment.SetStartHandle(length);
                length += segment.MeasureLength(1d);
                segment.SetEndHandle(length);
                ((object[])segments)[i - 1] = segment;
            }

            // The last running length is the total, which is cached until the next edit clears
            // isValid.
            totalLength = length;
        }
        #endregion
        #region 公共方法

        #region 计算参数方程
        /// <summary>
        /// 计算参数长度
        /// </summary>
        /// <param name="segmentIndex">段索引</param>
        /// <param name="pathFraction">参数</param>
        public double GetLengthUpTo(int segmentIndex, double pathFraction)
        {
            BezierCurve segment = GetSegment(segmentIndex);
            double interpolatedSegmentLength = segment.MeasureLength(pathFraction);
            // The length from the start of the path is the segment's starting offset plus the part
            // of the segment up to the given fraction.
            double t = segment.StartHandle() + interpolatedSegmentLength;

            return t;
        }

        /// <summary>
        /// 得到贝赛尔曲线
        /// </summary>
        /// <param name="index">索引</param>
        /// <returns>片段</returns>
        public BezierCurve GetSegment(int index)
        {
            if (!isValid)
            {
                Recalculate();
            }

            return (BezierCurve)((object[])segments)[index - 1];
        }
        #endregion

        #region 段长度计算
        /// <summary>
        /// 计算指定索引贝赛尔曲线长度
        /// </summary>
        /// <param name="index">索引</param>
        /// <returns>长度</returns>
        public double GetSegmentLength(int index)
        {
            if (points.Count < 2)
            { return 0; }

            if (!isValid) //The path has changed, so we have to recalculate the length again
            {
                Recalculate();
            }

            BezierCurve segment = (BezierCurve)((object[])segments)[index];
            return segment.MeasureLength(1d);
        }
        #endregion
        #endregion

        #region 绘制
        /// <summary>
        /// 绘制方程解点
        /// </summary>
        /// <param name="renderer">画布</param>
        /// <param name="color">颜色</param>
        public void DrawSamples(RendererBase renderer, Color color)
        {
            if (points.Count < 2) { return; }

            if (!isValid)
            {
                Recalculate();
            }

            for (int i = 0; i < ((Array)xSolution).Length; ++i)
            {
                // These are the raw solutions of the tridiagonal systems, not points on the curve.
                // There are n + 1 of them, one per input point.
                PointD pos = (PointD)new PointF((float)((double[])xSolution)[i], (float)((double[])ySolution)[i]);
                DrawPoint(renderer, pos, 2, color);
            }
        }

        /// <summary>
        /// 绘制所有点
        /// </summary>
        /// <param name="renderer">画布</param>
        /// <param name="color">颜色</param>
        public void DrawPoints(RendererBase renderer, Color color)
        {
            if (points.Count < 2) { return; }

            if (!isValid) //The path has changed, so we have to recalculate the length again
            {
                Recalculate();
            }

            foreach (PointD item in points)
            {
                DrawPoint(renderer, item, 1, color);
            }
        }

        /// <summary>
        /// 绘制指定点
        /// </summary>
        /// <param name="renderer">画布</param>
        /// <param name="color">颜色</param>
        /// <param name="index">索引</param>
        public void DrawPointAt(RendererBase renderer, Color color, int index)
        {
            if (points.Count < 2) { return; }

            if (!isValid) //The path has changed, so we have to recalculate the length again
            {
                Recalculate();
            }

            PointD pt = GetPoint(index);
            DrawPoint(renderer, pt, 1, color);
        }

        /// <summary>
        /// 绘制控制手柄
        /// </summary>
        /// <param name="renderer">画布</param>
        /// <param name="color">颜色</param>
        public void DrawHandles(RendererBase renderer, Color color)
        {
            if (points.Count < 2) { return; }

            if (!isValid)
            {
                Recalculate();
            }

            PenBase pen = renderer.ToPen(Color.Red, 0.2f, PenBase.DashStyle2.Solid);
            int n = points.Count - 1;

            renderer.DrawLine3(points[0], in ((PointD[])firstControls)[0], pen);
            for (int i = 1; i < n; i++)
            {
                renderer.DrawLine3(in ((PointD[])secondControls)[i - 1], in ((PointD[])firstControls)[i], pen);
            }
            renderer.DrawLine3(in ((PointD[])secondControls)[n - 1], points[n], pen);

            PointD[] control = (PointD[])firstControls;
            for (int i = 0; i < control.Length; ++i)
            {
                PointD pos = control[i];
                DrawPoint(renderer, pos, 0.2f, color);
            }

            control = (PointD[])secondControls;
            for (int i = 0; i < control.Length; ++i)
            {
                PointD pos = control[i];
                DrawPoint(renderer, pos, 0.2f, color);
            }
        }

        /// <summary>
        /// 线划
        /// </summary>
        /// <param name="renderer">画布</param>
        /// <param name="color">颜色</param>
        /// <param name="width">线宽</param>
        /// <param name="dashed">是否虚线</param>
        public void DrawCurve(RendererBase renderer, Color color, double width, bool dashed)
        {
            if (points.Count < 2)
            {
                return;
            }

            if (!isValid) //The path has changed, so we have to recalculate the length again
            {
                Recalculate();
            }

            // The solid pen is replaced with a dashed pen only when dashed is set. The width is
            // narrowed to float for the renderer.
            PenBase pen = renderer.ToPen(in color, (float)width, PenBase.DashStyle2.Solid);
            if (dashed)
            {
                pen = renderer.ToPen(in color, (float)width, PenBase.DashStyle2.Dash);
            }

            renderer.DrawMarkers((IEnumerable<CubicBezier>)segments, pen);//线划
        }

        /// <summary>
        /// 获得最近的点
        /// </summary>
        /// <param name="pt">点</param>
        /// <returns>最近的点</returns>
        public int FindPointIndex(PointD pt)
        {
            int index = 0;

            foreach (PointD point in points)
            {
                // The first point within half a unit wins, so with overlapping points the lower
                // index is returned. -1 means none is close enough.
                if (IsNear(pt, point, 1d))
                {
                    return index;
                }

                ++index;
            }

            return -1;
        }
        #endregion        

        #region 判断点是否存在

        /// <summary>
        /// 绘制点
        /// </summary>
        /// <param name="renderer">画布</param>
        /// <param name="point">点</param>
        /// <param name="diameter">直径</param>
        /// <param name="color">颜色</param>
        private void DrawPoint(RendererBase renderer, in PointD point, double diameter, Color color)
        {
            // The renderer takes a radius, so the diameter is halved.
            renderer.DrawCircle(in point, diameter / 2f, renderer.ToPen(in color, 1f, PenBase.DashStyle2.Solid));
        }
        /// <summary>
        /// 检测点是否存在
        /// </summary>
        /// <param name="subjectPoint">点</param>
        /// <param name="testPoint">测试点</param>
        /// <param name="thickness">样式</param>
        /// <returns>是否存在</returns>
        private bool IsNear(PointD subjectPoint, PointD testPoint, double thickness)
        {
            double dx = subjectPoint.X - testPoint.X;
            double dy = subjectPoint.Y - testPoint.Y;
            // The squared distances are compared to avoid a square root. This accepts points
            // within thickness / 2. For example, with thickness 1, an offset of (0.3, 0.3) gives
            // 0.18 < 0.25, so the points count as near.
            return dx * dx + dy * dy < 0.25 * thickness * thickness;
        }
        #endregion
        /// <summary>
        /// 获得显示属性
        /// </summary>
        /// <returns></returns>
        private string GetDebuggerDisplay()
        {
            return string.Format((string)ResourceStrings.xhw(99984), GetLastIndex(), totalLength);
        }
    }
}
