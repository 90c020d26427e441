/*
 * Pairs one graph node with the selection hit kind given at construction and exposes them through
 * INodeContainer and ISpatialItem. Two items count as intersecting when they hold the very same
 * node reference, and the depth argument is ignored.
 */
using Bootstrap;
using Collections;
using Graph;
using Infrastructure;
using Selection;
using Spatial;

namespace App.RotationTargets
{
    public abstract class TargetedRotateOperation<TNode>

      : INodeContainer<TNode>, ISpatialItem
        where TNode : IGraphNode
    {
        private readonly TNode _node;
        private readonly SelectionSet.HitKind _hitKind;

        protected TargetedRotateOperation(
            TNode node,
            SelectionSet.HitKind hitKind = SelectionSet.HitKind.None,
            SingletonBase owner = null)
        {
            InitGuard.EnsureInitialized();

            _node = node;
            _hitKind = hitKind;
        }

        #region Implementation of ISpatialItem
        public virtual bool Intersects(ISpatialItem item, uint depth)
        {
            // The other item must also implement INodeContainer<IGraphNode>, or this cast throws.
            INodeContainer<IGraphNode> other = (INodeContainer<IGraphNode>)item;

            // Reference identity is compared, so two equal but distinct node objects do not
            // intersect.
            return ReferenceEquals(this.CurrentNode(), other.CurrentNode());
        }
        #endregion

        #region Implementation of INodeContainer
        public TNode CurrentNode()
        {
            return this._node;
        }
        #endregion

        #region Implementation of ISpatialItem
        /// <summary>
        /// Returns the stored hit kind, which is None unless the constructor was given another
        /// value.
        /// </summary>
        public SelectionSet.HitKind Bounds()
        {
            return this._hitKind;
        }
        #endregion
    }
}
