/*
 * Describes one file in a manifest and derives a lookup key and an output path from its fields.
 */
using System;
using System.Collections.Generic;

namespace RalveZa 
{
    public class ManifestFileVO : IIdentifiable 
    {
        public int version;
        public string variation;
        public string hash;
        public string path;
        public string localPath;

        ///////////////////////////////////////
        // IIdentifiable
        ///////////////////////////////////////

        public string id { get; set; }

        ///////////////////////////////////////
        // Properties
        ///////////////////////////////////////

        public string key 
        {
            // Joins id, version and variation with dots, so "maps", 3 and "hd" give "maps.3.hd".
            get { return string.Join(".", new List<string>{ id, version.ToString(), variation } ); }
        }

        public string outputPath
        {
            get { 
                // If id is not found or starts the path (index -1 or 0), the whole path is
                // returned; otherwise the part from id onward is returned, so "cdn/maps/a" with id
                // "maps" gives "maps/a".
                var idx = path.IndexOf(id); 
                return idx < 1 ? path : path.Substring(idx);
            }
        }
    }
}
