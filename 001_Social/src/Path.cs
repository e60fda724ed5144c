/// <summary>
/// Path entry holding the parent, the name, and whether it is a file.
/// </summary>
internal struct Path
{
    public string Parent;
    public string Name;
    public bool File;
}
