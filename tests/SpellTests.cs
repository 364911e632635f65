/*
 * These NUnit tests check the spell handler: how a spell's mana cost picks its circle, loading the
 * shipped spell data, joining it with the words-of-power handler, and rebuilding the spells from
 * script folders. Tests that write to the shipped data files read them first and restore them in a
 * finally block, so later tests still see the shipped content.
 */
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using WoPTranslator.Data.Spells;

namespace WoPTranslator.Tests
{
    public class SpellTests
    {
        [Test]
        public void CircleFollowsTheExactManaCostsOfTheTable()
        {
            // Mana costs of circles 1 to 8 in order; each cost must map to its position plus one,
            // so 20 maps to circle 6.
            int[] costs = { 4, 6, 9, 11, 14, 20, 40, 50 };
            for (int i = 0; i < costs.Length; i++)
                Assert.That(new Spell { ManaUse = costs[i] }.Circle, Is.EqualTo(i + 1), "mana " + costs[i]);
            // A cost that falls between table entries gives -1 rather than the nearest circle.
            Assert.That(new Spell { ManaUse = 10 }.Circle, Is.EqualTo(-1));
        }

        [Test]
        public void StartLoadsTheShippedSpellsWithTheirCircles()
        {
            var hSpells = new Handler();
            Assert.That(hSpells.LoadSpells(), Is.True);
            Assert.That(hSpells.Data.Spells["Kundiger"].Select((x) => x.Circle), Is.EqualTo(new[] { 1, 2, 3 }));
            Assert.That(hSpells.Data.Spells["Astralmagier"].Select((x) => x.Circle), Is.EqualTo(new[] { 4, 5, 6, 7, 8 }));

            // A friendly-names file ending with a newline, as editors save it.
            string names = AppDomain.CurrentDomain.BaseDirectory + Path.Combine("Data", "Spells", "FriendlyNames.txt");
            string shipped = File.ReadAllText(names);
            try
            {
                // A trailing empty line must not make the constructor throw.
                File.WriteAllText(names, shipped + Environment.NewLine);
                Assert.That(() => new Handler(), Throws.Nothing);
            }
            finally
            {
                // Restored even when the assertion fails, so the file is not left altered for
                // other tests.
                File.WriteAllText(names, shipped);
            }
        }

        [Test]
        public void BrowseAndShowASpellInBothRaces()
        {
            var hSpells = new Handler();
            hSpells.LoadSpells();
            var hWoP = new Data.WoP.Handler();
            hWoP.Load(AppDomain.CurrentDomain.BaseDirectory + @"Data\WoP\");

            // As MainWindow.UpdateCircle and RetrieveSpell join the handlers.
            var spells = hSpells.Data.Spells["Astralmagier"].FindAll((x) => x.Circle == 6);
            Assert.That(spells.Select((x) => x.Name), Is.EqualTo(new[] { "Feuerball" }));

            // GetWoPs turns the spell's rune numbers into the human words, which are then
            // translated one word at a time.
            string sWoP = hWoP.GetWoPs("Menschen", spells[0].Runes.ToArray());
            Assert.That(sWoP, Is.EqualTo("Vex Dor Nox"));
            var words = sWoP.Split(' ').Select((x) => hWoP.Translate("Menschen", "Dunkelelfen", x));
            Assert.That(string.Join(" ", words), Is.EqualTo("Ssin Qirr Zeth"));
        }

        [Test]
        public void UpdateReadsTheNamedScriptsAndSavesThemForTheNextStart()
        {
            // A fresh temporary folder keeps this test from touching any real scripts.
            string scripts = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string magier = Path.Combine(scripts, "klassen", "magier");
            Directory.CreateDirectory(magier);
            string[] good = { "[Spell 1]", "NAME=Eisschild", "RUNES=11,3", "MANAUSE=11", "[Spell 2]", "NAME=Feuerball", "RUNES=2,5,10", "MANAUSE=20" };
            // Spell 3 has no MANAUSE line, and the assertions below expect it to be dropped.
            File.WriteAllLines(Path.Combine(magier, "spells_astralmagier.scp"), good.Concat(new[] { "[Spell 3]", "NAME=Ohnemana", "RUNES=1" }));
            // These two scripts hold valid spells, yet only Astralmagier may appear as a class
            // after loading.
            File.WriteAllLines(Path.Combine(magier, "spells_npc.scp"), good);
            File.WriteAllLines(Path.Combine(magier, "spells_heiler.scp"), good);

            // SaveSpells overwrites the shipped spells.json, so its text is kept here and written
            // back in the finally block.
            string json = AppDomain.CurrentDomain.BaseDirectory + Path.Combine("Data", "Spells", "spells.json");
            string shipped = File.ReadAllText(json);
            try
            {
                var hSpells = new Handler();
                Assert.That(hSpells.OpenScripts(scripts), Is.True);
                Assert.That(hSpells.Data.Spells.Keys, Is.EqualTo(new[] { "Astralmagier" }));
                Assert.That(hSpells.Data.Spells["Astralmagier"].Select((x) => x.Name), Is.EqualTo(new[] { "Eisschild", "Feuerball" }));
                Assert.That(hSpells.SaveSpells(), Is.True);

                var hLoaded = new Handler();
                Assert.That(hLoaded.LoadSpells(), Is.True);
                var loaded = hLoaded.Data.Spells["Astralmagier"];
                // The circles are worked out from the saved mana: 11 gives circle 4 and 20 gives
                // circle 6.
                Assert.That(loaded.Select((x) => x.Class + " " + x.Name + " " + string.Join(",", x.Runes) + " " + x.Circle),
                    Is.EqualTo(new[] { "Astralmagier Eisschild 11,3 4", "Astralmagier Feuerball 2,5,10 6" }));
            }
            finally
            {
                File.WriteAllText(json, shipped);
                Directory.Delete(scripts, true);
            }

            var hMissing = new Handler();
            // The folder is gone by now, so OpenScripts returns false and keeps the exception in
            // LastError instead of throwing.
            Assert.That(hMissing.OpenScripts(scripts), Is.False);
            Assert.That(hMissing.LastError, Is.InstanceOf<DirectoryNotFoundException>());
        }
    }
}
