/// <summary>
///    Registry mapping element codes to their names.
/// </summary>
internal sealed class DomIdRegistry : CodeNameMap
{
    /// <summary>
    ///    The shared instance.
    /// </summary>
    private static readonly DomIdRegistry instance = new DomIdRegistry();

    /// <summary>
    ///    Initializes a new instance of the <see cref="DomIdRegistry"/> class.
    /// </summary>
    internal DomIdRegistry()
    {
        int[] nameIds =
        {
            -386596392, -386596407, -386596355, -386596608, -386596572,
            -386596540, -386596490, -386596200, -386596168, -386596129,
            -386596127, -386596346, -386596307, -386596235, -386595938,
            -386595925, -386595889, -386596073, -386596033, -386596021,
            -386595996, -386581315, -386581305, -386581251, -386581486,
            -386581451, -386581416, -386581388, -386581096, -386581060,
            -386581056, -386581022, -386581242, -386581206, -386581178
        };

        for (int index = 0; index < nameIds.Length; index++)
        {
            // Codes start at 1: the first id gets code 1 and the 35th gets code 35. List order
            // fixes each code, so inserting an id shifts every later one.
            this.AddEntry(index + 1, ResourceStringTable.GetString(nameIds[index]));
        }

        // Code 2 is the name from the second id in the list, so reordering the list changes the
        // selection.
        this.SetSelectedCode(2);
    }

    /// <summary>
    ///    Gets the shared instance.
    /// </summary>
    /// <returns>
    ///    The shared registry.
    /// </returns>
    internal static DomIdRegistry GetInstance()
    {
        return instance;
    }
}
