/*
 * Plain data holder with three string lists: unit class, unit skin and sort filter.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public class UnitSortingVO
    {
        public List<string> unit_class;
        public List<string> unit_skin;
        public List<string> sort_filter;
    }
}
