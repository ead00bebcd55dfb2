// Stand-in for the Coffee.UIEffects package: src only names the namespace (using Coffee.UIEffects;), so this
// file gives it one internal type and nothing else.
namespace Coffee.UIEffects
{
    internal static class NamespaceOnly { }
}
