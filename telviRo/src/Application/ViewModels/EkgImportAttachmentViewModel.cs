using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using System;
using System.Collections.ObjectModel;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Class to Bind EKG Attachment Data to UI
    /// </summary>
    public class EkgImportAttachmentViewModel : BaseViewModel<IEkgImportAttachmentView>
    {
        private ObservableCollection<EkgImportAttachment> ekgImportAttachments;
        private EkgImportAttachment selectedAttachment;
        private Byte[] attachmentContent;
        private String attachmentPdfContent;

        /// <summary>
        /// boolean value for selecting all the data grid items
        /// </summary>
        private bool selectAll;

        /// <summary>
        /// boolean value to track whether any row is selected
        /// </summary>
        private bool isDeleteEnabled;

        /// <summary>
        /// width of the image
        /// </summary>
        private int width;

        /// <summary>
        /// height of the image
        /// </summary>
        private int height;

        /// <summary>
        /// preview enabled for attachment
        /// </summary>
        private bool isPreviewEnabled = true;

        /// <summary>
        /// Contrctor for EKG Import Attachment View
        /// </summary>
        public EkgImportAttachmentViewModel(IEkgImportAttachmentView view)
            : base(view)
        {
        }

        /// <summary>
        /// Property to hold the Ekg Import Attachment
        /// </summary>
        public ObservableCollection<EkgImportAttachment> EkgImportAttachment
        {
            get
            {
                return ekgImportAttachments;
            }
            set
            {
                ekgImportAttachments = value;
                // The property is named EkgImportAttachment even though it holds the whole list.
                // Bindings and this notification use that exact name.
                RaisePropertyChanged("EkgImportAttachment");
            }
        }

        /// <summary>
        /// Property to set Is Selected
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return selectAll;
            }
            set
            {
                selectAll = value;
                // The notification name comes from StringDeclarations.IsSelected. Bindings on
                // IsSelected refresh only if that constant equals this property's name.
                RaisePropertyChanged(StringDeclarations.IsSelected);
            }
        }

        /// <summary>
        /// Is Preview Enabled
        /// </summary>
        public bool IsPreviewEnabled
        {
            // The preview flag starts true, so preview is available until a caller turns it off.
            get
            {
                return isPreviewEnabled;
            }
            set
            {
                isPreviewEnabled = value;
                RaisePropertyChanged("IsPreviewEnabled");
            }
        }

        /// <summary>
        /// Property to set Is Delete Enabled
        /// </summary>
        public bool IsDeleteEnabled
        {
            get
            {
                return isDeleteEnabled;
            }
            set
            {
                isDeleteEnabled = value;
                RaisePropertyChanged("IsDeleteEnabled");
            }
        }

        /// <summary>
        /// Property to hold the Ekg Import Attachment
        /// </summary>
        public EkgImportAttachment SelectedAttachment
        {
            get
            {
                return selectedAttachment;
            }
            set
            {
                selectedAttachment = value;
                RaisePropertyChanged("SelectedAttachment");
            }
        }

        /// <summary>
        /// Property to hold the Attachment Content
        /// </summary>
        public Byte[] AttachmentContent
        {
            get
            {
                return attachmentContent;
            }
            set
            {
                attachmentContent = value;
                // Null content skips decoding, so Width and Height keep the values of the previous
                // attachment.
                if (attachmentContent != null)
                {
                    try
                    {
                        // The bytes are decoded only to read the pixel size. Width and Height are
                        // set before AttachmentContent is announced, so listeners see matching
                        // dimensions.
                        System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(new System.IO.MemoryStream(attachmentContent));
                        this.Width = bmp.Width;
                        this.Height = bmp.Height;
                    }
                    catch (ArgumentException aex)
                    {
                        // Bytes that are not a readable image make Bitmap throw ArgumentException.
                        // The error is logged, the size falls back to 0 by 0, and the content is
                        // still stored and announced.
                        new FileLogger().LogApplicationError(aex);
                        this.Width = 0;
                        this.Height = 0;
                    }
                    catch (System.IO.IOException iex)
                    {
                        // A stream read failure is logged and treated the same as an undecodable
                        // image.
                        new FileLogger().LogApplicationError(iex);
                        this.Width = 0;
                        this.Height = 0;
                    }

                }
                RaisePropertyChanged("AttachmentContent");
            }
        }

        /// <summary>
        /// width of the attachment
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
                RaisePropertyChanged("Width");
            }
        }

        /// <summary>
        /// height of the attachment
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
                RaisePropertyChanged("Height");
            }
        }

        /// <summary>
        /// set the content of pdf file
        /// </summary>
        public string AttachmentPdfContent
        {
            get
            {
                return attachmentPdfContent;
            }
            set
            {
                attachmentPdfContent = value;
                RaisePropertyChanged("AttachmentPdfContent");
            }
        }

        /// <summary>
        /// set attachment id
        /// </summary>
        public decimal? AttachmentId { get; set; }
    }
}
