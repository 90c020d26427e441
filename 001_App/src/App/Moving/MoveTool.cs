#nullable disable 
using System.Collections.Generic;
using App.Events2;
using Geometry.Vectors;
using Geometry5;
using Host;
using PositionedGraph;
using Resources3;
using UndoCheckpoints;

namespace App.Moving;

public partial class MoveTool : App.Tools.MouseTool
{
  private readonly List<System.ValueTuple<IPositionedNode, Vector2D>> items;
  private readonly PointD startPoint;

  /// <summary>
  /// Each node keeps its offset from the press point, so the group moves rigidly with the mouse.
  /// </summary>
  public MoveTool(IEnumerable<IPositionedNode> nodes, in PointD startPoint)
  {
    this.startPoint = startPoint;
    this.items = new List<System.ValueTuple<IPositionedNode, Vector2D>>();
    foreach (IPositionedNode node in nodes)
      this.items.Add(new System.ValueTuple<IPositionedNode, Vector2D>(node, node.Position - startPoint));
    this.isActive = false;
  }

  public override void OnMouseMove(in PointD mousePoint)
  {
    this.target = null;
    // The cancellable undo operation opens on the first move, so a click without movement opens
    // nothing.
    if (!this.isActive)
    {
      this.isActive = true;
      AppSettingsStore.GetViewSettings().StartCancellableOperation((string) MoveTool.LoadMessage(MoveTool.MoveMessageId));
    }
    foreach (System.ValueTuple<IPositionedNode, Vector2D> item in this.items)
      MoveTool.SetPosition(item.Item1, mousePoint + item.Item2);
    this.target = new FlagEventArgs(FlagEventArgs.GetFlagFour());
  }

  /// <summary>
  /// The release ends the move: a checkpoint when the items moved, otherwise the open operation
  /// is dropped.
  /// </summary>
  public override void OnMouseDown(in PointD mousePoint)
  {
    this.target = null;
    UndoManager undoManager = AppSettingsStore.GetViewSettings();
    if (this.isActive && mousePoint != this.startPoint)
    {
      MoveTool.CreateCheckpoint(undoManager, MoveTool.LoadMessage(MoveTool.MoveMessageId));
      this.target = new FlagEventArgs(FlagEventArgs.GetFlagFour());
    }
    else if (undoManager.HasPendingOperation())
    {
      undoManager.EndCancellableOperation();
    }
    this.isActive = false;
  }

  /// <summary>
  /// Placeholder id of the hidden text that names a group move.
  /// </summary>
  private const int MoveMessageId = 93254;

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
