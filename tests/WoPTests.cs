/*
 * These tests load the shipped words-of-power data before each test and check the race names and
 * word-by-word translation between races.
 */
using System;
using System.Linq;
using NUnit.Framework;

namespace WoPTranslator.Tests
{
    public class WoPTests
    {
        /// <summary>
        /// The SetUp method replaces this before every test, so no test sees state left by another.
        /// </summary>
        private Data.WoP.Handler hWoP;

        [SetUp]
        public void Load()
        {
            this.hWoP = new Data.WoP.Handler();
            Assert.That(this.hWoP.Load(AppDomain.CurrentDomain.BaseDirectory + @"Data\WoP\"), Is.True);
        }

        [Test]
        public void StartLoadsTheRacesUnderTheirPlainNames()
        {
            Assert.That(this.hWoP.Data.Keys, Does.Contain("Menschen").And.Contain("Dunkelelfen"));
        }

        [Test]
        public void TranslateGoesWordByWordByLineAndLeavesUnknownWordsEmpty()
        {
            // As MainWindow.TranslateSpell splits and joins the words.
            var words = "Sol Kar Nox".Split(' ').Select((x) => this.hWoP.Translate("Menschen", "Dunkelelfen", x));
            Assert.That(string.Join(" ", words), Is.EqualTo("Zhar Vhel Zeth"));

            // Zhar is a Dunkelelfen word, not a Menschen one, so it gives an empty string and
            // leaves an ArgumentOutOfRangeException in LastError.
            Assert.That(this.hWoP.Translate("Menschen", "Dunkelelfen", "Zhar"), Is.EqualTo(""));
            Assert.That(this.hWoP.LastError, Is.InstanceOf<ArgumentOutOfRangeException>());
        }
    }
}
