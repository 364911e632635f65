/*
 * Holds one parsed spell: its class, name, 1-based rune positions and mana cost. The circle is
 * derived from the mana cost each time ManaUse is set.
 */
using System.Collections.Generic;

namespace WoPTranslator.Data.Spells
{
    class Spell
    {
        public string Class { get; set; }
        public string Name { get; set; }
        public List<int> Runes { get; set; }
        private int _manaUse;

        public int ManaUse
        {
            get => this._manaUse;
            // Circle has a private setter, so outside this class it changes only through this
            // setter.
            set
            {
                this._manaUse = value;
                this.Circle = this.CalculateCircle(value);
            }
        }
        public int Circle { get; private set; }

        public Spell()
        {
            this.Class = "";
            this.Name = "";
            this.Runes = new List<int>();
            this.ManaUse = 0;
            // ManaUse = 0 has already set Circle to -1 through CalculateCircle; this line sets it
            // back to 0.
            this.Circle = 0;
        }

        /// <summary>
        /// Only the listed exact mana values map to a circle: 9 gives 3, but 10 or 0 gives -1.
        /// </summary>
        private int CalculateCircle(int mana)
        {

            //4 ASP -> E1
            //6 ASP -> E2
            //9 ASP -> E3
            //11 ASP -> E4
            //14 ASP -> E5
            //20 ASP -> E6
            //40 ASP -> E7
            //50 ASP -> E8

            int circle = 0;
            switch (mana)
            {
                case 4:
                    circle = 1;
                    break;
                case 6:
                    circle = 2;
                    break;
                case 9:
                    circle = 3;
                    break;
                case 11:
                    circle = 4;
                    break;
                case 14:
                    circle = 5;
                    break;
                case 20:
                    circle = 6;
                    break;
                case 40:
                    circle = 7;
                    break;
                case 50:
                    circle = 8;
                    break;
                default:
                    circle = -1;
                    break;
            }

            return circle;
        }
    }
}
