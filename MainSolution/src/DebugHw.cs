/*
 * Keeps an ordered list of text lines. Lines can be removed from the end, by index or by range,
 * and text is inserted as the list that GlobalVar.MakeLineList returns for it. The lines can also
 * be joined into one string. Out-of-range indexes and null or empty input make a method do nothing
 * and return an empty result instead of throwing.
 */
namespace MainSolution {

    public class DebugHw {

        public string Remove()
        {
            // Removes from the end, so repeated calls return lines in the reverse of their order
            // in the list; an empty list yields "".
            if (list.Count > 0)
            {
                string buf = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                return buf;
            }
            else
                return "";
        }

        public string Remove(int index)
        {
            if ((index < 0) || (index >= list.Count))
                return "";
            else
            {
                string buf = list[index];
                list.RemoveAt(index);
                return buf;
            }
        }

        public System.Collections.Generic.List<string> Remove(int startIndex, int length)
        {
            System.Collections.Generic.List<string> res = new System.Collections.Generic.List<string>();
            if ((startIndex < 0) || (startIndex >= list.Count))
                return res;
            int stopIndex = startIndex + length - 1;
            if ((stopIndex < 0) || (stopIndex >= list.Count))
                return res;
            if (stopIndex < startIndex)
                return res;
            for (int i = startIndex; i <= stopIndex; i++)
            {
                res.Add(list[i]);
            }
            list.RemoveRange(startIndex, length);
            return res;
        }

        public void Add(string val)
        {
            // Appends by passing the current count as the index, which the two-argument overload
            // accepts because index may equal Count.
            Add(val, list.Count);
        }

        public void Add(System.Collections.Generic.List<string> val)
        {
            Add(val, list.Count);
        }


        public void Add(string val, int index)
        {
            if (val == null)
                return;
            if (val == "")
                return;
            if ((index < 0) || (index > list.Count))
                return;
            System.Collections.Generic.List<string> buf = GlobalVar.MakeLineList(val);
            list.InsertRange(index, buf);
            return;
        }

        public void Add(System.Collections.Generic.List<string> val, int index)
        {
            if (val == null)
                return;
            if (val.Count == 0)
                return;
            if ((index < 0) || (index > list.Count))
                return;
            // Advances the insertion point by the size of each inserted batch, so the strings keep
            // their given order; empty strings are skipped.
            int sumInsertCount = index;
            foreach (string str in val)
            {
                if (str != "")
                {
                    System.Collections.Generic.List<string> buf = GlobalVar.MakeLineList(str);
                    list.InsertRange(sumInsertCount, buf);
                    sumInsertCount += buf.Count;
                }
            }
        }

        public void Clear()
        {
            list.Clear();
        }


        public string ListToString(string sep)
        {
            string localSep=sep;
            string res = "";
            if (sep == null)
                localSep = " ";
            foreach (string buf in list)
            {
                // Puts the separator before every line, including the first, so ["a","b"] with ","
                // gives ",a,b"; an empty list gives "".
                res += localSep;
                res += buf;
            }
            return res;
        }

        public string ListToString(string sep, int length)
        {
            if (length <= 0)
                return "";
            string localSep=sep;
            string res = "";
            if (sep == null)
                localSep = " ";
            foreach (string buf in list)
            {
                res += localSep;
                res += buf;
            }
            // Cuts the joined text, leading separator included, to at most length characters.
            if (res.Length > length)
                return res.Substring(0, length);
            return res;
        }

        public string ListToString(string sep, int startIndex, int length)
        {
            if ((length <= 0) || (startIndex < 0))
                return "";
            string localSep = sep;
            string res = "";
            if (sep == null)
                localSep = " ";
            foreach (string buf in list)
            {
                res += localSep;
                res += buf;
            }

            if (startIndex >= res.Length)
                return "";

            // Returns what remains after startIndex when fewer than length characters follow it.
            if (res.Length > (startIndex + length))
                return res.Substring(startIndex, length);
            return res.Substring(startIndex, res.Length - startIndex);
        }

        public int Count { get { return list.Count; } }
    
        /// <summary>
        /// Exposes the live backing list, so edits through it change this object, and a set
        /// replaces the list that every method uses.
        /// </summary>
        public System.Collections.Generic.List<string> List {
            get { return list; }
            set { list = value; }
        }

        private System.Collections.Generic.List<string> list = null;

        public DebugHw()
        {
            list = new System.Collections.Generic.List<string>();
        }
    }
}
