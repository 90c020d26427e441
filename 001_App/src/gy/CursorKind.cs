namespace gy
{
    /// <summary>
    /// The editor's own cursors, one for each cursor resource.
    /// </summary>
    public enum CursorKind
    {
        SelectMoreItems_Extend,
        SelectMoreItems,
        ClickToSelect,
        ChangeMarkerPosition,
        IndividualMoveObject,
        ModifyTurningCircle
    }
}
