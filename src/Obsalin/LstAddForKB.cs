namespace Obsalin
{
    /// <summary>
    /// An agent's contact queued to be sent to the picked save-to list.
    /// </summary>
    public class LstAddForKB
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public int ListId { get; set; }
    }
}
