namespace MainSolution
{
    /// <summary>
    /// Kind of project edit.
    /// </summary>
    public enum EditType
    {
        New = 0,
        Edit = 1,
        Copy = 2
    }
}
