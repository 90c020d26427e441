namespace mc
{
    /// <summary>
    /// Edge smoothing that RendererBase.SetRenderState switches between.
    /// </summary>
    public enum AntialiasSetting
    {
        None,
        HighQuality
    }
}
