namespace telviRo.Application.Views.Adorners
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// A text note written on the body diagram: a text box laid over the picture at
    /// <see cref="Location"/>.
    /// </summary>
    public class ImageAnnotation : Adorner
    {
        private readonly TextBox textBox;

        /// <summary>
        /// Initializes a new instance of the ImageAnnotation class.
        /// </summary>
        public ImageAnnotation(UIElement adornedElement, Point location, string text)
            : base(adornedElement)
        {
            this.Location = location;
            this.textBox = new TextBox { Text = text ?? string.Empty, MinWidth = 60, Background = Brushes.Transparent };
            this.AddVisualChild(this.textBox);
        }

        /// <summary>
        /// The note's text.
        /// </summary>
        public string Text
        {
            get { return this.textBox.Text; }
            set { this.textBox.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Top left corner of the note on the picture.
        /// </summary>
        public Point Location { get; set; }

        /// <summary>
        /// Puts the caret into the note.
        /// </summary>
        public void BeginEdit()
        {
            this.textBox.Focus();
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return this.textBox;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            this.textBox.Measure(constraint);
            return this.AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            this.textBox.Arrange(new Rect(this.Location, this.textBox.DesiredSize));
            return finalSize;
        }
    }
}
