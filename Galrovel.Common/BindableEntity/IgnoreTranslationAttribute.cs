/*
 * Property-only marker attribute with no members, data or behavior of its own.
 */
using System;

namespace Galrovel.Common.BindableEntity
{
    [AttributeUsage(AttributeTargets.Property)] 
    public class IgnoreTranslationAttribute : Attribute
    {
    }
}
