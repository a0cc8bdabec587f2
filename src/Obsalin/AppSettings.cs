/*
 * Holds the program's configurable values as plain read-write properties, each backed by a private
 * field, and gives them starting values in the constructor. Nothing here loads, saves or checks
 * the values. Other code reads and assigns the properties directly after construction.
 */
using Newtonsoft.Json;

namespace Obsalin
{
    public class AppSettings
    {
        /// <summary>
        /// Every backing field carries this attribute so the debugger's variable windows hide the
        /// fields and show only the matching public properties, instead of listing each value
        /// twice.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string phoneFormat;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string filterPhoneInitial;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string username;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string password;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isSaveOnlyHasPhone;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int intervalListMin;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int intervalListMax;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int intervalNextPageMin;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int intervalNextPageMax;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int intervalDetailMin;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int intervalDetailMax;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string filterUrls;

        public string PhoneFormat
        {
            get
            {
                return phoneFormat;
            }

            set
            {
                phoneFormat = value;
            }
        }

        public string FilterPhoneInitial
        {
            get
            {
                return filterPhoneInitial;
            }

            set
            {
                filterPhoneInitial = value;
            }
        }

        public string Username
        {
            get
            {
                return username;
            }

            set
            {
                username = value;
            }
        }

        /// <summary>
        /// Like Username, this is kept in an ordinary string field, and neither the getter nor the
        /// setter changes the value passed through.
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }

            set
            {
                password = value;
            }
        }

        /// <summary>
        /// This is a plain flag that the constructor sets to false. How it is applied is left to
        /// the code that reads it.
        /// </summary>
        public bool IsSaveOnlyHasPhone
        {
            get
            {
                return isSaveOnlyHasPhone;
            }

            set
            {
                isSaveOnlyHasPhone = value;
            }
        }

        /// <summary>
        /// The three Min/Max pairs from here on form ranges. Their setters store whatever is given
        /// with no range checks, so nothing in this class keeps a Min at or below its Max after
        /// construction.
        /// </summary>
        public int IntervalListMin
        {
            get
            {
                return intervalListMin;
            }

            set
            {
                intervalListMin = value;
            }
        }

        public int IntervalListMax
        {
            get
            {
                return intervalListMax;
            }

            set
            {
                intervalListMax = value;
            }
        }

        public int IntervalNextPageMin
        {
            get
            {
                return intervalNextPageMin;
            }

            set
            {
                intervalNextPageMin = value;
            }
        }

        public int IntervalNextPageMax
        {
            get
            {
                return intervalNextPageMax;
            }

            set
            {
                intervalNextPageMax = value;
            }
        }

        public int IntervalDetailMin
        {
            get
            {
                return intervalDetailMin;
            }

            set
            {
                intervalDetailMin = value;
            }
        }

        public int IntervalDetailMax
        {
            get
            {
                return intervalDetailMax;
            }

            set
            {
                intervalDetailMax = value;
            }
        }

        /// <summary>
        /// This is kept as a single string rather than a collection. Its starting value comes from
        /// the same Module1.SERT call used for PhoneFormat and FilterPhoneInitial.
        /// </summary>
        public string FilterUrls
        {
            get
            {
                return filterUrls;
            }

            set
            {
                filterUrls = value;
            }
        }

        /// <summary>
        /// Runs for every new instance, so a fresh AppSettings starts with non-null Username and
        /// Password and with all three interval ranges set to 1 through 5.
        /// </summary>
        public AppSettings()
        {
            // Empty strings are used instead of the default null, so callers can compare these
            // values or read their length right after construction without null checks.
            Username = "";
            Password = "";

            // The starting text is whatever Module1.SERT returns for the given string and number.
            // The result is assigned unchanged.
            PhoneFormat = global::Module1.SERT("", 1316714041);
            FilterPhoneInitial = global::Module1.SERT("涄", 604204476);
            IsSaveOnlyHasPhone = false;
            // Each pair starts at Min 1 and Max 5, so all three ranges begin identical and satisfy
            // Min not exceeding Max until something reassigns them.
            IntervalListMin = 1;
            IntervalListMax = 5;
            IntervalNextPageMin = 1;
            IntervalNextPageMax = 5;
            IntervalDetailMin = 1;
            IntervalDetailMax = 5;
            FilterUrls = global::Module1.SERT("", 471553026);
        }
    }
}
