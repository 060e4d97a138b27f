using System;
using System.IO;

namespace WMAIO.WSystem {
    public static class WMAIOSystem {
        /// <summary>
        /// The folder of the program's own assembly, with no separator at the end.
        /// </summary>
        public static string ApplicationDir {
            get { return Path.GetDirectoryName(new Uri(typeof(WMAIOSystem).Assembly.CodeBase).LocalPath); }
        }
    }
}
