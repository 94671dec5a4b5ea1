namespace Zalnofen.Core.Configuration.Property
{
    /// <summary>
    /// Gives the value of one property of the suite file.
    /// </summary>
    public interface IPropertyHandler
    {
        string GetValue();
    }

    /// <summary>
    /// A plug-in property (CustomProperty tag), given the options of its node.
    /// </summary>
    public interface ICustomProperty
    {
        string GetValue(Options options);
    }
}
