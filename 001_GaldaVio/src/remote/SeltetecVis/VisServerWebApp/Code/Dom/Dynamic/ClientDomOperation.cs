/*
 * Pairs an operation name with its data, a list of string-keyed dictionaries; ServerResponse
 * carries a list of these. Every shorter constructor goes through the full one, with an empty name
 * and a new List as defaults.
 */
using System.Collections.Generic;

namespace GaldaVio.Dom.Dynamic
{
    public class ClientDomOperation
    {
        private string name;
        private IList<IDictionary<string, object>> data;

        internal ClientDomOperation()
            : this(string.Empty, new List<IDictionary<string, object>>())
        {
        }

        internal ClientDomOperation(IList<IDictionary<string, object>> data)
            : this(string.Empty, data)
        {
        }

        internal ClientDomOperation(string name)
            : this(name, new List<IDictionary<string, object>>())
        {
        }

        internal ClientDomOperation(string name, IList<IDictionary<string, object>> data)
        {
            Name = name;
            // The given list reference is stored, not copied, so later changes by the caller show
            // up in Data.
            Data = data;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public IList<IDictionary<string, object>> Data
        {
            get { return data; }
            set { data = value; }
        }

        // erzeugt eine Liste mit einer Operation, die einen leeren Datensatz enthält
        internal static IList<ClientDomOperation> CreateWithEmptyData(string name)
        {
            List<ClientDomOperation> operations = new List<ClientDomOperation>();
            // The name-only constructor supplies a new List, so the Add below adds to a list owned
            // by this operation alone.
            ClientDomOperation operation = new ClientDomOperation(name);
            Dictionary<string, object> emptyData = new Dictionary<string, object>();
            operation.Data.Add(emptyData);
            operations.Add(operation);
            return operations;
        }
    }
}
