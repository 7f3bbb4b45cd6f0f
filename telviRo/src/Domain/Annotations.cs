using System;
using System.Collections.ObjectModel;

namespace telviRo.Domain
{
    /// <summary>
    /// Everything written or drawn on one side of the body diagram: text notes and freehand
    /// strokes of the examination, burns of the total body surface area and of the rule of nines.
    /// It is stored serialized, so every field must be of a serializable type.
    /// </summary>
    [Serializable]
    public sealed class Annotations
    {
        #region Fields

        private Collection<TextAnnotation> textAnnotations = new Collection<TextAnnotation>();

        private Collection<FreehandAnnotation> freehandAnnotations = new Collection<FreehandAnnotation>();

        private Collection<TBSAAnnotation> tbsaAnnotations = new Collection<TBSAAnnotation>();

        private Collection<RuleOf9Annotation> ruleOf9Annotations = new Collection<RuleOf9Annotation>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text notes.
        /// </summary>
        public Collection<TextAnnotation> TextAnnotations
        {
            get { return this.textAnnotations; }
        }

        /// <summary>
        /// Gets the freehand drawings.
        /// </summary>
        public Collection<FreehandAnnotation> FreehandAnnotations
        {
            get { return this.freehandAnnotations; }
        }

        /// <summary>
        /// Gets the burns drawn on the total body surface area diagram.
        /// </summary>
        public Collection<TBSAAnnotation> TBSAAnnotations
        {
            get { return this.tbsaAnnotations; }
        }

        /// <summary>
        /// Gets the regions marked on the rule of nines diagram.
        /// </summary>
        public Collection<RuleOf9Annotation> RuleOf9Annotations
        {
            get { return this.ruleOf9Annotations; }
        }

        #endregion
    }
}
