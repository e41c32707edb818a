/*
 * Extension helpers for BaseEntity objects: they wrap a sequence in a bindable list, clone an
 * entity through its ICloneable implementation, and save an entity to a settings file beside the
 * entry assembly.
 */
namespace Galrovel.Common.BindableEntity
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public static class BaseEntityHelper
    {
        public static IList<T> ToBindableList<T>(this IEnumerable<T> collection)
            where T : BaseEntity
        {
            // ToList copies the sequence into a new list first, so a lazy query is run once here
            // and later changes to the source sequence don't reach the wrapper.
            return new BaseEntity.WrapperIList<T>(collection.ToList(), null, null);
        }

        public static T Clone<T>(this T obj)
            where T : BaseEntity
        {
            // The cast throws InvalidCastException if the entity's Clone returns an object of
            // another type.
            return (T)((ICloneable)obj).Clone();
        }

        public static void Save(BaseEntity entity)
        {
            BaseEntity.Save(entity, GetDefaultSavePath(entity.GetType()));
        }

        public static string GetDefaultSavePath(Type entityType)
        {
            var asm = Assembly.GetEntryAssembly();
            // For an entry assembly at dir\Tool.exe and an entity type named Options, the result
            // is dir\Tool.Options.setting.
            var asmPath = Path.Combine(Path.GetDirectoryName(asm.Location), Path.GetFileNameWithoutExtension(asm.Location)) +
                          "." + entityType.Name + ".setting";
            return asmPath;
        }
    }
}
