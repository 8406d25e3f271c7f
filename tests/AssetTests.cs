/*
 * Checks the asset layer: a dictionary that loads Resources assets on first request and caches
 * them, a batch loader whose progress stream reports after each frame-ending load, and a master
 * data list that registers itself with the service locator. Resources are put in place beforehand
 * with Host.PutResource, at the path the code builds from a prefix and the key.
 */
using System.Collections.Generic;
using System.Threading;
using ObnoZo.Asset;
using ObnoZo.MasterData;
using UniRx;
using UnityEngine;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class AssetTests : SceneTest
    {
        /// <summary>A key whose load takes longer than a frame's budget, so each load ends a frame.</summary>
        sealed record SlowKey(string Name)
        {
            public override string ToString()
            {
                // The sleep sits in ToString because the dictionary builds each resource path from
                // the key's text: "Icons/" plus "a" finds the sprite put at "Icons/a", which a
                // record's default ToString would not give.
                Thread.Sleep(11);
                return Name;
            }
        }

        sealed class Loader : AssetCacheLoaderBase
        {
            /// <summary>
            /// Exposes the protected TryAddTask; it returns false for a key the dictionary has
            /// already loaded.
            /// </summary>
            public bool Add<K>(AssetCacheDictionary<K, Sprite> dictionary, K key) => TryAddTask(dictionary, key);
        }

        public sealed class Item : IIndexable
        {
            public int Index { get; set; }
        }

        sealed class ItemList : MasterDataList<Item>
        {
            public static void Initialize() => InitializeImpl("Data/Items");
        }

        [Fact]
        public void AssetCacheDictionaryLoadsOnceAndReportsMissingAssets()
        {
            var icon = Host.Asset<Sprite>("a");
            Host.PutResource("Icons/a", icon);
            var dictionary = new AssetCacheDictionary<string, Sprite>("Icons/");

            // Nothing loads before the first request; GetData then reads Icons/a and caches it, so
            // the sprite put there afterwards is never seen.
            Assert.False(dictionary.IsLoaded("a"));
            Assert.Same(icon, dictionary.GetData("a"));
            Host.PutResource("Icons/a", Host.Asset<Sprite>("other"));
            Assert.Same(icon, dictionary.TryGetData("a"));
            Assert.True(dictionary.IsLoaded("a"));

            // For a missing asset GetData throws KeyNotFoundException while TryGetData returns
            // null.
            Assert.Throws<KeyNotFoundException>(() => dictionary.GetData("b"));
            Assert.Null(dictionary.TryGetData("b"));
        }

        [Fact]
        public void AssetCacheLoaderReportsProgressAtFrameBreaksAndCachesEveryAsset()
        {
            foreach (var name in new[] { "a", "b", "c", "d" })
            {
                Host.PutResource("Icons/" + name, Host.Asset<Sprite>(name));
            }
            var dictionary = new AssetCacheDictionary<SlowKey, Sprite>("Icons/");
            dictionary.Preload(new SlowKey("a"));
            var loader = Make<Loader>();
            var progress = new List<float>();
            var completed = false;

            Assert.True(loader.Add(dictionary, new SlowKey("b")));
            Assert.False(loader.Add(dictionary, new SlowKey("a")));
            Assert.True(loader.Add(dictionary, new SlowKey("c")));
            loader.StartLoad().Subscribe(progress.Add, () => completed = true);
            // Subscribing reports 0 and loads b within the call; b's 11 ms ends that frame's work,
            // giving 1 of 2 = 0.5 before any step.
            Assert.Equal(new[] { 0f, 0.5f }, progress);
            // A task added while the batch loads joins it.
            Assert.True(loader.Add(dictionary, new SlowKey("d")));
            Host.Step(2);
            // Adding d raised the count to three, so the two steps load c (2/3) and d (3/3 = 1).
            Assert.Equal(new[] { 0f, 0.5f, 2f / 3f, 1f }, progress);
            Assert.False(completed);
            Host.Step();
            // A further step reports 1 once more and completes the stream.
            Assert.Equal(new[] { 0f, 0.5f, 2f / 3f, 1f, 1f }, progress);
            Assert.True(completed);
            Assert.True(dictionary.IsLoaded(new SlowKey("c")) && dictionary.IsLoaded(new SlowKey("d")));

            // With nothing left to load the stream gives 1 at once.
            Assert.False(loader.Add(dictionary, new SlowKey("d")));
            progress.Clear();
            loader.StartLoad().Subscribe(progress.Add);
            Assert.Equal(new[] { 1f }, progress);
        }

        [Fact]
        public void MasterDataListResolvesByIndexAndGivesDefaultOutOfRange()
        {
            var list = Host.Set(Host.Asset<ItemList>(), "m_List", new[] { new Item { Index = 0 }, new Item { Index = 1 } });
            Host.PutResource("Data/Items", list);

            // Initialize loads the list from Resources at Data/Items and registers it as
            // IMasterDataList<Item>.
            ItemList.Initialize();
            var resolved = ServiceLocator.Resolve<IMasterDataList<Item>>();
            Assert.Same(list, resolved);
            Assert.Equal(2, resolved.Count);
            Assert.Equal(1, resolved.TryGetFromIndex(1).Index);
            // Indexes past either end give null instead of throwing.
            Assert.Null(resolved.TryGetFromIndex(2));
            Assert.Null(resolved.TryGetFromIndex(-1));
        }
    }
}
