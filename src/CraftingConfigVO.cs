/*
 * Crafting limits: the maximum rarity and grade values.
 */
using Newtonsoft.Json;

namespace RalveZa
{
    public class CraftingConfigVO 
    {
        public int max_rarity;
        public int max_grade;
    }
}
