namespace MainSolution
{
    /// <summary>
    /// Tipo di modifica di un progetto / kind of project edit.
    /// </summary>
    public enum EditType
    {
        New = 0,
        Edit = 1,
        Copy = 2
    }
}
