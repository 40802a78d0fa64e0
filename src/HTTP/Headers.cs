/*
 * Keeps header names mapped to lists of values. Every accessor except Pop goes through GetAll,
 * which matches names case-insensitively and inserts an empty list under the given name when none
 * matches. As a result, Get or Contains on a missing name leaves an empty entry behind, which
 * Write skips but ToString still lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

namespace HTTP {
    public class Headers
    {
        private Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>();

        /// <summary>
        /// Written after each header line as a CR LF terminator.
        /// </summary>
        private static byte[] EOL = { (byte)'\r', (byte)'\n' };

        public void Add(string name, string value)
        {
            GetAll(name).Add(value);
        }

        public string Get(string name)
        {
            var values = GetAll(name);
            if (values.Count == 0)
            {
                return string.Empty;
            }
            return values[0];
        }

        public bool Contains(string name)
        {
            var values = GetAll(name);
            if (values.Count == 0)
            {
                return false;
            }
            return true;
        }

        public List<string> GetAll(string name)
        {
            // A linear scan that lower-cases both names, so lookups cost one pass over all keys,
            // and the first match in enumeration order wins.
            foreach (var key in headers.Keys)
            {
                if (name.ToLower() == key.ToLower())
                {
                    return (headers[key]);
                }
            }

            // create it if it doesn't exist
            List<string> values = new List<string>();
            // The stored list itself is returned, so Add and Set change the collection by
            // modifying it in place.
            headers.Add(name, values);
            return values;
        }

        public void Set(string name, string value)
        {
            var values = GetAll(name);
            values.Clear();
            values.Add(value);
        }

        public void Pop(string name)
        {
            // Uses the dictionary's exact-case lookup, so Pop("content-type") does not remove a
            // key stored as "Content-Type".
            if(headers.ContainsKey (name)) 
            {
                headers.Remove (name);
            }
        }

        public void Write(BinaryWriter stream)
        {
            foreach (var key in headers.Keys)
            {
                foreach (var value in headers[key])
                {
                    // Each value is written as its own "name: value" line, so a name holding two
                    // values emits two lines. No blank line is written after the block.
                    stream.Write(Encoding.UTF8.GetBytes(key + ": " + value));
                    stream.Write(EOL);
                }
            }
        }

        public List<string> Keys
        {
            // Returns a copy, so callers can iterate it while calling GetAll on those names.
            get { return headers.Keys.ToList<string>();  }
        }

        public void Clear()
        {
            headers.Clear();
        }

        public override string ToString()
        {
            var str = "[Headers";
            foreach (var key in Keys)
            {
                str += " " + key + ":" + string.Join(", ", GetAll(key).ToArray());
            }
            str += "]";
            return str;
        }
    }
}
