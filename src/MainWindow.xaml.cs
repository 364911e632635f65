/*
 * Main window that ties the two handlers together. On start it loads the word lists into the
 * source and target combo boxes and, if spells.json loads, fills the class and circle lists.
 * Picking a class and a circle lists matching spell names. Picking a spell turns its runes into
 * source-list words and translates them word by word into the target list. The update button is
 * hidden at start and rebuilds spells.json from a chosen script folder.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;
using WoPTranslator.Data.Spells;

namespace WoPTranslator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        Data.WoP.Handler m_hWoP;
        Data.Spells.Handler m_hSpells;

        public MainWindow()
        {
            this.InitializeComponent();
            this.InitGUI();
        }

        private void InitGUI()
        {
            //I. LOAD WOP
            this.m_hWoP = new Data.WoP.Handler();
            this.m_hSpells = new Data.Spells.Handler();

            var root = AppDomain.CurrentDomain.BaseDirectory;
            this.m_hWoP.Load(root + @"Data\WoP\");

            this.m_hWoP.Data.Keys.ToList().ForEach((i) =>
            {
                this.cboSource.Items.Add(i);
                this.cboTarget.Items.Add(i);
            });

            // If no list with that name was loaded, the selection stays empty.
            this.cboSource.SelectedItem = "Menschen";
            this.cboTarget.SelectedItem = "Dunkelelfen";

            this.btnUpdateSpells.Visibility = Visibility.Hidden;
            if (this.m_hSpells.LoadSpells())
                this.DisplaySpells();
        }

        private void DisplaySpells()
        {
            // "Kundiger" is left out because GetClass uses it in place of Astralmagier for circles
            // 1–3.
            foreach (string c in this.m_hSpells.Data.Spells.Keys)
                if (c != "Kundiger")
                    this.lstClass.Items.Add(c);
            // Items read "Zirkel 1" to "Zirkel 8"; GetCircle parses the number back out of this
            // text.
            for (int i = 1; i <= 8; i++)
                this.lstCircle.Items.Add("Zirkel " + i.ToString());
        }

        private void BtnTranslate_Click(object sender, RoutedEventArgs e)
        {
            this.TranslateSpell();
        }

        private void TranslateSpell()
        {
            //II. TRANSLATE WOP
            this.txtWoPTarget.Text = "";
            // Each space-separated word is translated on its own; an unknown word contributes just
            // a space.
            this.txtWoP.Text.Split(' ').ToList().ForEach((x) => this.txtWoPTarget.Text += this.m_hWoP.Translate(this.cboSource.Text, this.cboTarget.Text, x) + " ");
            // Drops the trailing space; even empty input splits into one token and adds one space,
            // so there is always a character to remove.
            this.txtWoPTarget.Text = this.txtWoPTarget.Text.Substring(0, this.txtWoPTarget.Text.Length - 1);
        }

        private void BtnUpdateSpells_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new CommonOpenFileDialog("Open DNW spell scripts");
            dialog.IsFolderPicker = true;
            var result = dialog.ShowDialog();
            // spells.json is written only when parsing succeeds, and the class and circle lists
            // are not refreshed here.
            if (result == CommonFileDialogResult.Ok)
                if (this.m_hSpells.OpenScripts(dialog.FileName))
                    this.m_hSpells.SaveSpells();
        }

        private void lstClass_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.lstSpells.Items.Clear();
            // GetCircle needs a selected circle, so the spell list is rebuilt only once a circle
            // has been chosen.
            if (this.lstCircle.SelectedItem != null)
                this.UpdateCircle();
            this.lstCircle.IsEnabled = true;
        }

        private void lstCircle_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.lstSpells.Items.Clear();
            this.UpdateCircle();
            this.lstSpells.IsEnabled = true;
        }

        private void UpdateCircle()
        {
            int circle = this.GetCircle();
            string sClass = this.GetClass();

            // Spells with Circle -1 never match; a missing class key throws KeyNotFoundException.
            foreach (Spell spell in this.m_hSpells.Data.Spells[sClass].FindAll((x) => x.Circle == circle))
                this.lstSpells.Items.Add(spell.Name);
        }

        private int GetCircle()
        {
            return int.Parse(this.lstCircle.SelectedItem.ToString().Replace("Zirkel ", ""));
        }

        private string GetClass()
        {
            int circle = this.GetCircle();
            string sClass = this.lstClass.SelectedItem.ToString();

            //Special case: Astro Null -> Kundiger Null
            if (circle <= 3 && sClass == "Astralmagier")
                sClass = "Kundiger";

            return sClass;
        }

        private void lstSpells_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Items.Clear in the other handlers raises this event with an empty list, and this
            // check stops RetrieveSpell from running then.
            if (this.lstSpells.Items.Count == 0) return;
            this.RetrieveSpell();
        }

        private void RetrieveSpell()
        {
            // Any failure, such as no selected spell, an unknown class or an out-of-range rune, is
            // swallowed and leaves the text boxes unchanged.
            try
            {
                string sSpell = this.lstSpells.SelectedItem.ToString();
                string sClass = this.GetClass();

                Spell spell = this.m_hSpells.Data.Spells[sClass].Find((v) => v.Name == sSpell);

                string sWoP = this.m_hWoP.GetWoPs(this.cboSource.Text, spell.Runes.ToArray());
                this.txtWoP.Text = sWoP;

                this.TranslateSpell();
            }
            catch (Exception)
            {
            }
        }

        private void cboSource_DropDownClosed(object sender, EventArgs e)
        {
            // Changing the source list rebuilds the words for the selected spell, while changing
            // the target (below) only re-translates the current text.
            this.RetrieveSpell();
        }

        private void CboTarget_DropDownClosed(object sender, EventArgs e)
        {
            this.TranslateSpell();
        }
    }
}
