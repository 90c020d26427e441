#nullable disable 
using System.Collections.Generic;
using Geometry.Vectors;
using Geometry5;
using PositionedGraph;
using Resources3;
using UndoCheckpoints;

namespace App.Moving;

public partial class MoveTool : App.Tools.MouseTool
{
  private readonly List<System.ValueTuple<IPositionedNode, Vector2D>> items;
  private readonly PointD startPoint;

  static MoveTool()
  {
    // Resources are set up once, before the first use of this type.
    MoveTool.InitializeMoveResources();
  }

  /// <summary>
  /// Throws InvalidCastException when the node is not an IPositionedNode.
  /// </summary>
  internal static void SetPosition(object node, PointD position)
  {
    ((IPositionedNode) node).Position = position;
  }

  internal static object LoadMessage(int id)
  {
    return ResourceStrings.xhw(id);
  }

  internal static void CreateCheckpoint(object undoManager, object description)
  {
    ((UndoManager) undoManager).CreateUndoCheckpoint((string) description);
  }

  internal static void InitializeMoveResources()
  {
    ResourceStrings.xhr();
  }
}
