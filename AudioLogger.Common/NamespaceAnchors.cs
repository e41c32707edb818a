// Namespaces the recorder names in its usings; no type of theirs is used yet.
namespace AudioLogger.Common.Settings
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AudioLogger.Common.Data.Entities
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AudioLogger.Common.Data.DomainModel
{
    internal static class NamespaceAnchor
    {
    }
}
