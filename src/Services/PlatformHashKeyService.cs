/*
 * Static helpers over PlatformHashKeys: Query builds a filterable query, while Find, Any and
 * Remove work on one exact pair of platform and hash code. Adds and removals are only staged on
 * the context until the caller saves.
 */
using System.Linq;
using Sellerix.PlatformVersions.DAL.Models;

namespace Sellerix.PlatformVersions.DAL.Services
{
    public static class PlatformHashKeyService
    {
        public static PlatformHashKey Create(PlatformVersionContext entity, byte platformId, string hashCode)
        {
            var platformHashKey = new PlatformHashKey(platformId, hashCode);
            return entity.PlatformHashKeys.Add(platformHashKey);
        }

        public static IQueryable<PlatformHashKey> Query(PlatformVersionContext context, short? platformId = null,
                                                        string hashCode = null)
        {
            IQueryable<PlatformHashKey> result = context.PlatformHashKeys;

            // The short argument is compared with a byte column, so a value outside 0 to 255, such
            // as 300, matches nothing.
            if (platformId.HasValue)
            {
                result = result.Where(request => request.PlatformId == platformId.Value);
            }
            // Only null skips this filter; an empty string selects rows with an empty hash code.
            if (hashCode != null)
            {
                result = result.Where(request => request.HashCode == hashCode);
            }
            return result;
        }

        public static PlatformHashKey Find(PlatformVersionContext context, byte platformId
                                           , string hashCode)
        {
            return context.PlatformHashKeys.FirstOrDefault(x =>
                                                           x.PlatformId == platformId && x.HashCode == hashCode);
        }

        public static void Remove(PlatformVersionContext context, byte platformId, string hashCode)
        {
            // The pair is the composite key, so Find yields at most one entity to mark for
            // deletion.
            context.PlatformHashKeys.Remove(Find(context, platformId, hashCode));
        }

        public static bool Any(PlatformVersionContext context, long platformId, string hashCode)
        {
            return context.PlatformHashKeys.Any(x =>
                                                x.PlatformId == platformId && x.HashCode == hashCode);
        }
    }
}
