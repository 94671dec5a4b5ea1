/*
 * Produces a property value from a user-supplied ICustomProperty type. The assembly and class
 * names are expanded once, against the owner's properties, when the handler is built; each
 * GetValue call then activates a fresh instance and passes it the stored options.
 */
using Zalnofen.Core.Utils;

namespace Zalnofen.Core.Configuration.Property
{
    public class CustomPropertyHandler : IPropertyHandler
    {
        private readonly string _assembly;
        private readonly string _className;
        private readonly Options _options;

        public CustomPropertyHandler(ReportableObject owner, string assembly, string className, Options options)
        {
            _assembly = PropertyResolver.ResolveValue(owner, assembly);
            _className = PropertyResolver.ResolveValue(owner, className);
            _options = options;
        }

        public string GetValue()
        {
            string value = string.Empty;
            var property = TypeActivator.Activate<ICustomProperty>(_assembly, _className);
            // A type that cannot be activated gives an empty string here rather than an error.
            if (property != null)
            {
                value = property.GetValue(_options);
            }
            return value;
        }
    }
}
