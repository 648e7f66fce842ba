namespace MainSolution
{
    /// <summary>
    /// Forma del punto disegnato sulla mappa (GlobalVar.OverlayImage); stored as int in the DB.
    /// </summary>
    public enum PointType
    {
        Circle = 0,
        Rectangle = 1
    }

    /// <summary>
    /// Testo scritto accanto al punto: its ID or its level.
    /// </summary>
    public enum PointInfo
    {
        ID = 0,
        Level = 1
    }
}
