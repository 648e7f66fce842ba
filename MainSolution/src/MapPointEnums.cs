namespace MainSolution
{
    /// <summary>
    /// Shape of the point drawn on the map (GlobalVar.OverlayImage); stored as int in the DB.
    /// </summary>
    public enum PointType
    {
        Circle = 0,
        Rectangle = 1
    }

    /// <summary>
    /// Text written beside the point: its ID or its level.
    /// </summary>
    public enum PointInfo
    {
        ID = 0,
        Level = 1
    }
}
