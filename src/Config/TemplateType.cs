/*
 * Template kinds: the default one, and one with platforms added.
 */
namespace RBR.Config
{
    public enum TemplateType
    {
        Default = 0,
        PlatformsAdded = 1
    }
}
