//Resource types that can be collected
public enum PointMaterial
{
    /// <summary>
    /// Each value has its own case in PlayerController.GetResource.
    /// </summary>
    Notepad = 0,
    Pencil = 1
}
