// Stand-in for Unity's art asset types: blank placeholders with no content.
namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Font : Object { }
    public class Material : Object { }
    public class Shader : Object { }
    public class RuntimeAnimatorController : Object { }
}
