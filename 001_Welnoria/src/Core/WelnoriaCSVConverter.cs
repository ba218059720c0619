using System;
using System.Collections.Generic;

namespace Welnoria.Modules.Import
{
    public static class WelnoriaCSVConverter
    {
        /// <summary>One CSV row for one DataObject: per column its header, its column type and its value.</summary>
        [Serializable]
        public class Entry
        {
            public List<string> fields = new List<string>();
            public List<string> types = new List<string>();
            public List<string> values = new List<string>();
        }
    }
}
