/*
 * Code-behind for a WPF user control whose only logic makes a multi-select list box's visible
 * selection match its MultipleSelectItems collection when that list box loads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using log4net;

using System.Printing;
using telviRo.Presentation.UserControls;

namespace telviRo.Presentation.Views
{
    /// <summary>
    /// Interaction logic for ProcedureImmobilizationViewControl.xaml
    /// </summary>
    public partial class ProcedureImmobilizationViewControl : UserControl
    {
        public ProcedureImmobilizationViewControl()
        {
            InitializeComponent();
        }

        private void MultipleSelectionListBoxNormal_Loaded(object sender, RoutedEventArgs e)
        {
            MultipleSelectionListBoxNormal mslb = sender as MultipleSelectionListBoxNormal;
            // With MultipleSelectItems empty, selecting index 0 and then -1 leaves the list box
            // with nothing selected after the load.
            if (mslb.MultipleSelectItems.Count == 0)
            {
                mslb.SelectedIndex = 0;
                mslb.SelectedIndex = -1;
            }
            else
            {
                IList list;
                list = mslb.MultipleSelectItems;
                // Clearing first means the selection afterwards holds only MultipleSelectItems'
                // entries; with items A and B, SelectedItems becomes A then B, in the same order.
                mslb.SelectedItems.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    mslb.SelectedItems.Insert(i, list[i]);
                }
            }
        }
    }
}
