/// <summary>
/// Holds one integer selection as a lifecycle node. The constructor builds a single data field
/// defined by the shared ChoiceItems code map and registers it as a child. The selected-index
/// accessors then read and write that field's integer value.
/// </summary>
internal sealed class ChoiceSetting : LifecycleNode
{
    #region children pimitives
    private DataField _choiceField;
    #endregion children pimitives

    internal ChoiceSetting()
    {
        // The field has to be stored before AddItem runs, because AddItem receives it through the
        // getter.
        SetChoiceField(DataField.CreateWithDefinition(ResourceStringTable.GetString(-386565165), ChoiceItems.GetInstance()));
        AddItem(GetChoiceField());
    }

    #region Child nodes Accessors / Fluent
    internal DataField GetChoiceField()
    {
        return _choiceField;
    }

    private void SetChoiceField(DataField value)
    {
        _choiceField = value;
    }

    internal int GetSelectedIndex()
    {
        return GetChoiceField().GetIntValue();
    }

    internal void SetSelectedIndex(int value)
    {
        GetChoiceField().SetIntValue(value);
    }
    #endregion Child nodes Accessors / Fluent

    internal sealed class ChoiceItems : CodeNameMap
    {
        /// <summary>
        /// Each array position becomes the entry's code, so these 25 ids map to codes 0 through 24
        /// in order.
        /// </summary>
        private static readonly int[] EntryNameIds =
        {
            -386565706, -386565720, -386565672, -386565682, -386565656,
            -386565860, -386565833, -386565847, -386565823, -386565775,
            -386565788, -386565481, -386565492, -386565465, -386565409,
            -386565402, -386565613, -386565629, -386565575, -386565586,
            -386565560, -386565507, -386565229, -386565239, -386565187
        };

        /// <summary>
        /// Built once, when the type is initialized, and shared by the field of every
        /// ChoiceSetting.
        /// </summary>
        private static readonly ChoiceItems _instance = new ChoiceItems();

        internal ChoiceItems()
        {
            for (int code = 0; code < EntryNameIds.Length; code++)
            {
                AddEntry(code, ResourceStringTable.GetString(EntryNameIds[code]));
            }
            // The first entry, code 0, starts out selected.
            SetSelectedCode(0);
        }

        internal static ChoiceItems GetInstance()
        {
            return _instance;
        }
    }
}
