/*
 * Holds the state a notepad view binds to: a list of background choices, the selected choice, a
 * flag for whether a background image applies, a one-byte drawing value, the raw image bytes and
 * five command slots. The four value properties store the new value and then call
 * RaisePropertyChanged with their own name. The commands and the image bytes are plain storage
 * that notify no one when they are replaced.
 */
using System;
using telviRo.Framework;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using System.Collections.ObjectModel;
using Input = System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    public class NotepadViewModel : ViewModel<INotepadView>
    {
        private ObservableCollection<LookupValue> backgroundImages;
        /// <summary>
        /// Drawing is a single Byte, so it can only hold 0 through 255.
        /// </summary>
        private Byte drawing;
        private Boolean isBackgroundImage;
        private LookupValue selectedBackgroundValue;
        private Byte[] backgroundImageBytes;

        /// <summary>
        /// Passes the view straight to the base class. The collection, the selection, the byte
        /// array and every command stay null until something assigns them.
        /// </summary>
        public NotepadViewModel(INotepadView view)
            : base(view)
        {
        }

        /// <summary>
        /// Replacing the collection raises a notification. Adding or removing items in the existing
        /// ObservableCollection is reported by the collection itself, so that needs no setter call.
        /// </summary>
        public ObservableCollection<LookupValue> BackgroundImages
        {
            get
            {
                return backgroundImages;
            }

            set
            {
                backgroundImages = value;
                RaisePropertyChanged("BackgroundImages");
            }
        }

        public Byte Drawing
        {
            get
            {
                return drawing;
            }

            set
            {
                drawing = value;
                RaisePropertyChanged("Drawing");
            }
        }

        public Boolean IsBackgroundImage
        {
            get
            {
                return isBackgroundImage;
            }

            set
            {
                isBackgroundImage = value;
                RaisePropertyChanged("IsBackgroundImage");
            }
        }

        public LookupValue SelectedBackgroundValue
        {
            get
            {
                return selectedBackgroundValue;
            }

            set
            {
                selectedBackgroundValue = value;
                RaisePropertyChanged("SelectedBackgroundValue");
            }
        }

        public Input.ICommand SaveCommand
        {
            get;
            set;
        }

        public Input.ICommand CancelCommand
        {
            get;
            set;
        }

        public Input.ICommand SelectCommand
        {
            get;
            set;
        }

        public Input.ICommand PaintCommand
        {
            get;
            set;
        }

        public Input.ICommand GetEditableNotepadCommand
        {
            get;
            set;
        }

        /// <summary>
        /// The setter stores the caller's array reference without copying it and does not call
        /// RaisePropertyChanged. Later edits to that array show through here, and a bound view is
        /// not told when the array is replaced.
        /// </summary>
        public Byte [] BackgroundImageBytes
        {
            get
            {
                return (backgroundImageBytes);
            }
            set
            {
                backgroundImageBytes = value;                
            }
        }

        public Input.ICommand GetBackgroundImageCommand
        {
            get;
            set;
        }
    }
}
