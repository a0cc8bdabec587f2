namespace Obsalin
{
    /// <summary>
    /// A listing read from its detail page.
    /// </summary>
    public class Lead
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Price { get; set; }
        public string Location { get; set; }
        public string AgentName { get; set; }
        public string Phone { get; set; }
        public string Url { get; set; }
    }
}
