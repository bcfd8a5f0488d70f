/*
 * Tests for VersionManager, each driving the manager against its provider and checking stored
 * versions per item id and culture. The helpers build a single "Content" data entry, read the
 * first entry back and turn non-generic lists into version-number arrays for assertions. xUnit
 * builds a new class instance for every test, so each test starts with its own manager and a fresh
 * Guid. Expected numbering starts at 1 per culture, and lists come back newest first.
 */
namespace Telerik.Versioning.Tests
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Security.Principal;
    using System.Threading;
    using Xunit;

    public class VersionManagerTests
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        private static readonly CultureInfo German = CultureInfo.GetCultureInfo("de-DE");
        private readonly VersionManager manager = new VersionManager();
        private readonly Guid id = Guid.NewGuid();

        /// <summary>
        /// Wraps one value as the only "Content" entry, so Text can later read it back at index 0.
        /// </summary>
        private static IVersionData[] Content(object value)
        {
            return new IVersionData[] { new VersionData("Content", value) };
        }

        private static object Text(IVersionItem item)
        {
            return item.Data[0].Data;
        }

        private static int[] Versions(System.Collections.IList items)
        {
            // GetItems returns a non-generic IList, so the items are cast before their version
            // numbers are projected.
            return items.Cast<IVersionItem>().Select(i => i.Version).ToArray();
        }

        [Fact]
        public void SavesVersionsPerCultureAndReadsThemBack()
        {
            this.manager.CreateItem(this.id, Invariant, new IVersionData[] { new VersionData("Content", "one"), new VersionData("Image", new byte[] { 1 }) });
            this.manager.CreateItem(this.id, Invariant, Content("two"));
            // The final count of 3 expects neither this unsaved item nor the bare CreateItem on
            // the next line to reach the provider; German counts only after the explicit SaveItem.
            this.manager.CreateItem(this.id, Invariant, Content("unsaved"), false);
            this.manager.CreateItem(this.id);
            IVersionItem german = this.manager.CreateItem(this.id, German, Content("eins"), false);
            this.manager.SaveItem(german);

            Assert.Equal(2, this.manager.GetVersion(this.id, Invariant));
            Assert.Equal(1, this.manager.GetVersion(this.id, German));
            Assert.Equal("two", Text(this.manager.GetItem(this.id, Invariant)));
            IVersionItem first = this.manager.GetItem(this.id, Invariant, 1);
            Assert.Equal("one", Text(first));
            // The byte-array "Image" entry is expected to be left out of NonBinaryData.
            Assert.Equal(new[] { "Content" }, first.NonBinaryData.Select(d => d.Key));
            // Version 3 was created with the save flag off, so it is expected to be absent.
            Assert.Null(this.manager.GetItem(this.id, Invariant, 3));
            Assert.Equal("eins", Text(this.manager.GetItem(this.id, German)));
            Assert.Equal(new[] { 2, 1 }, Versions(this.manager.GetItems(this.id, Invariant)));
            // With one extra int argument, only version 1 is expected back.
            Assert.Equal(new[] { 1 }, Versions(this.manager.GetItems(this.id, Invariant, 1)));
            Assert.Equal(3, this.manager.Provider.GetItems(this.id).Count);
            Assert.Equal(new[] { Invariant, German }, this.manager.GetCultures(this.id).OrderBy(c => c.Name));
        }

        [Fact]
        public void PagesTheListNewestFirstAndCountsIt()
        {
            for (int i = 0; i < 5; i++)
            {
                // Values 0 to 4 become versions 1 to 5.
                this.manager.CreateItem(this.id, Invariant, Content(i));
            }

            // On the newest-first list 5,4,3,2,1, the arguments 1 and 2 act as start index and
            // count: one entry skipped, two taken, giving 4 and 3.
            Assert.Equal(new[] { 4, 3 }, Versions(this.manager.GetItems(this.id, Invariant, 1, 2)));
            Assert.Equal(5, this.manager.SelectCount(this.id, Invariant));
            // A count of zero is expected to mean no limit, so every version comes back.
            Assert.Equal(new[] { 5, 4, 3, 2, 1 }, Versions(this.manager.GetItems(this.id, Invariant, 0, 0)));
        }

        [Fact]
        public void CommitsANewVersionStartedFromTheNewest()
        {
            this.manager.CreateItem(this.id, Invariant, Content("one"));
            // The new version is numbered one past the newest but is not stored yet; its data can
            // be edited before CommitChanges writes it as version 2.
            IVersionItem next = this.manager.GetNewVersion(this.id, Invariant);
            next.Data[0].Data = "two";

            Assert.Equal(2, next.Version);
            Assert.Equal("one", Text(this.manager.GetItem(this.id, Invariant)));
            this.manager.CommitChanges(this.id, Invariant);
            Assert.Equal("two", Text(this.manager.GetItem(this.id, Invariant, 2)));
        }

        [Fact]
        public void RollsBackToAnOldVersionAsANewOne()
        {
            this.manager.CreateItem(this.id, Invariant, Content("one"));
            this.manager.CreateItem(this.id, Invariant, Content("two"));

            // Rollback is expected to copy version 1 forward as a new version 3 rather than remove
            // version 2.
            this.manager.RollbackItem(this.id, Invariant, 1);

            Assert.Equal(3, this.manager.GetVersion(this.id, Invariant));
            Assert.Equal("one", Text(this.manager.GetItem(this.id, Invariant)));
        }

        [Fact]
        public void DeletesVersionsAndItems()
        {
            for (int i = 0; i < 4; i++)
            {
                this.manager.CreateItem(this.id, Invariant, Content(i));
            }
            this.manager.CreateItem(this.id, German, Content("eins"));

            // Versions 1 to 4 exist; removing 4, then 1, then 2 leaves only 3, and DeleteItem(id)
            // then also clears the German culture.
            this.manager.DeleteLastVersion(this.id, Invariant);
            this.manager.DeleteItem(this.id, Invariant, 1);
            this.manager.DeleteItem(this.manager.GetItem(this.id, Invariant, 2));
            Assert.Equal(new[] { 3 }, Versions(this.manager.GetItems(this.id, Invariant)));

            this.manager.DeleteItem(this.id);
            Assert.Empty(this.manager.Provider.GetItems(this.id));
        }

        [Fact]
        public void UsesTheNamedOrTheDefaultProvider()
        {
            VersionManager other = new VersionManager("Other");
            other.CreateItem(this.id, Invariant, Content("other"));

            Assert.Equal("Memory", this.manager.Provider.Name);
            // The "Other" provider's name and application come from configuration, and its store
            // is separate from the default provider's.
            Assert.Equal("/other", other.Provider.Application);
            Assert.Equal(1, other.GetVersion(this.id, Invariant));
            Assert.Equal(0, this.manager.GetVersion(this.id, Invariant));
        }

        [Fact]
        public void RefusesLockedItemsOtherProvidersItemsAndMissingItems()
        {
            Assert.Throws<InvalidOperationException>(() => this.manager.GetNewVersion(this.id, Invariant));
            IVersionItem item = this.manager.CreateItem(this.id, Invariant, Content("one"));
            Assert.Throws<InvalidOperationException>(() => this.manager.RollbackItem(this.id, Invariant, 2));

            VersionManager other = new VersionManager("Other");
            // An item created through one manager's provider is expected to be refused by a
            // manager bound to another provider.
            Assert.Throws<ArgumentException>(() => other.SaveItem(item));
            Assert.Throws<ArgumentException>(() => other.DeleteItem(item));

            // Once a locked version is saved, creating or starting a new version is expected to
            // fail and the version stays at 1.
            item.Locked = true;
            this.manager.SaveItem(item);
            Assert.Throws<InvalidOperationException>(() => this.manager.CreateItem(this.id, Invariant, Content("two")));
            Assert.Throws<InvalidOperationException>(() => this.manager.GetNewVersion(this.id, Invariant));
            Assert.Equal(1, this.manager.GetVersion(this.id, Invariant));
        }

        [Fact]
        public void GivesTheThreadsUserOutsideARequest()
        {
            IPrincipal before = Thread.CurrentPrincipal;
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("alice"), null);
            try
            {
                Assert.Equal("alice", Util.GetCurrentUserName());
                // Outside a request, the modifier stamped on a new version is expected to be the
                // thread principal's name.
                Assert.Equal("alice", this.manager.CreateItem(this.id, Invariant, Content("one")).Modifier);
            }
            finally
            {
                // Restoring the principal keeps later code on this thread from seeing the test
                // identity.
                Thread.CurrentPrincipal = before;
            }
        }
    }
}
