/*
 * Unity asset that stores a serialized list of shader references.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class ShaderLibraryBundle : ScriptableObject
    {
        public List<Shader> shaders;
    }
}
