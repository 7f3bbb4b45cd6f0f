/*
 * Holds a template list and the selected template; setting the selection raises its change, then
 * runs the OnChangeTemplate callback.
 */
using System.Collections.ObjectModel;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    public class TemplateListModel : BaseViewModel
    {
        private LookupValue selectedTemplate;

        internal System.Action OnChangeTemplate = () => { };

        public TemplateListModel()
        {
        }

        public LookupValue SelectedTemplate
        {
            get
            {
                return this.selectedTemplate;
            }

            set
            {
                // The callback runs after the field is stored, so it reads the new selection.
                this.selectedTemplate = value; RaisePropertyChanged("SelectedTemplate"); OnChangeTemplate();
            }
        }

        public ObservableCollection<LookupValue> Templates { get; set; }
    }
}
