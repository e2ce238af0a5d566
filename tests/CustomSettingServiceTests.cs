/*
 * Tests the custom setting service against a freshly migrated database. The tests cover a round
 * trip of create, find, query, update-or-create and remove; the rule that an empty value filter
 * matches every row; and the rule that UpdateOrCreate changes an existing entity in place and the
 * change is saved.
 */
using Sellerix.PlatformVersions.DAL.Services;
using Xunit;

namespace Sellerix.PlatformVersions.DAL.Tests
{
    public class CustomSettingServiceTests : DatabaseTest
    {
        [Fact]
        public void CreateFindQueryUpdateOrCreateRemove()
        {
            using (var context = PlatformVersionContext.Create())
            {
                CustomSettingService.Create(context, 1, "one");
                context.SaveChanges();
            }
            // A second context makes Find read the saved row from the database.
            using (var context = PlatformVersionContext.Create())
            {
                Assert.Equal("one", CustomSettingService.Find(context, 1).Value);
                // Key 1 and value "one" together match the single saved row, while the value "two"
                // matches nothing yet.
                Assert.Single(CustomSettingService.Query(context, 1, "one"));
                Assert.Empty(CustomSettingService.Query(context, value: "two"));

                // Key 2 does not exist yet, so this call adds it. The addition and the removal
                // below are saved together.
                CustomSettingService.UpdateOrCreate(context, 2, "two");
                CustomSettingService.Remove(context, CustomSettingService.Find(context, 1));
                context.SaveChanges();

                Assert.Null(CustomSettingService.Find(context, 1));
                Assert.Equal("two", CustomSettingService.Find(context, 2).Value);
            }
        }

        [Fact]
        public void Query_WithAnEmptyValue_DoesNotFilter()
        {
            using (var context = PlatformVersionContext.Create())
            {
                CustomSettingService.Create(context, 1, "one");
                context.SaveChanges();

                // An empty value adds no filter, so the one saved row is returned.
                Assert.Single(CustomSettingService.Query(context, value: ""));
            }
        }

        [Fact]
        public void UpdateOrCreate_UpdatesAnExistingKeyInPlace()
        {
            using (var context = PlatformVersionContext.Create())
            {
                CustomSettingService.Create(context, 1, "one");
                context.SaveChanges();
            }
            using (var context = PlatformVersionContext.Create())
            {
                var customSetting = CustomSettingService.Find(context, 1);

                // Inside one context, Find and UpdateOrCreate hand back the same tracked instance,
                // so the update changes that object rather than adding a new one.
                Assert.Same(customSetting, CustomSettingService.UpdateOrCreate(context, 1, "two"));
                context.SaveChanges();
            }
            // A third context confirms that the new value reached the database.
            using (var context = PlatformVersionContext.Create())
            {
                Assert.Equal("two", CustomSettingService.Find(context, 1).Value);
            }
        }
    }
}
