/*
 * Holds one row of string columns in an ordered list, filled from an array at construction and
 * then grown or shrunk one column at a time; the indexer reads and writes by zero-based position.
 */
using System.Collections.Generic;

namespace WELREVEL.Input {
    class ListItem {
        private List<string> Columns = new List<string>();
        public string this[int index] {
            get { return Columns[index]; }
            set { Columns[index] = value; }
        }
        public int Count {
            get { return Columns.Count; }
        }
        public ListItem(string[] data) {
            // Copies each array element in order, so later changes to the array do not alter the
            // row; a null array throws.
            for (int i = 0; i < data.GetLength(0); i++) { Columns.Add(data[i]); }
        }
        /// <summary>
        /// Colums
        /// </summary>
        /// <param name="data">Columns</param>
        public void Add(string data) {
            Columns.Add(data);
        }
        /// <summary>
        /// Add Colums
        /// </summary>
        /// <param name="data">Column</param>
        public void Add(string[] data) {
            for (int i = 0; i < data.GetLength(0); i++) { Columns.Add(data[i]); }
        }
        /// <summary>
        /// Remove Column
        /// </summary>
        /// <param name="index">index</param>
        public void Remove(int index) {
            // Removing shifts later columns down by one, so any index held for them moves too.
            Columns.RemoveAt(index);
        }
    }
}
