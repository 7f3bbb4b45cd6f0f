/*
 * Adds a self-describing model's extra property descriptors to the reflected ones, so
 * component-model consumers see both.
 */
using System.ComponentModel;
using System.Linq;

namespace telviRo.Framework.Dynamic.Models {
    internal class ModelTypeDescriptor : CustomTypeDescriptor {
		private readonly ISelfDescribing _model;

        public ModelTypeDescriptor(ISelfDescribing model) {
            _model = model;
        }

        public override PropertyDescriptorCollection GetProperties() {
            // Reflected properties come first, and Union skips duplicates.
            return new PropertyDescriptorCollection(
                base.GetProperties().Cast<PropertyDescriptor>().Union(_model.Properties).ToArray());
        }
    }
}
