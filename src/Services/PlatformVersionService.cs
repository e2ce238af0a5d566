/*
 * Static helpers over PlatformVersions, whose rows are keyed by platform and version together.
 * Lookups and Query read through the context, while Create, Remove and Edit stage changes that
 * persist only when the caller saves. Edit copies values through the private Update and replaces
 * the entity when its key would change.
 */
using System.Collections.Generic;
using System.Linq;
using Sellerix.PlatformVersions.DAL.Models;

namespace Sellerix.PlatformVersions.DAL.Services
{
    public static class PlatformVersionService
    {
        public static PlatformVersion LastOrDefault(PlatformVersionContext context, int created)
        {
            // Every matching row shares the same Created value, so the ordering does not decide
            // which of several rows with that stamp is returned.
            return context.PlatformVersions.OrderByDescending(x => x.Created)
                          .FirstOrDefault(x => x.Created == created);
        }

        public static PlatformVersion LastOrDefault(PlatformVersionContext context, byte platform, string version)
        {
            // Platform and version form the key, so at most one row matches and this returns the
            // same row as Find.
            return context.PlatformVersions.OrderByDescending(x => x.Created)
                          .FirstOrDefault(x => x.PlatformId == platform && x.Version == version);
        }

        public static PlatformVersion Create(PlatformVersionContext entity, byte platform, string version,
                                             bool isAllowed)
        {
            var platformVersion = new PlatformVersion(platform, version, isAllowed);
            return entity.PlatformVersions.Add(platformVersion);
        }

        public static IQueryable<PlatformVersion> Query(PlatformVersionContext context,
                                                        byte? platform = null, string version = null,
                                                        bool? isAllowed = null,
                                                        int? time = null)
        {
            IQueryable<PlatformVersion> result = context.PlatformVersions;

            if (platform != null)
            {
                result = result.Where(request => request.PlatformId == platform.Value);
            }
            if (version != null)
            {
                result = result.Where(request => request.Version == version);
            }
            if (isAllowed != null)
            {
                result = result.Where(request => request.IsAllowed == isAllowed.Value);
            }
            // Keeps only rows created strictly after time, so a row stamped exactly at time is
            // left out.
            if (time != null)
            {
                result = result.Where(request => request.Created > time.Value);
            }
            return result;
        }

        public static IList<PlatformVersion> ListAll(PlatformVersionContext context)
        {
            return context.PlatformVersions.ToList();
        }

        public static PlatformVersion Find(PlatformVersionContext context, byte platform
                                           , string version)
        {
            return context.PlatformVersions.FirstOrDefault(x => x.PlatformId == platform && x.Version == version);
        }

        public static void Remove(PlatformVersionContext context, byte platform, string version)
        {
            context.PlatformVersions.Remove(Find(context, platform, version));
        }

        /// <summary>
        /// Copies the edited values onto the tracked entity; when the platform or version changes,
        /// the entity is replaced by a new one instead. Saving is left to the caller.
        /// </summary>
        public static void Edit(PlatformVersionContext context, PlatformVersion platformVersion, PlatformVersion editedPlatformVersion)
        {
            // Key properties of a tracked entity cannot be changed in place, so a new platform or
            // version means deleting the old row and adding another. For example, moving platform
            // 2 from version 1.0 to 1.1 marks the 1.0 row deleted and adds a 1.1 row; saving fails
            // if 1.1 already exists for platform 2.
            if (platformVersion.PlatformId != editedPlatformVersion.PlatformId
                || platformVersion.Version != editedPlatformVersion.Version)
            {
                context.PlatformVersions.Remove(platformVersion);
                platformVersion = context.PlatformVersions.Add(new PlatformVersion());
            }
            Update(platformVersion, editedPlatformVersion);
        }

        private static void Update(PlatformVersion platformVersion, PlatformVersion editedPlatformVersion)
        {
            platformVersion.PlatformId = editedPlatformVersion.PlatformId;
            platformVersion.Version = editedPlatformVersion.Version;
            platformVersion.IsAllowed = editedPlatformVersion.IsAllowed;
            // Created is copied too and replaces the stamp the new entity took at construction, so
            // a replaced row keeps the Created of the edited value.
            platformVersion.Created = editedPlatformVersion.Created;
        }

    }
}
