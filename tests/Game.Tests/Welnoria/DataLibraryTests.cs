/*
 * Tests the data library: the first frame after start gives each initial object its own runtime
 * clone, except for types marked not to be serialized at runtime. Saves are restored by clearing
 * the runtime objects, cloning some back by hand, and letting the library reload the rest. The
 * asserts follow clones back to their sources through guids and check lookups by guid and by type.
 */
using System.Collections.Generic;
using UnityEngine.StandIn;
using Welnoria;
using Welnoria.Localization;
using Welnoria.Techtree;
using Xunit;
using Node = Welnoria.Techtree.Techtree.TechtreeNode;

namespace Game.Tests.Welnoria
{
    public class DataLibraryTests : WelnoriaTest
    {
        [Fact]
        public void FirstFrameGivesEachInitialObjectOneRuntimeCloneOfItsOwn()
        {
            var gold = Asset<TechtreeResources>("Gold");
            var tree = Asset<Techtree>("Tree", t => t.techtreeNodes.Add(new Node { techID = "Forge", researchCosts = { new Node.ResearchCost { techtreeResource = gold } } }));
            var text = Asset<Localization>("Text");
            // Localization is excluded from runtime cloning, so its asset is given no clone.
            library.data.GetList(typeof(Localization), false).runtimeSerialization = false;
            int initialized = 0;
            library.OnDataInitialized += () => initialized++;

            Assert.False(library.IsInitialized);
            StartGame();
            Engine.Step();

            var clone = (Techtree)tree.runtimeClone;
            Assert.True(library.IsInitialized);
            Assert.Equal(1, initialized);
            Assert.True(clone.isRuntimeInstance);
            // The clone gets a fresh guid but keeps the source's guid as its initialGuid, and the
            // source's initialGuid is its own guid.
            Assert.NotEqual(tree.guid, clone.guid);
            Assert.Equal(tree.guid, clone.initialGuid);
            Assert.Equal(tree.guid, tree.initialGuid);
            Assert.Same(tree, clone.GetInitialDataObject());
            Assert.Same(library, clone.relatedLibraryObject);
            // The node list is copied, but the resource a node points to is still the source asset
            // and not its clone.
            Assert.NotSame(tree.techtreeNodes[0], clone.techtreeNodes[0]);
            Assert.Equal("Forge", clone.techtreeNodes[0].techID);
            Assert.Same(gold, clone.techtreeNodes[0].researchCosts[0].techtreeResource);
            Assert.False(library.IsRuntimeSerialization("Localization"));
            Assert.Null(text.runtimeClone);
            Assert.Equal(new DataObject[] { gold.runtimeClone }, library.GetAllRuntimeDataObjectsByType(typeof(TechtreeResources)));
            Assert.Equal(new DataObject[] { clone }, library.GetAllRuntimeDataObjectsByType(typeof(Techtree)));
        }

        [Fact]
        public void RestoringASaveReplacesTheRuntimeObjectsAndReloadsTheRest()
        {
            var gold = Asset<TechtreeResources>("Gold");
            var gems = Asset<TechtreeResources>("Gems");
            var text = Asset<Localization>("Text");
            var label = Asset<UILocalization>("Label");
            StartGame();
            var loaded = 0;
            library.OnLoaded = () => loaded++;

            // Clearing removes every runtime object and unlinks the clones from their sources.
            library.ClearRuntimeDataObjects();
            Assert.Empty(library.GetAllRuntimeDataObjectsByType(typeof(TechtreeResources)));
            Assert.Null(gold.runtimeClone);
            // Gold is restored as a save would be: cloned from its source and then tied back with
            // SetInitData.
            var restored = (TechtreeResources)library.CloneDataObjectToRuntime(library.GetInitialDataObjectByGuid(gold.guid, typeof(TechtreeResources)));
            restored.SetInitData(gold);
            var broken = library.CloneDataObjectToRuntime(gems);
            // The gems clone is made and then removed, so gems have no runtime object before the
            // reload.
            library.data.RemoveDataObject(broken.GetType(), broken);
            library.OnLoaded?.Invoke();
            // The reload gives gems a new clone and keeps restored gold, which makes two
            // resources.
            library.ReloadInitialDataRuntime();

            Assert.Equal(1, loaded);
            Assert.Same(restored, gold.runtimeClone);
            Assert.Same(restored, library.GetRuntimeDataObjectByInitialGuid(gold.guid));
            Assert.Same(restored, library.GetRuntimeDataObjectByGuid(restored.guid));
            Assert.Same(gems, DataObject.FindInitDataObjectByGuid(gems.runtimeClone.initialGuid));
            Assert.Equal(2, library.GetAllRuntimeDataObjectsByType(typeof(TechtreeResources)).Count);
            Assert.Equal(new DataObject[] { text.runtimeClone }, library.GetAllRuntimeDataObjectsByType(typeof(Localization)));
            // Removing the Localization runtime objects also clears the clone of the
            // UILocalization label.
            library.RemoveAllRuntimeDataObjectsByType(typeof(Localization), true);
            Assert.Null(label.runtimeClone);
            Assert.Empty(library.GetAllRuntimeDataObjectsByType(typeof(Localization)));
            // A guid looked up under the wrong type finds nothing.
            Assert.Null(library.GetInitialDataObjectByGuid(gold.guid, typeof(Localization)));
        }
    }
}
