/*
 * Static helpers over history entries, which are keyed by Id and can repeat for the same platform
 * and version. LastOrDefault and Find look up single entries, and Query stacks optional filters
 * into one deferred query. Create and Remove only stage changes on the caller's context and leave
 * saving to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sellerix.PlatformVersions.DAL.Models;

namespace Sellerix.PlatformVersions.DAL.Services
{
    public class PlatformVersionHistoryManagerService
    {
        public static PlatformVersionHistoryManager LastOrDefault(PlatformVersionContext context, byte platform,
                                                                  string version)
        {
            // Sorting by Created in descending order before the filter returns the newest entry
            // for the pair; entries that share the newest Created have no set order between them.
            return context.PlatformVersionsHistoryManagers.OrderByDescending(x => x.Created)
                          .FirstOrDefault(x => x.PlatformId == platform && x.Version == version);
        }

        public static PlatformVersionHistoryManager LastOrDefault(PlatformVersionContext context, int id)
        {
            // Id is unique, so the ordering has no effect and this returns the same entry as Find
            // by id.
            return context.PlatformVersionsHistoryManagers.OrderByDescending(x => x.Id)
                          .FirstOrDefault(x => x.Id == id);
        }


        public static PlatformVersionHistoryManager Create(PlatformVersionContext entity, Guid userId,
                                                           string reason, byte platform,
                                                           string version)
        {
            var platformVersionHistoryManager = new PlatformVersionHistoryManager(platform, version, userId, reason);
            return entity.PlatformVersionsHistoryManagers.Add(platformVersionHistoryManager);
        }

        public static IQueryable<PlatformVersionHistoryManager> Query(PlatformVersionContext context,
                                                                      byte? platform = null, string version = null,
                                                                      Guid? userId = null,
                                                                      int? created = null, string reason = null)
        {
            // Each filter that is given narrows the query with a further Where, so all given
            // filters must hold; nothing runs until the result is enumerated.
            IQueryable<PlatformVersionHistoryManager> result = context.PlatformVersionsHistoryManagers;

            if (userId != null)
            {
                result = result.Where(request => request.UserId == userId.Value);
            }
            if (platform != null)
            {
                result = result.Where(request => request.PlatformId == platform.Value);
            }
            if (version != null)
            {
                result = result.Where(request => request.Version == version);
            }
            if (reason != null)
            {
                result = result.Where(request => request.Reason == reason);
            }
            if (created != null)
            {
                // The match is strictly later: with created 100, an entry stamped 100 is left out
                // and one stamped 101 is kept.
                result = result.Where(request => request.Created > created.Value);
            }
            return result;
        }

        public static IList<PlatformVersionHistoryManager> ListAll(PlatformVersionContext context)
        {
            // Loads every entry into memory in one query.
            return context.PlatformVersionsHistoryManagers.ToList();
        }

        public static PlatformVersionHistoryManager Find(PlatformVersionContext context, byte platform
                                                         , string version)
        {
            // There is no ordering, so when several entries share the pair, the database decides
            // which one comes back; LastOrDefault picks the newest instead.
            return context.PlatformVersionsHistoryManagers.FirstOrDefault(x =>
                                                                          x.PlatformId == platform && x.Version == version);
        }

        public static PlatformVersionHistoryManager Find(PlatformVersionContext context, int id)
        {
            return context.PlatformVersionsHistoryManagers.FirstOrDefault(x => x.Id == id);
        }

        public static PlatformVersionHistoryManager Remove(PlatformVersionContext context, int id)
        {
            return context.PlatformVersionsHistoryManagers.Remove(Find(context, id));
        }
    }
}
