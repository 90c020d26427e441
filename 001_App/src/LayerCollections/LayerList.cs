/*
 * Keeps an ordered list of Layer items numbered from 1, where each Layer stores its own number.
 * Insert, remove and move keep every stored number equal to the item's list position plus one, and
 * a removed item is set to -1. NewTrack builds a layer bound to this list and passes it to
 * InsertTrack, which shifts the later numbers up. Lookups outside 1..Count return null or false.
 */
using System.Collections.Generic;
using Layers;
using Resources3;

namespace LayerCollections
{
    public class LayerList : IEnumerable<Layer>
    {
        /// <summary>
        /// 内部动态数组
        /// </summary>
        private readonly List<Layer> _tracks;

        /// <summary>
        /// 获取数量
        /// </summary>
        public int Count => _tracks.Count;

        /// <summary>
        /// 获取可用于添加新项的下一个索引
        /// </summary>
        public int AvailableNewTrackIndex => _tracks.Count + 1;

        public LayerList()
        {
            _tracks = new List<Layer>();
        }

        /// <summary>
        /// 在指定编号处插入一个新项，并返回它
        /// </summary>
        /// <param name="index">编号</param>
        /// <returns>新项</returns>
        public Layer NewTrack(int index)
        {
            // Count + 1 appends at the end. A number of 0 or less passes this check, but
            // InsertTrack then throws ArgumentOutOfRangeException when it indexes the list.
            if (index > _tracks.Count + 1)
            {
                throw new System.InvalidOperationException(ResourceStrings.GetString(3684));
            }
            // The constructor's index is overwritten by InsertTrack, which sets it again.
            var t = new Layer(this, index, null, null, null);
            InsertTrack(index, t);
            return t;
        }

        public Layer NewTrack(int index, string id, string station, string signal)
        {
            if (index > _tracks.Count + 1)
            {
                throw new System.InvalidOperationException(ResourceStrings.GetString(3684));
            }
            var t = new Layer(this, index, id, station, signal);
            InsertTrack(index, t);
            return t;
        }

        /// <summary>
        /// 用于获取特定编号的项的函数
        /// </summary>
        /// <param name="Index">编号</param>
        /// <param name="Track">找到的项</param>
        /// <returns>如果找到则为True。否则为False</returns>
        public bool TryGetNumberedTrack(int Index, out Layer Track)
        {
            // Numbers are 1-based: with 3 items, Index 3 reads _tracks[2], while 0 or 4 returns
            // false.
            if (Index >= 1 && Index <= _tracks.Count)
            {
                Track = _tracks[Index - 1];
                return true;
            }
            Track = null;
            return false;
        }

        public Layer GetNumberedTrack(int Index)
        {
            if (Index >= 1 && Index <= _tracks.Count)
            {
                return _tracks[Index - 1];
            }
            return null;
        }

        /// <summary>
        /// 用于移除指定编号的项的函数
        /// </summary>
        /// <param name="Index">编号</param>
        public void RemoveNumberedTrack(int Index)
        {
            UnInsertTrack(Index);
        }

        /// <summary>
        /// 用于移除集合中给定的项的函数
        /// </summary>
        /// <param name="Track">需要被移除的项</param>
        public void RemoveTrack(Layer Track)
        {
            // Relies on Track.Index being current. A layer that was already removed has -1, which
            // makes UnInsertTrack throw ArgumentOutOfRangeException.
            UnInsertTrack(Track.Index);
            Track.SetIndex(-1);
        }

        /// <summary>
        /// 将给定的项移动到指定编号处
        /// </summary>
        /// <param name="Track">需要被移动的项</param>
        /// <param name="Index">目标编号</param>
        public void MoveTrack(Layer Track, int Index)
        {
            // The bound is checked against the count the list will have after the removal, so
            // Count + 1 is rejected here before anything is changed.
            if (Index > _tracks.Count)
            {
                throw new System.InvalidOperationException(ResourceStrings.GetString(3684));
            }
            // After the removal, Count is one smaller, so a target of the old Count appends.
            // Example: with 3 items, moving number 1 to 3 renumbers the other two as 1 and 2, then
            // appends it as 3.
            UnInsertTrack(Track.Index);
            Track.SetIndex(Index);
            InsertTrack(Index, Track);
        }

        /// <summary>
        /// 在指定编号处插入项，并更新其后各项的编号
        /// </summary>
        /// <param name="Index">插入编号</param>
        /// <param name="Track">项</param>
        private void InsertTrack(int Index, Layer Track)
        {
            if (Index > _tracks.Count + 1)
            {
                throw new System.InvalidOperationException(ResourceStrings.GetString(3684));
            }
            Track.SetIndex(Index);
            var i = Index - 1;
            // Appending needs no renumbering, so the loop is skipped.
            if (i == _tracks.Count)
            {
                _tracks.Add(Track);
                return;
            }
            // Example: inserting at 2 into 3 items sets i to 1, renumbers positions 1 and 2 to 3
            // and 4, then inserts at position 1.
            for (var j = i; j < _tracks.Count; j++)
            {
                _tracks[j].SetIndex(j + 2);
            }
            _tracks.Insert(i, Track);
        }

        /// <summary>
        /// 移除指定编号的项，并更新其后各项的编号
        /// </summary>
        /// <param name="Index">编号</param>
        private void UnInsertTrack(int Index)
        {
            // Example: removing number 2 from 4 items renumbers positions 2 and 3 to 2 and 3, sets
            // position 1 to -1, and removes it.
            for (var j = Index; j < _tracks.Count; j++)
            {
                _tracks[j].SetIndex(j);
            }
            _tracks[Index - 1].SetIndex(-1);
            _tracks.RemoveAt(Index - 1);
        }

        public IEnumerator<Layer> GetEnumerator()
        {
            return _tracks.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
