namespace Obsalin
{
    /// <summary>
    /// A lead queued to be sent as a property row.
    /// </summary>
    public class LstAdd : Lead
    {
    }
}
