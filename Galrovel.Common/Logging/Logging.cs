namespace Galrovel.Common.Logging
{
    /// <summary>
    /// Callers name this namespace in their usings but use nothing from it; a namespace only
    /// exists for other assemblies while it holds a type.
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
