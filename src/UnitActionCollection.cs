/*
 * List-backed, enumerable set of a unit's actions. Actions are appended in call order, read by
 * index or by enumeration, and cleared in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RalveZa;
using UnityEngine;

namespace RalveZa {
    public class UnitActionCollection : IEnumerable<IUnitAction>
    {
        public UnitActionCollection()
        {
            availableActions = new List<IUnitAction>();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public List<IUnitAction> availableActions { get; private set; }

        public void AddAction(IUnitAction action) {
            availableActions.Add(action);
        }

        private void Sort()
        {
            availableActions.Sort(delegate(IUnitAction a, IUnitAction b)
                {
                    // Sorts by ascending priority, so smaller numbers come first. Ties are broken
                    // by ordinal label comparison, e.g. load and attack, both at 20, are ordered
                    // by their label text.
                    return (a.priority.CompareTo(b.priority) == 0) ? String.Compare(a.actionText, b.actionText, StringComparison.Ordinal) : a.priority.CompareTo(b.priority);
                });
        }

        public void Clear()
        {
            availableActions.Clear();
        }

        public IUnitAction this[int index]
        {
            get
            {
                // Throws ArgumentOutOfRangeException outside 0 to Count-1, as List indexing does.
                return availableActions[index];
            }
        }

        public IEnumerator<IUnitAction> GetEnumerator()
        {
            return (IEnumerator<IUnitAction>)availableActions.GetEnumerator();
        }
    }
}
