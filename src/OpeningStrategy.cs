/*
 * Serializable data holder pairing an opening name with a list of unit class strings.
 */
using System;
using System.Collections.Generic;

namespace RalveZa
{
    [Serializable]
    public class OpeningStrategy
    {
        public string openingName = string.Empty;
        public List<string> unitClasses = new List<string>();
    }
}
