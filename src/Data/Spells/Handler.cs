/*
 * Builds a per-class spell catalogue, either by parsing game script files or by reading a cached
 * JSON file, and can write that catalogue back out. The constructor first reads FriendlyNames.txt
 * to map script file suffixes to class names. OpenScripts then cuts each matching script into
 * blocks that start at a "[Spell " line and passes each block to GenerateSpell, which fills a
 * Spell from its NAME=, RUNES= and MANAUSE= lines. Results collect in Data.Spells keyed by class
 * name. SaveSpells serialises that dictionary and LoadSpells replaces it, and each public method
 * reports failure by returning false and storing the exception in LastError.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WoPTranslator.Data.Spells
{
    class Data
    {
        /// <summary>
        /// Each key is a class name from FriendlyNames.txt, and each value holds the spells parsed
        /// from one script file.
        /// </summary>
        public Dictionary<string, List<Spell>> Spells { get; set; }

        public Data()
        {
            this.Spells = new Dictionary<string, List<Spell>>();
        }
    }

    class Handler
    {
        //Script file suffix to friendly class name
        private Dictionary<string, string> _classNames;

        /// <summary>
        /// Set by any failing call and never cleared, so it may still hold an error from an earlier
        /// call that failed.
        /// </summary>
        public Exception LastError { get; private set; }
        public Data Data { get; private set; }

        public Handler()
        {
            this._classNames = new Dictionary<string, string>();
            this.Data = new Data();
            this.LoadFriendlyNames();
        }

        private void LoadFriendlyNames()
        {
            // Paths are built from the application's base directory, not the working directory, so
            // the data must sit beside the executable.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            var path = @"Data\Spells\";
            List<string> l = File.ReadAllText(root + path + "FriendlyNames.txt").Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // Each non-empty line has the form "suffix;Class name"; a line without a semicolon or a
            // repeated suffix throws here, and the constructor does not catch it.
            this._classNames = l.Select(x => x.Split(';')).ToDictionary(x => x[0], x => x[1]);
        }

        /// <summary>
        /// Returns true only if the whole folder walk finishes; a failure part-way leaves the
        /// classes already added in Data.Spells.
        /// </summary>
        public bool OpenScripts(string path)
        {
            bool result = false;

            //Find all spells_ scripts relevant for WoP
            //scripts/klassen/magier/spells_*.scp
            string file = path + @"\klassen\magier\";
            try
            {
                foreach (string s in Directory.EnumerateFiles(file, "spells_*.scp"))
                {
                    // Path substring checks are case-sensitive and skip matching files entirely.
                    if (s.Contains("sonderantraege") || s.Contains("npc")) continue;
                    
                    // Takes the text after the first "spells_" in the full path and drops ".scp",
                    // so spells_abc.scp gives abc.
                    string shortname = s.Substring(s.IndexOf("spells_") + 7).Replace(".scp", "");
                    
                    string friendlyClass = this.FileNameToFriendlyClass(shortname);
                    // Files whose suffix has no entry in FriendlyNames.txt are skipped.
                    if (string.IsNullOrWhiteSpace(friendlyClass)) continue;

                    List<string> l = File.ReadAllText(s).Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList();

                    List<Spell> spells = new List<Spell>();
                    List<string> spellIndexes = l.FindAll(IsSpellIndex);
                    for(int i = 0; i < spellIndexes.Count; i++)
                    {
                        List<string> lSpells = new List<string>();
                        int iStart = l.IndexOf(spellIndexes[i]);
                        int iEnd = -1;
                        try
                        {
                            iEnd = l.IndexOf(spellIndexes[i + 1]);
                        }
                        catch(Exception)
                        {
                            iEnd = l.Count;
                        }
                        lSpells.AddRange(l.GetRange(iStart, iEnd - iStart));

                        Spell sp;
                        // A block that fails to parse is dropped, and only LastError records it.
                        if (this.GenerateSpell(lSpells, out sp))
                        {
                            sp.Class = friendlyClass;
                            spells.Add(sp);
                        }
                    }
                    
                    // Dictionary.Add throws if two files map to the same class name or the class
                    // is already present; the outer catch then makes the method return false.
                    this.Data.Spells.Add(friendlyClass, spells);
                }
                result = true;
            }
            catch (Exception e)
            {
                this.LastError = e;
            }

            return result;
        }

        /// <summary>
        /// Overwrites Data\Spells\spells.json under the base directory with only the
        /// class-to-spells dictionary.
        /// </summary>
        public bool SaveSpells()
        {
            bool result = false;
            try
            {
                var root = AppDomain.CurrentDomain.BaseDirectory;
                var path = @"Data\Spells\";
                //Spells
                var s = JsonConvert.SerializeObject(this.Data.Spells);
                File.WriteAllText(root + path + "spells.json", s);
                result = true;
            }
            catch(Exception e)
            {
                this.LastError = e;
            }
            return result;
        }

        public bool LoadSpells()
        {
            bool result = false;
            try
            {
                var root = AppDomain.CurrentDomain.BaseDirectory;
                var path = @"Data\Spells\";

                //spells
                var s = File.ReadAllText(root + path + "spells.json");
                // Replaces the whole dictionary; if reading or parsing fails, the previous
                // Data.Spells stays.
                this.Data.Spells = (Dictionary<string, List<Spell>>)JsonConvert.DeserializeObject(s, typeof(Dictionary<string, List<Spell>>));
                result = true;
            }
            catch(Exception e)
            {
                this.LastError = e;
            }
            return result;
        }
        
        /// <summary>
        /// Each field comes from the first line in the block that starts with its prefix. A missing
        /// line makes Find return null and Substring throw, and a non-numeric value makes int.Parse
        /// throw; either way the method returns false and the spell is left partly filled.
        /// </summary>
        private bool GenerateSpell(List<string> sSpell, out Spell spell)
        {
            bool result = false;
            spell = new Spell();
            try
            {
                //Get name
                string parse = "NAME=";
                spell.Name = sSpell.Find((x) =>
                {
                    return x.StartsWith(parse, StringComparison.Ordinal);
                }).Substring(parse.Length);

                //Get runes
                parse = "RUNES=";
                spell.Runes = sSpell.Find((x) =>
                {
                    return x.StartsWith(parse, StringComparison.Ordinal);
                }).Substring(parse.Length).Split(',').Select(int.Parse).ToList();

                parse = "MANAUSE=";
                var mana = sSpell.Find((m) => m.StartsWith(parse, StringComparison.Ordinal)).Substring(parse.Length);
                // Assigning ManaUse also sets Circle through the property setter.
                spell.ManaUse = int.Parse(mana);
                //Circle will be done automatically

                result = true;
            }
            catch(Exception e)
            {
                this.LastError = e;
            }
            return result;
        }

        private static bool IsSpellIndex(string entry)
        {
            // Treats any line containing "[Spell " anywhere as a block header.
            return entry.Contains("[Spell ");
        }

        /// <summary>
        /// Returns an empty string for an unknown suffix, which OpenScripts treats as "skip this
        /// file".
        /// </summary>
        private string FileNameToFriendlyClass(string suffix)
        {
            string result = "";
            if(this._classNames.ContainsKey(suffix))
                result = this._classNames[suffix];
            return result;
        }
    }
}
