/*
 * Holds a fixed property value whose ${key} references are expanded once, against the owner's
 * properties, when the handler is built.
 */
namespace Zalnofen.Core.Configuration.Property
{
    public class PropertyHandler : IPropertyHandler
    {
        private readonly string _value;

        public PropertyHandler(ReportableObject owner, string rawValue)
        {
            _value = PropertyResolver.ResolveValue(owner, rawValue);
        }

        public string GetValue()
        {
            return _value;
        }
    }
}
