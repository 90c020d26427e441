/*
 * Declares interfaces linking graph nodes to their children: a node returns a container of child
 * nodes, a positioned node adds a settable point, and each container is also a spatial item that
 * exposes its current node.
 */
namespace Graph
{
    public interface IGraphNode
    {
        Collections.INodeContainer<IGraphNode> GetChildren();
    }
}

namespace PositionedGraph
{
    public interface IPositionedNode : Graph.IGraphNode
    {
        Geometry5.PointD Position { get; set; }
    }
}

namespace Spatial
{
    public interface ISpatialItem
    {
        bool Intersects(ISpatialItem other, uint flags);

        Selection.SelectionSet.HitKind Bounds();
    }
}

namespace Collections
{
    /// <summary>
    /// The covariant out T lets a container of a more derived node type stand in for the
    /// INodeContainer&lt;IGraphNode&gt; that GetChildren returns.
    /// </summary>
    public interface INodeContainer<out T> : Spatial.ISpatialItem where T : Graph.IGraphNode
    {
        T CurrentNode();
    }
}
