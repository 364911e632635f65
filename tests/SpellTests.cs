using NUnit.Framework;
using WoPTranslator.Data.Spells;

namespace WoPTranslator.Tests
{
    public class SpellTests
    {
        [Test]
        public void CircleFollowsTheExactManaCostsOfTheTable()
        {
            int[] costs = { 4, 6, 9, 11, 14, 20, 40, 50 };
            for (int i = 0; i < costs.Length; i++)
                Assert.That(new Spell { ManaUse = costs[i] }.Circle, Is.EqualTo(i + 1), "mana " + costs[i]);
            Assert.That(new Spell { ManaUse = 10 }.Circle, Is.EqualTo(-1));
        }
    }
}
