/*
 * Generic manifest holding a version, a branch and a list of file entries.
 */
using System.Collections.Generic;

namespace RalveZa 
{
    public class ManifestVO<TFileVO> 
    {
        public int version;
        public string branch;
        public List<TFileVO> files;
    }
}
