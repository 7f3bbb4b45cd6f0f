namespace JHVirtualKeyboard
{
    /// <summary>
    /// The key layouts the VirtualKeyboard can be set to. Each one has a KeyAssignmentSet.
    /// </summary>
    public enum WhichKeyboardLayout
    {
        English
    }
}
