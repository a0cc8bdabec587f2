/*
 * Holds one log entry; Time defaults to when the entry is constructed.
 */
using System;

namespace Obsalin
{
    public class Log
    {
        public DateTime Time { get; set; } = DateTime.Now;
        public string Title { get; set; }
        public string Message { get; set; }
        public bool IsInfo { get; set; }
    }
}
