/*
 * Lists the kinds of control a dynamic view can build; each member takes its position's value
 * unless set explicitly.
 */
using System;

namespace telviRo.Framework.Dynamic.Views
{
    public enum ControlType
    {
        TextBox,
        ComboBox,
        ListBox,
        CheckBox,
        CompositeControl,	
        DateTime,
        UnitControl,
        Button,
        Divider,
        Space,
        TextBlock,
        /// <summary>
        /// The explicit 12 skips 11, so the members after it run from 13 to 18.
        /// </summary>
        RadioButton = 12,
        MultipleSelectionTextBox,
        TextBoxLabel,
        AutoCompleteComboBox,
        MultipleSelectionGridBox,
        PertinentSingleSelect,
        PertinentGridButton
    }
}
