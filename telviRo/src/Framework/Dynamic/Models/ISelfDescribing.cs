/*
 * Exposes PropertyDescriptors for a type whose description is sealed through SealTypeDescription.
 */
using System.Collections.Generic;
using System.ComponentModel;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Framework.Dynamic.Models
{
    public interface ISelfDescribing
    {
        void SealTypeDescription();

        IEnumerable<PropertyDescriptor> Properties { get; }

    }
}
