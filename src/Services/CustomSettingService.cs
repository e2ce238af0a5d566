/*
 * Static helpers over CustomSettings that stage adds and removals on a context the caller
 * supplies; none of them saves, so the caller must call SaveChanges to persist.
 */
using System.Linq;
using Sellerix.PlatformVersions.DAL.Models;

namespace Sellerix.PlatformVersions.DAL.Services
{
    public static class CustomSettingService
    {
        public static CustomSetting Create(PlatformVersionContext context, byte key, string value)
        {
            var customSetting = new CustomSetting(key, value);
            return context.CustomSettings.Add(customSetting);
        }

        public static IQueryable<CustomSetting> Query(PlatformVersionContext context, byte? key = null,
                                                      string value = null)
        {
            IQueryable<CustomSetting> result = context.CustomSettings;

            if (key != null)
            {
                result = result.Where(x => x.Key == key);
            }

            // An empty string is treated like null, so rows whose Value is empty cannot be
            // selected through this filter.
            if (string.IsNullOrEmpty(value) == false)
            {
                result = result.Where(x => x.Value == value);
            }
            return result;
        }

        public static CustomSetting Find(PlatformVersionContext context, byte key)
        {
            // Key is the primary key, so at most one row matches.
            return Query(context, key).FirstOrDefault();
        }

        public static void Remove(PlatformVersionContext context, CustomSetting customSetting)
        {
            context.CustomSettings.Remove(customSetting);
        }

        /// <summary>
        /// Find queries the database, so a setting that was added earlier in this context but not
        /// yet saved is not found, and Create runs again for that key.
        /// </summary>
        public static CustomSetting UpdateOrCreate(PlatformVersionContext context, byte settingsKey, string value)
        {
            var customSetting = Find(context, settingsKey);

            if (customSetting == null)
            {
                return Create(context, settingsKey, value);
            }

            customSetting.Update(value);
            return customSetting;
        }
    }
}
