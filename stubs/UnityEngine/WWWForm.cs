// Stand-in for UnityEngine's WWWForm: keeps the fields and files added (nothing is sent from here).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class WWWForm
    {
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            fields[fieldName] = contents;
        }
    }
}
