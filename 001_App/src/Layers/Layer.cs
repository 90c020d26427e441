/*
 * Holds one layer's Id, Station and Signal text together with its owning LayerList and its 1-based
 * number. The number changes only through SetIndex, which is internal so that LayerList can keep
 * it in step with list position.
 */
using LayerCollections;

namespace Layers
{
    public class Layer
    {
        #region Public members
        /// <summary>
        /// 获取所属的集合
        /// </summary>
        public LayerList Collection => _collection;

        /// <summary>
        /// 获取在集合中的索引
        /// </summary>
        public int Index => _index;

        public string Id { get; set; }

        public string Station { get; set; }

        public string Signal { get; set; }
        #endregion

        #region Functions
        /// <summary>
        /// 存储图层的构造函数
        /// </summary>
        /// <param name="Collection">所属集合</param>
        /// <param name="Index">索引</param>
        public Layer(LayerList Collection, int Index, string Id, string Station, string Signal)
        {
            _collection = Collection;
            _index = Index;
            this.Id = Id;
            this.Station = Station;
            this.Signal = Signal;
        }

        /// <summary>
        /// 设置索引的函数
        /// </summary>
        /// <param name="Index">索引</param>
        internal void SetIndex(int Index)
        {
            // Set to -1 by LayerList when the layer is removed.
            _index = Index;
        }
        #endregion

        #region Private data
        /// <summary>
        /// 所属集合
        /// </summary>
        private readonly LayerList _collection;

        /// <summary>
        /// 索引
        /// </summary>
        private int _index;
        #endregion
    }
}
