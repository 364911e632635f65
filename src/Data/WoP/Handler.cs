/*
 * Loads word lists, one per text file, keyed by file name. It converts between 1-based rune
 * positions and words, and between lists by position. Translate looks up a word's position in the
 * source list and returns the word at that same position in the target list, so the lists must
 * line up line by line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WoPTranslator.Data.WoP
{
    class Handler
    {
        public Dictionary<string, List<string>> Data { get; set; }
        public Exception LastError { get; set; }

        public Handler()
        {
            this.Data = new Dictionary<string, List<string>>();
            // Starts as an empty Exception rather than null.
            this.LastError = new Exception();
        }

        public bool Load(string path)
        {
            bool result = false;

            try
            {
                //Walk all files
                foreach (string file in Directory.EnumerateFiles(path, "*.txt"))
                {
                    // Empty entries are kept, so a trailing newline adds an empty last element
                    // that still takes up a position.
                    List<string> l = File.ReadAllText(file).Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList();
                    // ".txt" is removed from the path and GetFileName takes the last segment, so
                    // ...\Menschen.txt becomes the key Menschen.
                    string key = file.Replace(".txt", "");
                    key = Path.GetFileName(key);
                    // Add throws on a repeated key, for example if Load runs twice, and the method
                    // then returns false.
                    this.Data.Add(key, l);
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
        /// Rune positions are 1-based, so rune 3 reads element 2; an unknown key or an out-of-range
        /// rune throws to the caller.
        /// </summary>
        public string GetWoPs(string race, params int[] runes)
        {
            List<string> wops = new List<string>();
            foreach (int idx in runes)
                wops.Add(this.Data[race][idx - 1]);
            return string.Join(" ", wops);
        }

        /// <summary>
        /// Returns the 0-based position by default, or 1-based when external is true; a word that
        /// isn't found gives -1, or 0 when external is true.
        /// </summary>
        public int GetIndex(string race, string wop, bool external = false)
        {
            int idx = -1;
            try
            {
                idx = this.Data[race].IndexOf(wop);
                if (external)
                    idx += 1;
            }
            catch (Exception ex)
            {
                this.LastError = ex;
            }
            return idx;
        }

        public string Translate(string source, string target, string wop)
        {
            string result = "";
            try
            {
                int idx = this.GetIndex(source, wop);
                // A word that isn't found gives position -1, so the indexer throws and the result
                // stays "".
                result = this.Data[target][idx];
            }
            catch (Exception ex)
            {
                this.LastError = ex;
            }
            return result;
        }
    }
}
