/*
 * Holds five string values describing an item. They are filled either through the constructor or
 * from a string-keyed dictionary whose keys match the property names.
 */
using System.Collections.Generic;
using System.Reflection;

namespace GaldaVio.Model
{
    public class AlexaSheetItemInformationModel
    {
        private string domId;
        private string itemId;
        private string friendlyDescription;
        private string name;
        private string id;

        internal AlexaSheetItemInformationModel()
        {
        }

        internal AlexaSheetItemInformationModel(string id, string domId, string itemId, string name, string friendlyDescription)
        {
            Id = id;
            DomId = domId;
            ItemId = itemId;
            Name = name;
            FriendlyDescription = friendlyDescription;
        }

        public string DomId
        {
            get { return domId; }
            set { domId = value; }
        }

        public string ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public string FriendlyDescription
        {
            get { return friendlyDescription; }
            set { friendlyDescription = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        // übernimmt die Werte aus einem Dictionary; false, wenn eine Eigenschaft fehlt
        internal bool PopulateFromDictionary(object source)
        {
            // Starts as false, so a source that is not a string-to-object dictionary returns false
            // and changes nothing.
            bool complete = false;
            if (source is IDictionary<string, object>)
            {
                complete = true;
                IDictionary<string, object> values = source as IDictionary<string, object>;
                // Each public property found by reflection needs a key of the same name, so any
                // property added to the class becomes required too. Values are stored via
                // Convert.ToString, which turns null into an empty string. The first missing key
                // stops the loop and returns false, leaving properties already set in place.
                foreach (PropertyInfo property in GetType().GetProperties())
                {
                    if (values.Keys.Contains(property.Name))
                    {
                        property.SetValue(this, System.Convert.ToString(values[property.Name]), null);
                    }
                    else
                    {
                        complete = false;
                        break;
                    }
                }
            }
            return complete;
        }
    }
}
