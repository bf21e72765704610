/*
 * Looks up shaders by name, with an overload that takes a Resources search flag.
 */
namespace RalveZa
{
    public interface IShaderLibraryService {
        
        UnityEngine.Shader GetShader (string name);
        UnityEngine.Shader GetShader (string name, bool alsoSearchInResources);
    }
}
