/*
 * Checks that a blackboard integer writes to its runtime clone after start and leaves the source
 * asset unchanged. Setting the same value twice raises the change event only once.
 */
using System.Collections.Generic;
using Welnoria.Blackboard;
using Welnoria.Events;
using Xunit;

namespace Game.Tests.Welnoria
{
    public class BlackboardTests : WelnoriaTest
    {
        [Fact]
        public void ValueIsStoredOnTheRuntimeCloneAndAChangeIsAnnounced()
        {
            var changed = Asset<BlackboardEvent>();
            var health = Asset<IntegerVariable>("Health", v => { v.onValueChanged = changed; v.Value = 5; });
            var heard = new List<int>();
            changed.RegisterListener(v => heard.Add(((IntegerVariable)v).Value));
            StartGame();

            health.Value = 7;
            // The second write is the same value, so it raises no event.
            health.Value = 7;

            Assert.Equal(new[] { 7 }, heard);
            Assert.Equal(7, ((IntegerVariable)health.runtimeClone).Value);
            Assert.Equal(5, (int)Get(health, "_value"));
        }
    }
}
